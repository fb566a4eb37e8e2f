using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

public class ClickDetect : MonoBehaviour
{
	public GameObject obj;

	public bool runBefore;

	public string func;

	public string param;

	public string anim;

	public AudioClip[] sounds;

	public ClickDetect()
	{
		anim = "click";
	}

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
		if (GetComponent<AudioSource>() && sounds != null && !(sounds.Length <= 0))
		{
			int num = Random.Range(0, sounds.Length);
			GetComponent<AudioSource>().clip = sounds[num];
			GetComponent<AudioSource>().Play();
		}
	}
}
