/*
 * Runs the medal reward screen, where the player opens one of three gifts to gain a super power.
 * Awake hides every result object, reads the stored Gift0 to Gift2 values into chances, and turns
 * on the matching icon in each slot's icon array. SelectGift then maps the picked slot's chance to
 * a super power name and stores it under SuperPower, the key MainMenu validates and the map screen
 * shows as a medal.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;
public class MedalManager : MonoBehaviour {
	public GameObject Explode;
	bool oneTimeOpenedGift;
	public Animator animator;
	public GameObject[]  gifts;
	public GameObject[] OpenedMedals;
	public GameObject[]  Names;
	public GameObject[]  MedalImages;
	public GameObject[] OpenedIcon_0,OpenedIcon_1,OpenedIcon_2;
	public AudioSource swish;

	void Awake () {
		Explode.SetActive (false);
		foreach (GameObject g in OpenedMedals) {
			g.SetActive (false);
		}
		foreach (GameObject g in Names) {
			g.SetActive (false);
		}
		foreach (GameObject g in MedalImages) {
			g.SetActive (false);
		}
		foreach (GameObject g in OpenedIcon_0) {
			g.SetActive (false);
		}
		foreach (GameObject g in OpenedIcon_1) {
			g.SetActive (false);
		}
		foreach (GameObject g in OpenedIcon_2) {
			g.SetActive (false);
		}




		Attributes.My_Attitude_Message (
			ObscuredPrefs.GetInt ("courae"), 
			ObscuredPrefs.GetInt ("sensofhumor"), 
			ObscuredPrefs.GetInt ("intelligence"), 
			ObscuredPrefs.GetInt ("artistic"));
		// Each stored value indexes the icon arrays, and later Names and MedalImages, so it must
		// be a valid index for all of them.
		chances [0] = ObscuredPrefs.GetInt ("Gift0");
		chances [1] = ObscuredPrefs.GetInt ("Gift1");
		chances [2] = ObscuredPrefs.GetInt ("Gift2");
		OpenedIcon_0 [chances [0]].SetActive (true);
		OpenedIcon_1 [chances [1]].SetActive (true);
		OpenedIcon_2 [chances [2]].SetActive (true);
		print (chances [1]);

	}


	/// <summary>
	/// Maps 0 to 3 to the four names MainMenu keeps; any other value returns an empty string.
	/// </summary>
	public static string SupePowerName (int superP)
	{
		string str = string.Empty;

		switch (superP) {
		case 0:
			str = "Courage";
			break;
		case 1:
			str = "SenceOfHumor";
			break;
		case 2:
			str = "Intelligence";
			break;
		case 3:
			str = "Artistic";
			break;										
		}
		return str;
	}

	public int [] chances=new int[3];
	public int selected;
	public void SelectGift (int gift)
	{
		// Only the first pick counts; later calls return at once.
		if (oneTimeOpenedGift)
			return;
		swish.Play ();

		// gift is the slot 0 to 2, while selected is the power stored for that slot. Names and
		// MedalImages are indexed by power; gifts and OpenedMedals are indexed by slot.
		selected =chances[gift];
		print (selected);
		ObscuredPrefs.SetString ("SuperPower", SupePowerName (selected));
		ObscuredPrefs.SetString ("SuperPower_Selected", "Yes");

		Names [selected].SetActive (true);
		MedalImages [selected].SetActive (true);
		Explode.transform.position = gifts [gift].transform.position;
		gifts[gift].SetActive (false);
		Explode.SetActive (true);
		OpenedMedals [gift].SetActive (true);
		animator.SetTrigger ("show");
		oneTimeOpenedGift = true;
	}

	public void LoadLevel ()
	{
		// Flags map 1 as new before the Loading scene is loaded with Map as the target.
		ObscuredPrefs.SetInt ("NewMap" + 1, 1);
		ObscuredPrefs.SetString ("targetLevel", "Map");
		Application.LoadLevel ("Loading");
	}


	void OpenAll ()
	{
		foreach (GameObject g in gifts) {
			g.SetActive (false);				
		}			
	}
}
