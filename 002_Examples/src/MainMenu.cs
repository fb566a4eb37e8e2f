/*
 * Drives the main menu scene. On wake it shows a setup message when the stored setup version is
 * behind currentVeresion, and it resets any unrecognised SuperPower value. On start it syncs the
 * sound icon, seeds a fresh save through SetNewGame on first play, and hands out a movie gift. All
 * state lives in ObscuredPrefs keys that the map and medal screens also read. Leaving the menu
 * goes through a fade and a one-second Invoke, guarded by oneTimeExit.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// use in main menu page
/// </summary>
public class MainMenu : MonoBehaviour {

	public static MainMenu menu = new MainMenu();
	public Animator fader;
	/// <summary>
	/// Shared by LoadGame and Exit; once either has started its fade, both ignore further presses.
	/// </summary>
	bool oneTimeExit;
	public AudioSource startGameSound;
	public GameObject[] particles;
	public Text debugger;
	/// <summary>
	/// Raising this above the stored setupVeresion makes Awake show setupMessage once more, e.g.
	/// stored 15 against current 16.
	/// </summary>
	public int currentVeresion = 16;
	int setupVeresion;
	public GameObject setupMessage;

	public Image soundBotton;
	public Sprite muteSprites;
	public Sprite playSprites;
	public Color offColor = Color.gray;


	/// <summary>
	/// Level written by SetFakeLevel in the editor; with 12, map items 1 to 12 count as played and
	/// item 13 is current.
	/// </summary>
	public int selectedLevel = 12;



	void Setup ()
	{
		setupMessage.SetActive (true);
		ObscuredPrefs.SetInt ("setupVeresion", currentVeresion);
	}

	void Update ()
	{
	
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}



	}

	public void TestNewPlayer ()
	{
		ObscuredPrefs.SetInt ("registeredB", 0);
		Debug.Log ("New Player");
	}

	public void HideSetupMessage ()
	{
		// Reloading the scene reruns Awake, which now finds the stored version equal to
		// currentVeresion and keeps the message hidden.
		Application.LoadLevel (Application.loadedLevel);
	}

	void Awake ()
	{
		setupMessage.SetActive (false);
		setupVeresion = ObscuredPrefs.GetInt ("setupVeresion");
		if (setupVeresion < currentVeresion) {
			Setup ();
		}

		fader.SetTrigger ("show");
		// Only these four names, the ones MedalManager.SupePowerName produces, are kept; any other
		// stored value is replaced by "Null".
		if (ObscuredPrefs.GetString ("SuperPower") != "Courage" &&
			ObscuredPrefs.GetString ("SuperPower") != "SenceOfHumor" &&
			ObscuredPrefs.GetString ("SuperPower") != "Intelligence" &&
			ObscuredPrefs.GetString ("SuperPower") != "Artistic") {
			ObscuredPrefs.SetString ("SuperPower", "Null");
		}




	}

	public void SoundButton ()
	{
		// ShopSystem.Sound changes the sound state; the icon is then redrawn from the stored Mute
		// flag.
		ShopSystem.Sound (menu);
		ShowSoundButton ();
	}

	public void ShowSoundButton ()
	{   
		// Scenes without the button assigned skip the redraw.
		if (!soundBotton) {
			return;
		}
		// Mute equal to 1 shows the play icon in white; any other value shows the mute icon tinted
		// offColor.
		bool mute = ObscuredPrefs.GetInt("Mute") == 1;
		if (mute) {
			soundBotton.sprite = playSprites;
			soundBotton.color = Color.white;

		} else {
			soundBotton.sprite = muteSprites;
			soundBotton.color = offColor;
		}
	}



	void Start ()
	{
		ShowSoundButton ();
		// On a first run SetNewGame may already call GiveGift, which sets moneyGiftGived to 1, so
		// the check below then skips and the gift is not shown twice.
		if (ObscuredPrefs.GetInt ("firsttimePlay") != 1) {
			SetNewGame ();
		}
		if (ObscuredPrefs.GetInt ("moneyGiftGived")<1) {
			GiveGift ();
		}
	}

	void GiveGift(){
		// Sets the movie count to 12 rather than adding to it, then marks the gift as given so
		// Start skips it next time.
		ObscuredPrefs.SetInt ("movie", 12);
		ObscuredPrefs.SetInt ("moneyGiftGived",1);

		ShopSystem shop=FindObjectOfType<ShopSystem> ().GetComponent<ShopSystem> ();
		// The popup with the amount is shown only when a ShopSystem is in the scene.
		if (shop) {
			shop.addedMovieTxt.text = 12 + "";
			shop.MovieAddedPage.SetTrigger ("show");
		}
	}

	public void ClearData ()
	{
		print ("Clear Data");

		ObscuredPrefs.DeleteAll ();
	}


	public void SetNewGame ()
	{
		print ("New Game");
		// Tops the movie count up to 12 only when fewer are held.
		if (ObscuredPrefs.GetInt("movie")< 12) {
			GiveGift ();
		}
		ObscuredPrefs.SetInt("homeTutorial",0);
		ObscuredPrefs.SetInt ("currentFilmPart", 0);
		ObscuredPrefs.SetInt ("filmPartStars" + 0, 0);
		ObscuredPrefs.SetInt ("storyPlayed", 0);

		ObscuredPrefs.SetInt ("Chack_Amount", 3);
		ObscuredPrefs.SetInt ("Pekhe_Amount", 3);
		ObscuredPrefs.SetInt ("Zaye_Amount", 4);
		ObscuredPrefs.SetInt ("Arbade_Amount", 4);
		ObscuredPrefs.SetInt ("FirstTimeHealFree", 1);
		ObscuredPrefs.SetString ("ShowDetails", "true");

		ObscuredPrefs.SetInt ("filmingLevel", 0);
		ObscuredPrefs.SetString ("SuperPower", "Null");
		ObscuredPrefs.SetString ("SuperPower_Selected", "No");
		ObscuredPrefs.SetInt ("HighScore", 0);

		ObscuredPrefs.SetInt ("firsttimePlay", 1);
		ObscuredPrefs.SetInt ("level", 0);
		ObscuredPrefs.SetInt ("storyTutorial",0);
		startGameSound.Play ();
		ObscuredPrefs.SetInt ("TutorialPlayed", 0);
		ObscuredPrefs.SetInt ("courae", 1);
		ObscuredPrefs.SetInt ("sensofhumor", 1);
		ObscuredPrefs.SetInt ("intelligence", 1);
		ObscuredPrefs.SetInt ("artistic", 1);

		ObscuredPrefs.SetString ("oldUserSetup", "true");


		// Clears all ten new-map flags, then marks only map 0 as new.
		for (int i = 0; i < 10; i++) {
			ObscuredPrefs.SetInt ("NewMap" + i, 0);
		}
		ObscuredPrefs.SetInt ("NewMap" + 0, 1);
		// Resets star counts for level ids 0 to 100, which covers the 5 pages of 20 map items
		// (ids 1 to 100).
		for (int i = 0; i <= 100; i++) {
			ObscuredPrefs.SetInt ("LevelStar" + i, 0);
		}


	}

	public void LoadGame ()
	{
		// Particles are hidden at once; the scene change waits one second for the fade animation.
		if (oneTimeExit == false) {
			foreach (GameObject obj in particles) {
				obj.SetActive (false);
			}
			oneTimeExit = true;
			fader.SetTrigger ("fade");
			Invoke ("Loader", 1f);
			startGameSound.Play ();
		}
	}

	public void SetFakeLevel ()
	{
		// Has no effect outside the editor.
		if (Application.isEditor) {
			SetGameLevel (selectedLevel);
		}
	}

	void SetGameLevel (int level)
	{
		Debug.Log ("GameLevel " + level);
		startGameSound.Play ();
		ObscuredPrefs.SetInt ("level", level);
		ObscuredPrefs.SetString ("SuperPower", "Null");
		// Also flags map 1 as new, as MedalManager.LoadLevel does.
		ObscuredPrefs.SetInt ("NewMap" + 1, 1);
	}

	public void Loader ()
	{
		// Stores the destination before the Loading scene is loaded.
		ObscuredPrefs.SetString ("targetLevel", "Home");
		Application.LoadLevel ("Loading");
	}

	public void Exit ()
	{
		// Shares the guard with LoadGame, so an exit cannot start twice or during a scene load.
		if (oneTimeExit == false) {
			oneTimeExit = true;
			fader.SetTrigger ("fade");
			Invoke ("Exitter", 1f);
		}
	}

	public void Exitter ()
	{
		Application.Quit ();
	}

	public void Instagram ()
	{
		// Opens an external profile page in whatever browser or app the system picks.
		Application.OpenURL ("http://Instagram.com/_u/quavotia");

	}



	public void CafeBazar ()
	{
		// Builds an Android ACTION_EDIT intent whose data is the store details URI for this game's
		// package and restricts it to the store app's package. It then starts the intent from
		// Unity's current activity. Each Java handle is disposed by its using block.
		using (AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent")) {
			using (AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent", intentClass.GetStatic<string> ("ACTION_EDIT"))) {
				using (AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri")) {
					intentObject.Call<AndroidJavaObject> ("setData", uriClass.CallStatic<AndroidJavaObject> ("parse", "bazaar://details?id=" + "com.QuavoTia.LootiWar2"));
					intentObject.Call<AndroidJavaObject> ("setPackage", "com.farsitel.bazaar");
					using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
							currentActivity.Call ("startActivity", intentObject);
						}
					}
				
				}
			}
		}
	}






}
