/*
 * Groups a car's AudioSource references into one serializable class, so Unity can store them and
 * show them together in the Inspector wherever a field of this type is serialized.
 */
using UnityEngine;

[System.Serializable]
public class CarSounds
{
    public AudioSource tire_sound;
    public AudioSource engine_sound;
    public AudioSource engine_Idle;
    public AudioSource break_sound;
    public AudioSource handBreak;
    public AudioSource takeOff;
    public AudioSource shift;
    public AudioSource nitro;
    public AudioSource door_sound;
    public AudioSource switch_sound;

    /// <summary>
    /// Unlike the single sources around it, this holds several clips' sources; its length comes
    /// from serialized data and may be zero.
    /// </summary>
    public AudioSource [] crash_sound;
    public AudioSource obstacle;
    public AudioSource impact;
    public AudioSource impact2;
    public AudioSource impact3;
    public AudioSource splash;

    public AudioSource explode;
    public AudioSource bits_01;
    public AudioSource bits_02;
    public AudioSource bits_03;
    public AudioSource bits_04;

}
