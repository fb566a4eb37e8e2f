/*
 * Plays the audio source matching a sound kind; only Explode is handled.
 */
using UnityEngine;

public class AnimationFX : MonoBehaviour {

    public AudioSource Explode;

    public void Play(soundKinds  kind)
    {
        switch (kind)
        {
            case soundKinds.Explode : Explode.Play(); break; 

        }
    }
}
