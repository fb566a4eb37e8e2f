using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One face of the recognition case: the face object (its parent holds the animator), its card,
/// the text of its match counts and the four variants of each part.
/// </summary>
[Serializable]
public class Face
{
	public GameObject face;
	public GameObject card;
	public Text infoText;
	public GameObject[] hair = new GameObject[4];
	public GameObject[] eye = new GameObject[4];
	public GameObject[] nose = new GameObject[4];
	public GameObject[] mouth = new GameObject[4];
}
