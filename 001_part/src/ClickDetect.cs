/*
 * Reacts to a mouse release: plays a random clip, plays anim if set and, unless runBefore, waits
 * half a second, then sends func to obj with param if non-empty.
 */
using System.Collections;
using UnityEngine;

public class ClickDetect : MonoBehaviour
{
	public GameObject obj;

	public bool runBefore;

	public string func;

	public string param;

	public string anim = "click";

	public AudioClip[] sounds;

	public virtual IEnumerator OnMouseUp()
	{
		PlaySound();
		if (GetComponent<Animation>() && anim != string.Empty)
		{
			GetComponent<Animation>().Play(anim);
			if (!runBefore)
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
		if (obj && func != string.Empty)
		{
			if (param != string.Empty)
			{
				obj.SendMessage(func, param);
			}
			else
			{
				obj.SendMessage(func);
			}
		}
	}

	public virtual void PlaySound()
	{
		if (GetComponent<AudioSource>() && sounds != null && sounds.Length > 0)
		{
			// Integer Random.Range excludes its maximum, so any clip index may be picked.
			GetComponent<AudioSource>().clip = sounds[Random.Range(0, sounds.Length)];
			GetComponent<AudioSource>().Play();
		}
	}
}
