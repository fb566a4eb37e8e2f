/*
 * Serializable settings: names with display variants, a speed, a mode, a stored x, and button,
 * page and extra objects with texts.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable ()]
public class Layers {
	public string myName = "Name";
	public string faName = "اسم";
	public string DisplayFaName = "اسم";
	public string faPageName = "اسم";
	public string DisplayFaPageName = "اسم";
	public float speed = 2f;
	public RoomProbsMode mode;
	public float storedX;
	public GameObject button;
	public GameObject page;
	public GameObject[] extras;
	
	public Text buttonText;
	public Text pageText;
}
