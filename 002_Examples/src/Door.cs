using UnityEngine;

public class Door : MonoBehaviour
{
    public Animator overFade;

    /// <summary>
    /// No script calls it; an animation event does, by name.
    /// </summary>
    void OverFade()
    {
        overFade.SetTrigger("show");
    }
}
