/*
 * On impact, plays a sound and particle effect, parks the bullet far off-screen and sends damage
 * to the struck object's root hierarchy.
 */
using UnityEngine;

public class Bullete : MonoBehaviour {

    public ParticleSystem effect;
    public bool bulletFromEnemy;

    void DeadTimeTrigger()
    {
        Invoke("DestroyMe", 2.0f);
    }
    void DestroyMe()
    {
        CancelInvoke();
        Destroy(gameObject);
    }
    void OnCollisionEnter(Collision other)
    {
        SoundGun.Play(GunSoundsKinds.Impact);
        effect.transform.position = transform.position;
        effect.Play();
        transform.position = new Vector3(-1000, -1000, -100);

        // Enemy bullets only hurt objects tagged Player, via BulletDamage; other bullets only hurt
        // objects tagged Enemy, via Damage with 1.
        if (bulletFromEnemy)
        {
            if (other.transform.tag == "Player")
                other.transform.root.BroadcastMessage("BulletDamage", null, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            if (other.transform.tag == "Enemy")
                other.transform.root.BroadcastMessage("Damage", 1, SendMessageOptions.DontRequireReceiver);
        }
    }
}
