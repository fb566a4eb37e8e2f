/*
 * Drives the home screen. On Start it fills the money, movie and high-score texts, records the
 * parallax positions, judges the saved film progress and then starts or skips the tutorial. Film
 * progress lives in ObscuredPrefs keys: filmingLevel, currentFilmPart, filmPartStars0 to 3,
 * LevelStar plus a level number, level and FilmCounted. StartNewFilm resets these keys.
 * CheckFilmCanceled totals the stars and judges the film, and FilmIsDone and Close_Done turn the
 * result into a stored rating and an unlocked level. Button_OpenPage gates every page, and Update
 * advances the tutorial, moves the parallax, plays the done-panel effects and handles Escape.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class HomeManager : MonoBehaviour
{
	public FilmMenu filmMenu = new FilmMenu();

	public UpgradeManager upgradeManager;

	/// <summary>
	/// Indexed by page number in Button_OpenPage. Index 5 is the pigeon button, which
	/// ShowPigeonButton shows or hides on its own, so Button_CloseButtons and Button_ShowButtons
	/// skip it.
	/// </summary>
	public List<Layers> layer = new List<Layers>();

	public Text highScoreText;

	public GameObject[] tutorialObjects;

	public GameObject tutorialButton;

	public GameObject[] allButtons;

	public Transform scrolledBack;

	/// <summary>
	/// Only element 0 is used; its "show" bool is cleared while a page or result panel is up and
	/// set again when pages close.
	/// </summary>
	public Animator[] uiAnimation;

	public Text coinText;

	public Text movieText;

	public Text coinText_Shop;

	public Animator shopPageAnimator;

	public List<ShopItems> shop_Accessories = new List<ShopItems>();

	public List<ShopItems> shop_Assets = new List<ShopItems>();

	public List<ShopItems> shop_Techniques = new List<ShopItems>();

	/// <summary>
	/// Decides what Escape does in Update: close the open page, or leave for the main menu.
	/// </summary>
	private ObscuredBool pageOpened = false;

	public AudioSource click;

	public AudioSource block;

	public AudioSource pay;

	public AudioSource done_sound;

	public AudioSource failed_sound;

	/// <summary>
	/// Set in Start from the block and pay sources, which makes them reachable without a
	/// HomeManager reference; click_sound_static holds the pay source.
	/// </summary>
	public static AudioSource click_sound_static;

	public static AudioSource block_sound_static;

	public Image[] shopImages;

	public Color OnButtonColor;

	public Color OffButtonColor;

	public Transform[] raks;

	public ScrollRect[] scrolls;

	public ActivityData fighterLife;

	public Animator lifeLimitAnimation;

	public GameObject AreYouSureCancelHalfFilm;

	public GameObject AreYouSureReplayPlayedFilm;

	public GameObject particleLatestMapItem;

	public GameObject particFilmingMapItem;

	public GameObject healOptionsAnimator;

	public GameObject mapContinueButton;

	public GameObject filmContinueButton;

	public GameObject cancelPanel;

	public GameObject donePanel;

	public GameObject button_continueFilm;

	public GameObject tea_healObject;

	public GameObject coffee_healObject;

	public GameObject bandage_healObject;

	public ScriptableItems tea_asset;

	public ScriptableItems coffee_asset;

	public ScriptableItems bandage_asset;

	public GameObject goShopFromHeal;

	/// <summary>
	/// Set by the map callbacks (StartNewFilm, ContinueFilm, DoYouWantToCancelHalfFilm,
	/// DoYouWantToReplayAFilm) so that Button_StartNewFilm can act on the last level clicked.
	/// </summary>
	private int currentClickedLevel;

	public StoryManager storyManager;

	/// <summary>
	/// These two flags hold whether the map particles were active when HideMapEffects ran, so
	/// CloseAllRUSures can restore them.
	/// </summary>
	private bool filmEffectActived;

	private bool lastLevelEffectActived;

	/// <summary>
	/// ShowFilmIcons clamps the part index to 0..3, so this array needs at least four entries.
	/// </summary>
	public GameObject[] currentFilmIcons;

	/// <summary>
	/// These two timers hold the next Time.time at which Update may fire another light or ray
	/// trigger.
	/// </summary>
	private float timerLight = 0f;

	private float timerRay = 0f;

	public float delayLight = 0.2f;

	public float delayray = 0.2f;

	public Animator[] lights;

	public Animator[] rays;

	/// <summary>
	/// Written by CheckFilmCanceled and read by FilmIsDone. FilmIsDone is only reached through
	/// CheckFilmCanceled, so the total always matches the current prefs.
	/// </summary>
	private int totalStars;

	public GameObject[] ResultStars;

	public GameObject[] ResultTotalStars;

	public Text resultFilmText;

	public Animator[] cars;

	private bool ShowTutorial;

	/// <summary>
	/// Always one past the index of the tutorial object on screen, because NextTutorialPage
	/// increments it after showing. The value 7 marks the tutorial as dismissed.
	/// </summary>
	private int currentTutorialPage;

	public GameObject FilmGift;

	public Text FilmCounts;

	public ActivityData activitiesPigeon;

	public MapManager mapManager;

	/// <summary>
	/// Lets the timed tutorial pages schedule exactly one Invoke. The scroll pages set it, and the
	/// timed pages clear it right after scheduling.
	/// </summary>
	private bool oneTimeTutorial;

	public GameObject caution_No_Technique;

	public ScriptableItems[] all_Techniques;

	/// <summary>
	/// LoadData runs before owned is read, so the buttons reflect saved ownership. The shop link
	/// appears only when none of the three items is owned.
	/// </summary>
	private void ShowAssetInHealOptions()
	{
		tea_asset.LoadData();
		coffee_asset.LoadData();
		bandage_asset.LoadData();
		tea_healObject.SetActive(tea_asset.owned);
		coffee_healObject.SetActive(coffee_asset.owned);
		bandage_healObject.SetActive(bandage_asset.owned);
		goShopFromHeal.SetActive(!tea_asset.owned && !coffee_asset.owned && !bandage_asset.owned);
	}

	/// <summary>
	/// Matching is exact and case-sensitive. An unknown id heals nothing, but it still plays the
	/// pay sound and closes the options. Each match adds the item's power to the fighter's life and
	/// consumes the item.
	/// </summary>
	public void UseHealAsset(string id)
	{
		if (id == "Tea")
		{
			fighterLife.present += tea_asset.power;
			tea_asset.SetOwned(false);
		}
		if (id == "Coffee")
		{
			fighterLife.present += coffee_asset.power;
			coffee_asset.SetOwned(false);
		}
		if (id == "bondage")
		{
			fighterLife.present += bandage_asset.power;
			bandage_asset.SetOwned(false);
		}
		ShowAssetInHealOptions();
		pay.Play();
		HideHealOptions();
	}

	/// <summary>
	/// A homeTutorial value of 0 starts the tutorial at page 0. Button_OpenPage writes 1 to this
	/// key, so the tutorial appears only until a page has been opened once.
	/// </summary>
	private void CheckTutorails()
	{
		ShowTutorial = ObscuredPrefs.GetInt("homeTutorial") == 0;
		if (ShowTutorial)
		{
			NextTutorialPage();
			return;
		}
		foreach (GameObject tutorialObject in tutorialObjects)
		{
			tutorialObject.SetActive(false);
		}
	}

	public void DoneTutorial()
	{
		click.Play();
		// Setting 7 lets Button_OpenPage open page 0 even while ShowTutorial is still true.
		currentTutorialPage = 7;
		foreach (GameObject tutorialObject in tutorialObjects)
		{
			tutorialObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides every button and tutorial object, then shows only the object at currentTutorialPage.
	/// Calling it past the end of tutorialObjects would index out of range.
	/// </summary>
	public void NextTutorialPage()
	{
		foreach (GameObject button in allButtons)
		{
			button.SetActive(false);
		}
		foreach (GameObject tutorialObject in tutorialObjects)
		{
			tutorialObject.SetActive(false);
		}
		tutorialObjects[currentTutorialPage].SetActive(true);
		click.Play();
		currentTutorialPage++;
		print("Tutorial page: " + currentTutorialPage);
	}

	private void ShowFilmIcons()
	{
		int currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart");
		foreach (GameObject icon in currentFilmIcons)
		{
			icon.SetActive(false);
		}
		// Part 4 (a finished film) shows the last icon, index 3.
		currentFilmIcons[Mathf.Clamp(currentFilmPart, 0, 3)].SetActive(true);
	}

	public void GameLevelKind()
	{
		for (int i = 0; i < 4; i++)
		{
			foreach (GameObject icon in filmMenu.filmPart[i].gameKindIcons)
			{
				icon.SetActive(false);
			}
			// The stored kind is used directly as an index, so it must be below each part's
			// gameKindIcons count.
			ObscuredInt kind = ObscuredPrefs.GetInt("gameLevelKind" + i);
			filmMenu.filmPart[i].gameKindIcons[kind].SetActive(true);
		}
	}

	/// <summary>
	/// Totals and displays the stars of all four parts, then decides whether the film is canceled.
	/// </summary>
	private ObscuredBool CheckFilmCanceled()
	{
		ObscuredBool canceled = false;
		totalStars = 0;
		ObscuredInt currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart");
		ShowFilmIcons();
		for (int i = 0; i < 4; i++)
		{
			ObscuredInt partStars = ObscuredPrefs.GetInt("filmPartStars" + i);
			totalStars += partStars;
			foreach (GameObject star in filmMenu.filmPart[i].stars)
			{
				star.SetActive(false);
			}
			// The stored star count per part must not exceed that part's stars array.
			for (int k = 0; k < partStars; k++)
			{
				filmMenu.filmPart[i].stars[k].SetActive(true);
			}
		}
		// A finished film is either rejected or completed here. FilmIsDone runs as a side effect,
		// so each call with four parts done replays the result panel; the film is counted once.
		if (currentFilmPart >= 4)
		{
			if (totalStars < MinimumStarsWanted())
			{
				canceled = true;
			}
			else
			{
				FilmIsDone();
			}
		}
		// A film can also fail one part early. Example: at filmingLevel 8 the minimum is 5, so at
		// part 3 a total of 1 is below 5 - 3 = 2 and the film is canceled.
		if (currentFilmPart == 3 && totalStars < MinimumStarsWanted() - 3)
		{
			canceled = true;
		}
		return canceled;
	}

	/// <summary>
	/// The threshold grows with the film's level: 4 below level 6, 5 below 11, 6 below 21, then 7.
	/// </summary>
	private ObscuredInt MinimumStarsWanted()
	{
		ObscuredInt minimum = 7;
		ObscuredInt filmingLevel = ObscuredPrefs.GetInt("filmingLevel");
		if (filmingLevel < 21)
		{
			minimum = 6;
		}
		if (filmingLevel < 11)
		{
			minimum = 5;
		}
		if (filmingLevel < 6)
		{
			minimum = 4;
		}
		return minimum;
	}

	private void ShowFilmCanceledByCompany()
	{
		Debug.Log("Film is Canceled !!!");
		failed_sound.Play();
		Button_OpenPage(4);
		cancelPanel.SetActive(true);
		filmContinueButton.SetActive(false);
		uiAnimation[0].SetBool("show", false);
	}

	/// <summary>
	/// Shows the result panel, stores the level's rating and plays the star animation.
	/// </summary>
	private void FilmIsDone()
	{
		FilmGift.SetActive(false);
		// Reduces the level to its remainder modulo 5, treating levels up to 5 as 0. Example:
		// level 10 becomes 0 and level 7 becomes 2. So the movie counter and gift fire for levels
		// 1 to 5 and for every multiple of 5 above them.
		ObscuredFloat level = 1f * ObscuredPrefs.GetInt("filmingLevel");
		if (level <= 5f)
		{
			level = 0f;
		}
		for (; level >= 5f; level -= 5f)
		{
		}
		if (level == 0f && ObscuredPrefs.GetInt("FilmCounted") == 0)
		{
			ObscuredPrefs.SetInt("FilmCounted", 1);
			ObscuredPrefs.SetInt("movie", ObscuredPrefs.GetInt("movie") + 1);
			FilmCounts.text = string.Empty + ObscuredPrefs.GetInt("movie");
			FilmGift.SetActive(true);
			movieText.text = string.Empty + ObscuredPrefs.GetInt("movie");
		}
		done_sound.Play();
		uiAnimation[0].SetBool("show", false);
		donePanel.SetActive(true);
		// The stored rating is total minus 7, clamped to 0..3. Example: 9 stars gives rating 2,
		// and 7 or fewer give 0.
		ObscuredPrefs.SetInt("LevelStar" + ObscuredPrefs.GetInt("filmingLevel"), Mathf.Clamp(totalStars - 7, 0, 3));
		filmContinueButton.SetActive(false);
		// Story entries are indexed from 0 while levels start at 1, hence the -1.
		resultFilmText.text = Fa.faConvert(storyManager.story[ObscuredPrefs.GetInt("filmingLevel") - 1].filmName);
		foreach (GameObject star in ResultStars)
		{
			star.SetActive(false);
		}
		foreach (GameObject star in ResultTotalStars)
		{
			star.SetActive(false);
		}
		// ResultTotalStars needs at least as many entries as the highest possible total.
		for (int k = 0; k < totalStars; k++)
		{
			ResultTotalStars[k].SetActive(true);
		}
		// Only totals of 8 and above animate result stars, and they do so on delays. Totals above
		// 10 show the three stars of their stored rating 3.
		switch (Mathf.Min(totalStars, 10))
		{
		case 8:
			Invoke("ShowStar2", 0.7f);
			break;
		case 9:
			Invoke("ShowStar1", 0.7f);
			Invoke("ShowStar3", 0.9f);
			break;
		case 10:
			Invoke("ShowStar1", 0.7f);
			Invoke("ShowStar2", 0.9f);
			Invoke("ShowStar3", 1.1f);
			break;
		}
	}

	/// <summary>
	/// Runs when the result panel is closed. It unlocks a level, starts the next film, returns to
	/// the home view and refreshes the stars and high score.
	/// </summary>
	public void Close_Done()
	{
		// Finishing the newest level, the one after "level", unlocks the next one. Replaying an
		// earlier level leaves "level" as it is, except the second check raises it if it has
		// fallen behind filmingLevel.
		if (ObscuredPrefs.GetInt("filmingLevel") == ObscuredPrefs.GetInt("level") + 1)
		{
			ObscuredPrefs.SetInt("level", ObscuredPrefs.GetInt("level") + 1);
		}
		if (ObscuredPrefs.GetInt("level") < ObscuredPrefs.GetInt("filmingLevel"))
		{
			ObscuredPrefs.SetInt("level", ObscuredPrefs.GetInt("filmingLevel"));
		}
		// Example: with level 3 and filmingLevel 4, level becomes 4 and film 5 starts.
		// StartNewFilm opens the film page, and the Button_ClosePages below closes it again.
		StartNewFilm(ObscuredPrefs.GetInt("level") + 1);
		ObscuredPrefs.SetInt("storyPlayed", 0);
		uiAnimation[0].SetBool("show", true);
		Button_ClosePages(true);
		CheckFilmCanceled();
		donePanel.SetActive(false);
		SetHighScore();
	}

	/// <summary>
	/// Clears the part stars and sets filmingLevel to 0, which hides the continue-film button the
	/// next time a page opens. The stored LevelStar values are left untouched.
	/// </summary>
	public void Button_Cancel_Film()
	{
		for (int i = 0; i < 4; i++)
		{
			ObscuredPrefs.SetInt("filmPartStars" + i, 0);
		}
		ObscuredPrefs.SetInt("filmingLevel", 0);
		ObscuredPrefs.SetInt("currentFilmPart", 0);
		Button_ClosePages(false);
		cancelPanel.SetActive(false);
		uiAnimation[0].SetBool("show", true);
	}

	/// <summary>
	/// Restores the map particles to the states HideMapEffects saved. Before any HideMapEffects
	/// call both flags are false, so the particles would be turned off.
	/// </summary>
	public void CloseAllRUSures()
	{
		AreYouSureCancelHalfFilm.SetActive(false);
		AreYouSureReplayPlayedFilm.SetActive(false);
		if (particleLatestMapItem)
		{
			particleLatestMapItem.SetActive(lastLevelEffectActived);
		}
		if (particFilmingMapItem)
		{
			particFilmingMapItem.SetActive(filmEffectActived);
		}
		mapContinueButton.SetActive(true);
	}

	public void Button_StartNewFilm()
	{
		StartNewFilm(currentClickedLevel);
	}

	/// <summary>
	/// Starting a level resets its stored rating to 0, so a replay lowers the high score until the
	/// new film is done. FilmCounted is reset so FilmIsDone can count this film.
	/// </summary>
	public void StartNewFilm(int myId)
	{
		currentClickedLevel = myId;
		ObscuredPrefs.SetInt("filmingLevel", currentClickedLevel);
		ObscuredPrefs.SetInt("LevelStar" + currentClickedLevel, 0);
		ObscuredPrefs.SetInt("currentFilmPart", 0);
		ObscuredPrefs.SetInt("FilmCounted", 0);
		for (int i = 0; i < 4; i++)
		{
			ObscuredPrefs.SetInt("filmPartStars" + i, 0);
			for (int j = 0; j < 4; j++)
			{
				filmMenu.filmPart[i].stars[j].SetActive(false);
			}
		}
		click.Play();
		Button_OpenPage(4);
		AreYouSureCancelHalfFilm.SetActive(false);
		AreYouSureReplayPlayedFilm.SetActive(false);
		ShowFilmIcons();
	}

	public void ContinueFilm(int myId)
	{
		currentClickedLevel = myId;
		click.Play();
		filmMenu.filmName.text = Fa.faConvert(storyManager.story[myId - 1].filmName);
		// The minimum comes from the filmingLevel pref, not from myId. Button_OpenPage passes the
		// same value, so the two agree on that path.
		filmMenu.minimumStarsWantedText.text = MinimumStarsWanted() + " ";
		filmMenu.levelNumber.text = string.Empty + myId;
		ShowFilmIcons();
	}

	public void DoYouWantToCancelHalfFilm(int myId)
	{
		currentClickedLevel = myId;
		AreYouSureCancelHalfFilm.SetActive(true);
		HideMapEffects();
		click.Play();
	}

	/// <summary>
	/// Stores each particle's current active state before hiding it. A missing particle object
	/// stores false.
	/// </summary>
	private void HideMapEffects()
	{
		if (particleLatestMapItem)
		{
			lastLevelEffectActived = particleLatestMapItem.activeSelf;
			particleLatestMapItem.SetActive(false);
		}
		else
		{
			lastLevelEffectActived = false;
		}
		if (particFilmingMapItem)
		{
			filmEffectActived = particFilmingMapItem.activeSelf;
			particFilmingMapItem.SetActive(false);
		}
		else
		{
			filmEffectActived = false;
		}
		mapContinueButton.SetActive(false);
	}

	public void DoYouWantToReplayAFilm(int myId)
	{
		currentClickedLevel = myId;
		Debug.Log("[HomeManager.DoYouWantToReplayAFilm] Replay a film?");
		click.Play();
		AreYouSureReplayPlayedFilm.SetActive(true);
		HideMapEffects();
	}

	/// <summary>
	/// Wraps the item in a new ShopItems entry at the end of the list. The Deselect methods then
	/// call Deselect_Me on every entry, so each entry's item must be set.
	/// </summary>
	public void Add_Assets(Item item)
	{
		shop_Assets.Add(new ShopItems());
		if (shop_Assets.Count > 0)
		{
			shop_Assets[shop_Assets.Count - 1].item = item;
		}
	}

	public void Deselect_Assets()
	{
		for (int i = 0; i < shop_Assets.Count; i++)
		{
			shop_Assets[i].item.Deselect_Me();
		}
	}

	public void Add_Techniques(Item item)
	{
		shop_Techniques.Add(new ShopItems());
		if (shop_Techniques.Count > 0)
		{
			shop_Techniques[shop_Techniques.Count - 1].item = item;
		}
	}

	public void Deselect_Techniques()
	{
		for (int i = 0; i < shop_Techniques.Count; i++)
		{
			shop_Techniques[i].item.Deselect_Me();
		}
	}

	public void Add_Accessories(Item item)
	{
		shop_Accessories.Add(new ShopItems());
		if (shop_Accessories.Count > 0)
		{
			shop_Accessories[shop_Accessories.Count - 1].item = item;
		}
	}

	public void Deselect_Accessories()
	{
		for (int i = 0; i < shop_Accessories.Count; i++)
		{
			shop_Accessories[i].item.Deselect_Me();
		}
	}

	/// <summary>
	/// Shows the main UI animation, resets the scroll views and hides the pigeon button until
	/// ShowPigeonButton decides on it in Update.
	/// </summary>
	private void Awake()
	{
		uiAnimation[0].gameObject.SetActive(true);
		uiAnimation[0].SetBool("show", true);
		foreach (ScrollRect scrollRect in scrolls)
		{
			scrollRect.normalizedPosition = new Vector2(506f, -196f);
		}
		layer[5].button.SetActive(false);
	}

	private void ShowPigeonButton()
	{
		// Re-evaluated every frame from Update, so the pigeon button stays hidden while the
		// tutorial runs.
		layer[5].button.SetActive(activitiesPigeon.done && !ShowTutorial);
	}

	/// <summary>
	/// Order matters here. CheckFilmCanceled may open page 4, and Button_OpenPage writes
	/// homeTutorial = 1, so a canceled film also suppresses the tutorial in CheckTutorails.
	/// ParallaxSetUp must run before the first ParalaxScene in Update.
	/// </summary>
	private void Start()
	{
		SetHighScore();
		// The tutorial button shows only before any film part is played and while level is still
		// 0.
		tutorialButton.SetActive(ObscuredPrefs.GetInt("currentFilmPart") == 0 && ObscuredPrefs.GetInt("level") == 0);
		block_sound_static = block;
		click_sound_static = pay;
		HideHealOptions();
		coinText.text = string.Empty + ObscuredPrefs.GetInt("money");
		movieText.text = string.Empty + ObscuredPrefs.GetInt("movie");
		Button_ClosePages(true);
		ParallaxSetUp();
		AreYouSureCancelHalfFilm.SetActive(false);
		AreYouSureReplayPlayedFilm.SetActive(false);
		foreach (ScrollRect scrollRect in scrolls)
		{
			scrollRect.normalizedPosition = new Vector2(506f, -196f);
		}
		donePanel.SetActive(false);
		cancelPanel.SetActive(false);
		if (CheckFilmCanceled())
		{
			ShowFilmCanceledByCompany();
		}
		CheckTutorails();
	}

	/// <summary>
	/// Sums the stored ratings of levels 0 through the unlocked level, saves the sum as HighScore
	/// and displays it.
	/// </summary>
	private void SetHighScore()
	{
		ObscuredInt level = ObscuredPrefs.GetInt("level");
		ObscuredInt highScore = 0;
		for (int i = 0; i <= level; i++)
		{
			highScore += ObscuredPrefs.GetInt("LevelStar" + i);
		}
		ObscuredPrefs.SetInt("HighScore", highScore);
		highScoreText.text = string.Empty + ObscuredPrefs.GetInt("HighScore");
	}

	/// <summary>
	/// Writes a fixed star pattern (1, 2, 3, 4, total 10) and the given part index into prefs, with
	/// no display refresh.
	/// </summary>
	public void FakeFilmPart(int current)
	{
		ObscuredPrefs.SetInt("currentFilmPart", current);
		ObscuredPrefs.SetInt("filmPartStars" + 0, 1);
		ObscuredPrefs.SetInt("filmPartStars" + 1, 2);
		ObscuredPrefs.SetInt("filmPartStars" + 2, 3);
		ObscuredPrefs.SetInt("filmPartStars" + 3, 4);
	}

	/// <summary>
	/// Writes part stars that total the requested 7 to 10, marks all four parts done, then runs the
	/// normal judging path. Other values leave the previous stars in place.
	/// </summary>
	private void FakeFilm(int stars)
	{
		switch (stars)
		{
		case 7:
			ObscuredPrefs.SetInt("filmPartStars" + 0, 1);
			ObscuredPrefs.SetInt("filmPartStars" + 1, 2);
			ObscuredPrefs.SetInt("filmPartStars" + 2, 3);
			ObscuredPrefs.SetInt("filmPartStars" + 3, 1);
			break;
		case 8:
			ObscuredPrefs.SetInt("filmPartStars" + 0, 1);
			ObscuredPrefs.SetInt("filmPartStars" + 1, 2);
			ObscuredPrefs.SetInt("filmPartStars" + 2, 3);
			ObscuredPrefs.SetInt("filmPartStars" + 3, 2);
			break;
		case 9:
			ObscuredPrefs.SetInt("filmPartStars" + 0, 1);
			ObscuredPrefs.SetInt("filmPartStars" + 1, 2);
			ObscuredPrefs.SetInt("filmPartStars" + 2, 3);
			ObscuredPrefs.SetInt("filmPartStars" + 3, 3);
			break;
		case 10:
			ObscuredPrefs.SetInt("filmPartStars" + 0, 1);
			ObscuredPrefs.SetInt("filmPartStars" + 1, 2);
			ObscuredPrefs.SetInt("filmPartStars" + 2, 3);
			ObscuredPrefs.SetInt("filmPartStars" + 3, 4);
			break;
		}
		ObscuredPrefs.SetInt("currentFilmPart", 4);
		if (CheckFilmCanceled())
		{
			ShowFilmCanceledByCompany();
		}
	}

	private void Update()
	{
		// The editor-only keys set the fighter's life to 0.2 with C and 0.7 with F, set the film
		// to part 3 with N, and double the money with M.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.C))
		{
			fighterLife.present = 0.2f;
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.F))
		{
			fighterLife.present = 0.7f;
		}
		// The case numbers are one past the page on screen. Cases 2 and 4 wait for the background
		// to scroll past +400 or -400. Cases 3 and 5 advance after one second. Case 6 brings back
		// all buttons.
		if (ShowTutorial)
		{
			switch (currentTutorialPage)
			{
			case 2:
				if (scrolledBack.GetComponent<RectTransform>().anchoredPosition.x > 400f)
				{
					NextTutorialPage();
				}
				oneTimeTutorial = true;
				break;
			case 3:
				if (oneTimeTutorial)
				{
					Invoke("NextTutorialPage", 1f);
				}
				oneTimeTutorial = false;
				break;
			case 4:
				if (scrolledBack.GetComponent<RectTransform>().anchoredPosition.x < -400f)
				{
					NextTutorialPage();
				}
				oneTimeTutorial = true;
				break;
			case 5:
				if (oneTimeTutorial)
				{
					Invoke("NextTutorialPage", 1f);
				}
				oneTimeTutorial = false;
				break;
			case 6:
			{
				foreach (GameObject button in allButtons)
				{
					button.SetActive(true);
				}
				break;
			}
			}
		}
		ShowPigeonButton();
		ParalaxScene();
		// While the result panel is up, a random light and a random ray are triggered once per
		// delay. Example: a delay of 0.2 s gives about five triggers per second, at most one per
		// frame.
		if (donePanel.activeSelf && Time.time > timerLight)
		{
			lights[Random.Range(0, lights.Length)].SetTrigger("show");
			timerLight = Time.time + delayLight;
		}
		if (donePanel.activeSelf && Time.time > timerRay)
		{
			timerRay = Time.time + delayray;
			rays[Random.Range(0, rays.Length)].SetTrigger("show");
		}
		coinText.text = string.Empty + ObscuredPrefs.GetInt("money");
		if (Application.platform == RuntimePlatform.Android || Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (pageOpened)
				{
					Button_ClosePages(false);
				}
				else
				{
					Button_LoadLevel("MainMenu");
				}
			}
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.N))
		{
			ObscuredPrefs.SetInt("currentFilmPart", 3);
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.M))
		{
			ObscuredPrefs.SetInt("money", ObscuredPrefs.GetInt("money") * 2);
		}
	}

	/// <summary>
	/// Pages are numbered from 1, so page 1 highlights shopImages[0].
	/// </summary>
	public void SetShopPage_Button(int page)
	{
		foreach (Image image in shopImages)
		{
			image.color = OffButtonColor;
		}
		shopImages[page - 1].color = OnButtonColor;
		shopPageAnimator.SetInteger("page", page);
		click.Play();
	}

	/// <summary>
	/// Button layers get indexed object names and converted texts. Probe and loader layers lose
	/// their page and texts, which is why Button_OpenPage and Button_ClosePages skip layers with a
	/// null page or a non-Button mode.
	/// </summary>
	public void SetNames()
	{
		for (int i = 0; i < layer.Count; i++)
		{
			switch (layer[i].mode)
			{
			case RoomProbsMode.Button:
				layer[i].button.name = "Button " + i + " " + layer[i].myName;
				layer[i].page.name = "Page " + i + " " + layer[i].myName;
				layer[i].buttonText.gameObject.name = "ButtonText " + i + " " + layer[i].myName;
				layer[i].pageText.gameObject.name = "TitleText " + i + " " + layer[i].myName;
				layer[i].buttonText.text = Fa.faConvert(layer[i].faName);
				layer[i].pageText.text = Fa.faConvert(layer[i].faPageName);
				layer[i].DisplayFaName = Fa.faConvert(layer[i].faName);
				layer[i].DisplayFaPageName = Fa.faConvert(layer[i].faPageName);
				break;
			case RoomProbsMode.Probs:
				layer[i].button.name = "Probe " + i + " " + layer[i].myName;
				layer[i].page = null;
				layer[i].buttonText = null;
				layer[i].pageText = null;
				layer[i].DisplayFaName = string.Empty;
				layer[i].DisplayFaPageName = string.Empty;
				layer[i].faName = string.Empty;
				layer[i].faPageName = string.Empty;
				break;
			case RoomProbsMode.Loader:
				layer[i].button.name = "Load " + i + " " + layer[i].myName;
				layer[i].page = null;
				layer[i].buttonText = null;
				layer[i].pageText = null;
				layer[i].DisplayFaName = string.Empty;
				layer[i].DisplayFaPageName = string.Empty;
				layer[i].faName = string.Empty;
				layer[i].faPageName = string.Empty;
				break;
			}
		}
	}

	/// <summary>
	/// Does nothing during the tutorial. The pigeon level resets its lives and heart count, then
	/// goes through the Loading scene with the target stored in prefs.
	/// </summary>
	public void Button_LoadLevel(string level)
	{
		if (ShowTutorial)
		{
			return;
		}
		if (level == "Pigeon")
		{
			ObscuredPrefs.SetInt("PigeonLife", 3);
			ObscuredPrefs.SetInt("homanyHeartPigeon", 0);
			ObscuredPrefs.SetString("targetLevel", "Pigeon");
			SceneManager.LoadScene("Loading");
		}
		else
		{
			SceneManager.LoadScene(level);
		}
	}

	public void HideHealOptions()
	{
		healOptionsAnimator.SetActive(false);
		ShopSystem.ShowDown_Center_ShopButton(false);
	}

	/// <summary>
	/// The caution object and the film-related values below are updated before any early return, so
	/// they change even when no page opens.
	/// </summary>
	public void Button_OpenPage(int page)
	{
		ObscuredInt filmingLevel = ObscuredPrefs.GetInt("filmingLevel");
		ObscuredInt currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart");
		ObscuredBool techniqueSelected = false;
		foreach (ScriptableItems technique in all_Techniques)
		{
			technique.LoadData();
			if (technique.category == ItemCategory.Techninques && technique.selected)
			{
				techniqueSelected = true;
			}
		}
		caution_No_Technique.SetActive(filmingLevel == 31 && currentFilmPart == 3 && !techniqueSelected);
		ObscuredBool canOpen = !ShowTutorial;
		if (currentTutorialPage == 7 && page == 0)
		{
			canOpen = true;
		}
		if (!canOpen)
		{
			return;
		}
		ObscuredPrefs.SetInt("homeTutorial", 1);
		ShowTutorial = false;
		// On page 0 with life below 0.3, the heal options appear instead of the page.
		if (fighterLife != null && page == 0 && fighterLife.present < 0.3f)
		{
			lifeLimitAnimation.SetTrigger("show");
			healOptionsAnimator.SetActive(true);
			ShopSystem.ShowDown_Center_ShopButton(true);
			ShowAssetInHealOptions();
			return;
		}
		button_continueFilm.SetActive(filmingLevel > 0);
		filmContinueButton.SetActive(true);
		if (page == 2)
		{
			upgradeManager.CloseHelpLife();
			upgradeManager.CloseHelpLight();
		}
		if (page == 4)
		{
			Debug.Log("filmingLevel = " + filmingLevel + "  from " + mapManager.maximumLevel + " maximum level");
			// Levels beyond the map's maximum show an update alert instead of the film page.
			if (filmingLevel > mapManager.maximumLevel)
			{
				mapManager.updateAlert.SetActive(true);
				mapManager.block.Play();
				return;
			}
			storyManager.SetSelectedLevel(filmingLevel);
			GameLevelKind();
			ContinueFilm(filmingLevel);
		}
		foreach (Image image in shopImages)
		{
			image.color = OffButtonColor;
		}
		// Pages outside the list, and layers without a page, stop here after the shop highlights
		// are reset.
		if (layer.Count <= page || layer[page].page == null)
		{
			return;
		}
		Button_ClosePages(false);
		pageOpened = true;
		// Page 5 shows only its extras, not its page object.
		if (page != 5)
		{
			layer[page].page.SetActive(true);
		}
		foreach (GameObject extra in layer[page].extras)
		{
			extra.SetActive(true);
		}
		Button_CloseButtons();
		uiAnimation[0].SetBool("show", false);
		UpdateMoney();
		foreach (ScrollRect scrollRect in scrolls)
		{
			scrollRect.normalizedPosition = new Vector2(506f, -196f);
		}
	}

	public void MinusMoney()
	{
		UpdateMoney();
	}

	private void UpdateMoney()
	{
		ObscuredInt money = ObscuredPrefs.GetInt("money");
		coinText.text = string.Empty + money;
		coinText_Shop.text = string.Empty + money;
	}

	public void Button_NextCar(bool plus)
	{
		click.Play();
		foreach (Animator car in cars)
		{
			if (plus)
			{
				car.SetTrigger("swipeback");
			}
			else
			{
				car.SetTrigger("swipe");
			}
		}
	}

	/// <summary>
	/// Only Button-mode layers are touched, since the other modes have a null page. The shop
	/// buttons are hidden only when ShopSystem.videoAdsStatic is set.
	/// </summary>
	public void Button_ClosePages(bool mute)
	{
		pageOpened = false;
		foreach (Layers item in layer)
		{
			if (item.mode != RoomProbsMode.Button)
			{
				continue;
			}
			item.page.SetActive(false);
			foreach (GameObject extra in item.extras)
			{
				extra.SetActive(false);
			}
		}
		Button_ShowButtons();
		uiAnimation[0].SetBool("show", true);
		coinText.text = string.Empty + ObscuredPrefs.GetInt("money");
		if (!mute)
		{
			click.Play();
		}
		if (ShopSystem.videoAdsStatic != null)
		{
			ShopSystem.ShowDownLeftShopButton(false);
			ShopSystem.ShowDown_Center_ShopButton(false);
		}
		donePanel.SetActive(false);
		cancelPanel.SetActive(false);
	}

	public void Button_CloseButtons()
	{
		for (int i = 0; i < layer.Count; i++)
		{
			if (i != 5)
			{
				layer[i].button.SetActive(false);
			}
		}
	}

	public void Button_ShowButtons()
	{
		for (int i = 0; i < layer.Count; i++)
		{
			if (i != 5)
			{
				layer[i].button.SetActive(true);
			}
		}
	}

	private void ParallaxSetUp()
	{
		foreach (Layers item in layer)
		{
			item.storedX = item.button.transform.position.x;
		}
	}

	/// <summary>
	/// Each button's x is its stored x plus the background's x divided by the layer's speed.
	/// Example: stored x 2, background x -10 and speed 5 give x = 0.
	/// </summary>
	private void ParalaxScene()
	{
		foreach (Layers item in layer)
		{
			Vector3 position = item.button.transform.position;
			position.x = item.storedX + scrolledBack.position.x / item.speed;
			item.button.transform.position = position;
		}
	}

	/// <summary>
	/// ShowStar1 to ShowStar3 are called by name through Invoke in FilmIsDone, so renaming them
	/// breaks those calls.
	/// </summary>
	private void ShowStar1()
	{
		ResultStars[0].SetActive(true);
	}

	private void ShowStar2()
	{
		ResultStars[1].SetActive(true);
	}

	private void ShowStar3()
	{
		ResultStars[2].SetActive(true);
	}

	/// <summary>
	/// Opens a fixed profile link through Application.OpenURL.
	/// </summary>
	public void Instagram()
	{
		Application.OpenURL("http://Instagram.com/_u/quavotia");
	}

	/// <summary>
	/// Builds an Android ACTION_EDIT intent that points at this app's store details page, restricts
	/// it to the store's package and starts it from Unity's current activity. The using
	/// declarations release each Java proxy when the method ends.
	/// </summary>
	public void CafeBazar()
	{
		using AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		using AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_EDIT"));
		using AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		intent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.QuavoTia.LootiWar2"));
		intent.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intent);
		}
	}
}
