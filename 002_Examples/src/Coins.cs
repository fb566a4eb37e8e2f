/*
 * On the first 2D collision after each enable, plays the splash and sound and spins the coin;
 * later hits do nothing until OnEnable re-arms it when the coin is shown again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Coins : MonoBehaviour
{
    public Animator splash;
    public AudioSource sound;
    public Rigidbody2D rigid;

    private ObscuredBool onetime = false;

    void OnEnable()
    {
        splash.SetTrigger("idle");
        onetime = false;
    }


    void OnCollisionEnter2D(Collision2D coll)
    {        
        if (!onetime)
        {   
            if(Fighter.isReversDirection)
            {
                rigid.AddTorque(-25f);
            }else{
                rigid.AddTorque(25f);
            }

            splash.SetTrigger("show");
            sound.Play();
        }

        onetime = true;
    }
}
