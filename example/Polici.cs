// Scene builder for the detective level (Polici): the fight level's fighter and GameManager in
// detective mode, on a street laid out in data/Polici.json: evidence, key and their spots, guards
// at fight spots, stairs and an elevator up to a floor where a gun-fight set piece waits, a locked
// door, the end, a car to ride, the Instagram prompt and the share button.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    class LayoutData { public Dictionary<string, float[]> layout; }

    static void Polici()
    {
        var at = Data<LayoutData>("Polici").layout;
        GameObject Place(string name, string tag = null) => Laid(at, name, tag);

        var fighter = FightLevel();
        var manager = fighter.gameManager;
        manager.isDetectiveMode = true;
        manager.gameLevelKind = GameLevelKind.Polici;
        manager.gameState = GameState.Explore;
        fighter.characterMode = CharacterMode.Detective;
        fighter.transform.eulerAngles = new Vector3(0, 90, 0);

        const int groundLayer = 9;
        foreach (var floor in new[] { Place("Ground", "Ground"), Place("UpperFloor", "Ground") })
        {
            floor.layer = groundLayer;
            floor.AddComponent<BoxCollider>();
        }
        fighter.groundTest.groundLayer = 1 << groundLayer;
        fighter.groundTest.height = fighter.groundTest.characterHeightReverse = 1.2f;
        fighter.groundTest.rayRange = 3f;
        fighter.groundTest.heightSmooth = 15;
        fighter.groundTest.transform.position = Vector3.up * 1.2f;

        InGameItems Item(string name, ItemKinds kind)
        {
            var item = Make<InGameItems>(name, null, kind == ItemKinds.Keys ? "Key" : "Evidence");
            item.kind = kind;
            item.gameObject.AddComponent<BoxCollider>();
            Fill(item, item.transform);
            return item;
        }
        for (int i = 1; i <= 3; i++) Item("Evidence" + i, ItemKinds.Evidence);
        Item("Key", ItemKinds.Keys);
        foreach (var spot in new[] { "EvidenceSpot", "EvidenceSpot2", "EvidenceSpot3", "KeySpot" }) Place(spot, spot);
        Place("Guard1", "FightSpot");
        Place("Guard2", "FightSpot");

        var stairs = Place("Stairs", "Stairs").AddComponent<StairSelector>();
        // The stairs' way up: a slope from the ground at the stairs to the upper floor's end.
        stairs.stairUp = Place("StairUp", "Ground").AddComponent<BoxCollider>();
        stairs.stairUp.gameObject.layer = groundLayer;
        stairs.stairUp.transform.parent = stairs.transform;
        stairs.buttons = new GameObject[2];
        stairs.stairs = new SpriteRenderer[2];
        Fill(stairs, stairs.transform);

        var elevator = Place("Elevator", "Elevator").AddComponent<Elevator>();
        elevator.gameObject.AddComponent<BoxCollider>();
        elevator.up = Place("ElevatorTop").transform;
        Fill(elevator, elevator.transform);

        var setPiece = Place("SetPiece", "SetPiece").AddComponent<SetPieceTtrigger>();
        setPiece.enemyMembers = new[] { "Enemy1", "Enemy2" }.Select(name =>
        {
            var enemy = Place(name, "Enemy").AddComponent<EnemyAi>();
            enemy.gameObject.AddComponent<BoxCollider>();
            enemy.animator = enemy.animatorAi = enemy.gameObject.AddComponent<Animator>();
            enemy.spriteLampAi = Make<Light>(name + "_Lamp", enemy.transform);
            enemy.left = Place("PatrolLeft").transform;
            enemy.right = Place("PatrolRight").transform;
            enemy.bullet = Bullet(name + "_Bullet", true);
            Fill(enemy, enemy.transform);
            return enemy;
        }).ToArray();

        var door = Place("Door", "Wall").AddComponent<Door>();
        door.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        door.gameObject.AddComponent<SpriteRenderer>();
        Fill(door, door.transform);
        Place("End", "End");
        Child("Details", null).tag = "Details";

        var a = fighter.attachments;
        a.bullete = Enumerable.Range(1, 3).Select(i => Bullet("Bullet" + i, false)).ToArray();
        a.rightHandPose = fighter.fighter.animator.transform;
        var grenade = Make<Generade>("Grenade");
        grenade.rigidBody = fighter.generade = grenade.gameObject.AddComponent<Rigidbody>();
        fighter.generadeCol = grenade.gameObject.AddComponent<SphereCollider>();
        grenade.detective = fighter;
        Fill(grenade, grenade.transform);

        var car = Place("Car").AddComponent<CarScript>();
        car.fighter = fighter;
        car.characterPoser = fighter.groundTest;
        car.rigidBody = car.gameObject.AddComponent<Rigidbody>();
        car.rigidBody.mass = 1000;
        car.axleInfos = new List<AxleInfo>
        {
            new AxleInfo { leftWheel = Make<WheelCollider>("WheelFL", car.transform), rightWheel = Make<WheelCollider>("WheelFR", car.transform), motor = true },
            new AxleInfo { leftWheel = Make<WheelCollider>("WheelBL", car.transform), rightWheel = Make<WheelCollider>("WheelBR", car.transform), motor = true },
        };
        car.sounds.crash_sound = new AudioSource[2];
        car.camHolder_car = a.camHolder;
        Fill(car, car.transform);

        var prompt = Place("Instagram").AddComponent<InGameIntegration>();
        prompt.hero = fighter.gameObject;
        Fill(prompt, prompt.transform);
        var share = Make<Share>("Share");
        Fill(share, share.transform);
    }

    /// <summary>An object of a laid-out scene: at its place in the layout (x, y, z, and the turn about y,
    /// the scale and the tilt about z where given), tagged as the code finds it.</summary>
    static GameObject Laid(Dictionary<string, float[]> layout, string name, string tag)
    {
        var go = Child(name, null);
        if (tag != null) go.tag = tag;
        var p = layout[name];
        go.transform.position = new Vector3(p[0], p[1], p[2]);
        if (p.Length > 3) go.transform.eulerAngles = new Vector3(0, p[3], p.Length > 7 ? p[7] : 0);
        if (p.Length > 6) go.transform.localScale = new Vector3(p[4], p[5], p[6]);
        return go;
    }

    /// <summary>A bullet of the ring the gun reuses: its body, collider and the Bullete that reports hits.</summary>
    static Rigidbody Bullet(string name, bool fromEnemy)
    {
        var bullet = Make<Bullete>(name);
        bullet.bulletFromEnemy = fromEnemy;
        bullet.gameObject.AddComponent<SphereCollider>();
        Fill(bullet, bullet.transform);
        return bullet.gameObject.AddComponent<Rigidbody>();
    }
}
