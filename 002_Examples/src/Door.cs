using UnityEngine;

public class Door : MonoBehaviour
{
    public Animator overFade;

    /// <summary>
    /// Has no callers in the code shown. It is likely an animation event, so renaming it can break
    /// that link.
    /// </summary>
    void OverFade()
    {
        overFade.SetTrigger("show");
    }
}
