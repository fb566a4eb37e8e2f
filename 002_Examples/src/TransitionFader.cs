using UnityEngine;

/// <summary>
/// The screen fade between scenes. Transition(true) fades the screen out before a scene load,
/// Transition(false) fades it back in.
/// </summary>
public class TransitionFader : MonoBehaviour
{
	static TransitionFader fader;
	public Animator animator;

	void Awake()
	{
		fader = this;
	}

	public static void Transition(bool fadeOut)
	{
		if (fader)
		{
			fader.animator.SetBool("show", fadeOut);
		}
	}
}
