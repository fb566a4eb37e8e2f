/*
 * Loads a scene by name. In the first scene it loads "intro" at once. Otherwise it reads the
 * target name from the ObscuredPrefs key "targetLevel", shows a random hint and a caption chosen
 * by that name, then loads the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoadingManager : MonoBehaviour {

	static string status;
	public bool firstScene;
	private bool con;
	private bool tapsellAvailable;
	int aw;
	public Text hint;
	public string[] hints;
	public Text loadingText;
	private int MinimumAward;
	private bool TapselAvailable;
	private int movieCount;
	private string target;

	static Dictionary<string, int> ar;

	void Start () {

		if (firstScene)
		{
			
			target = "intro";
			LoadTarget();
            // Returning here skips the hint and caption setup, so neither text field is touched in
            // the first scene.
            return;
        }

		target = ObscuredPrefs.GetString("targetLevel");
			
        Debug.Log("[LoadingManager:Start] " + target);
		// Random.Range with int bounds excludes the maximum, so the index stays within hints,
		// which needs at least one entry.
		hint.text = hints[Random.Range(0, hints.Length)];
		// A target name not listed keeps whatever loadingText already shows.
		switch (target)
		{
		case "Game":
			loadingText.text = "نور ..دوربین...".faConvert();
			break;
		case "MainMenu":
			loadingText.text = "آماده سازی".faConvert();
			break;
		case "Story":
			loadingText.text = "داستانمون از چه قرار بود؟".faConvert();
			break;
		case "TutorialGame":
			loadingText.text = "بگذار ببینم باز از چه قراره".faConvert();
			break;
		case "Medal":
			loadingText.text = "و لحضه موعود!".faConvert();
			break;
		case "CarStunt":
			loadingText.text = "بنزین، آب، روغن...".faConvert();
			break;
		case "Polici":
			loadingText.text = "صحنه جرم داره آماده میشه کارآگاه".faConvert();
			break;
		case "Home":
			loadingText.text = "خوش اومدی لوتی".faConvert();
			break;
		case "Face":
			loadingText.text = "اتاق بازپرسی آماده میشه".faConvert();
			break;
		}

		LoadTarget();

	}

	void LoadTarget()
	{
		// Loads by name with the default single mode, replacing the open scenes.
		UnityEngine.SceneManagement.SceneManager.LoadScene(target);
	}
}
