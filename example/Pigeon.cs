// Scene builder for the pigeon mini-game (Pigeon): the bird, upside down as the intro flies it in,
// with its body, sounds, coin zones of fifteen coins, three bonus hearts, the hearts, result and
// intro pages and texts, and the pigeon bar; the camera following it and a pole to fly into.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static void Pigeon()
    {
        var bird = Make<PeigeonController>("Pigeon");
        bird.transform.eulerAngles = new Vector3(0, 0, 180);
        bird.gameObject.AddComponent<Rigidbody2D>();
        bird.gameObject.AddComponent<Collider2D>();
        bird.activitiesPigeon = Assets<ActivityData>("Activities").First(a => a.id == "pigeon");
        bird.allCoins = Enumerable.Range(1, 2).Select(zone => new AllCoins
        {
            name = "Zone " + zone,
            zone_coins = Enumerable.Range(0, 15).Select(i => Pickup($"Coin{zone}_{i}", "Coin", new Vector3(10 * zone + i, 6, 0))).ToArray()
        }).ToList();
        bird.heartObjects = Enumerable.Range(0, 3).Select(i => Pickup("Heart" + i, "Head", new Vector3(15 + 10 * i, 8, 0))).ToArray();
        bird.hearts = new GameObject[3];
        Fill(bird, bird.transform);

        Make<FollowBird>("Camera", null, "MainCamera").target = bird.transform;
        Pickup("Pole", "Untagged", new Vector3(40, 4, 0)).GetComponent<Collider2D>().isTrigger = false;
    }

    static GameObject Pickup(string name, string tag, Vector3 at)
    {
        var go = Make<Collider2D>(name, null, tag);
        go.isTrigger = true;
        go.transform.position = at;
        return go.gameObject;
    }
}
