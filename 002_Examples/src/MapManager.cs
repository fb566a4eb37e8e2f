/*
 * Renders the level map as pages of MapItem buttons and routes a chosen level to the right scene.
 * MapManager keeps currentPage between 0 and 4, and on each page change it hands every item the id
 * (slot + 1) + page × 20. Each MapItem then reads the stored level, filmingLevel and LevelStar
 * values to decide whether it is played, current or locked, and what a click does. LoadTargetLevel
 * picks targetLevel from the stored film part and its GameLevelKind before fading into the Loading
 * scene. OnetimeOpenPage stops the map and police panels from opening twice until CloseMapPage
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One level button on the map; its id comes from UpdateMap, and Setup redraws it from
/// ObscuredPrefs whenever the id changes or the object is enabled.
/// </summary>
public class MapItem : MonoBehaviour
{
    public MapManager mapManager;
    public HomeManager homeManager;
    public Text mapNumber;
    public GameObject[] stars;
    public GameObject lockImage, lastMap, filming,gift;
    bool Played, isCurrentLevel;
    int ownedStars;
    string stringOwnedStars = string.Empty;
    bool filmStarted;
    int myId;
    public StoryManager storyManager;
    int filmId;
    int gameLevel;
    bool showGift = false;

    void OnEnable()
    {
        Setup();
    }

    void Setup()
    {
        stringOwnedStars = "LevelStar" + myId;
        // The stored level counts finished levels, so with level 4, items 1 to 4 are played, item
        // 5 is current and items 6 onward are locked.
        gameLevel = ObscuredPrefs.GetInt("level") + 1;
        ownedStars = ObscuredPrefs.GetInt(stringOwnedStars);

        filmId = ObscuredPrefs.GetInt("filmingLevel");

        Played = gameLevel > myId;
        isCurrentLevel = gameLevel == myId;


        // The stars and both markers are cleared first because the same object is reused for a
        // different id on every page change.
        for (int i = 0; i < 3; i++)
            stars[i].SetActive(false);
        lockImage.SetActive(false);
        lastMap.SetActive(false);

        if (Played) {
            // Shows as many stars as stored, e.g. 2 stars turn on slots 0 and 1.
            for (int i = 0; i < 3; i++)
                stars[i].SetActive(ownedStars > i);
            mapNumber.text = "" + myId;
        } else if (isCurrentLevel) {
            mapNumber.text = "" + myId;
            // The latest-level marker stays hidden when this level is also the one being filmed.
            lastMap.SetActive(myId != filmId);
        } else {
            lockImage.SetActive(true);
            mapNumber.text = string.Empty;
        }


        filming.SetActive(myId == filmId);
        // Every item writes these HomeManager references, so after a page refresh they point at
        // the markers of the item whose Setup ran last.
        homeManager.particFilmingMapItem = filming;
        // Any filmingLevel above 0 means a film is in progress.
        filmStarted = filmId > 0;
        homeManager.particleLatestMapItem = lastMap;
        if (filmId == 0 && myId == 0) {
            homeManager.particleLatestMapItem = lastMap;
        }




		// Locked items get a gift marker when the id reduces to 0. Ids up to 5 are set to 0
		// directly, and larger ids drop by 5 until they are below 5. E.g. 15 goes 10, 5, 0 and
		// shows the gift, while 12 goes 7, 2 and does not.
		showGift = false;
		if (!Played && !isCurrentLevel) {
			ObscuredFloat remainder = 1f *myId;
			if (remainder<=5f) {
				remainder = 0f;
			}
			while (remainder >= 5f) {
				remainder -= 5f;
			}
			if (remainder == 0f) {
				showGift = true;
			}

		}
		gift.SetActive (showGift);





    }

    public void UpdateMap(int id)
    {
        myId = id;
        Setup();
    }

    public void LoadLevel()
    {
        // Locked items ignore clicks.
        if (!Played && !isCurrentLevel)
            return;


        ObscuredPrefs.SetInt("SelectedLevel", myId);
        storyManager.SetSelectedLevel(myId);
        homeManager.GameLevelKind();


        // The filmed level resumes its film page if a film is running, or else starts one. Any
        // other level asks to cancel a running film, starts a new film if it is the current level,
        // or asks to replay.
        if (myId == filmId) {
            if (filmStarted) {
                homeManager.Button_OpenPage(4);

            } else
                homeManager.StartNewFilm(myId);
        } else {

            if (filmStarted) {
                homeManager.DoYouWantToCancelHalfFilm(myId);
            } else if (isCurrentLevel) {
                homeManager.StartNewFilm(myId);
            } else
                homeManager.DoYouWantToReplayAFilm(myId);
        }

        // GameMode records whether the player is on the newest level or replaying an older one.
        if (isCurrentLevel) {
            ObscuredPrefs.SetString("GameMode", "LootiwarLastLevel");
        } else {
            ObscuredPrefs.SetString("GameMode", "LootiwarReplay");
        }

        lastMap.SetActive(false);


    }


}















public class MapManager : MonoBehaviour
{
    public bool isHome;
    public Transform scrollableObjects;
    public int minPose = 800;
    public int maxPose;
    public Animator fader, mapTransition;
    public Image[] buttons;
    public Sprite onSprite, offSprite;
    public GameObject[] endlessAssets;
    public Text mapPageText, myLootiwarLevel, maxLevel;
    public GameObject[] MedalImages;
    public GameObject RibbonMedalHolder;
    public AudioSource click, block;
    public MapItem[] mapItem;
    public GameObject mapsPanel, mapsPoliciPanel, mainPanel;
    /// <summary>
    /// Shown as the number of playable levels in maxLevel's text.
    /// </summary>
    public ObscuredInt maximumLevel = 50;
    public int currentPage;
    public Image[] pageImages;
    public Color onColor, offColor;
    public ActivityData fighterLife;
    public GameObject updateAlert;
    /// <summary>
    /// Filled in Start from the NewMap0 to NewMap9 flags; index 0 delays the map opening in
    /// ShowMaps.
    /// </summary>
    public bool[] isNewMap = new bool[10];
    /// <summary>
    /// Set when the map or police panel opens and cleared by CloseMapPage, so repeated presses open
    /// the panel only once.
    /// </summary>
    bool OnetimeOpenPage = false;

    public void MapNextPage(int page)
    {

        // page is a direction. 0 redraws the current page, a positive value moves forward while
        // below page 4, and a negative one moves back while above 0. At an edge the block sound
        // plays and nothing changes.
        if (page == 0) {

        } else if (currentPage < 4 && page > 0) {
            currentPage++;
        } else if (currentPage > 0 && page < 0) {
            currentPage--;
        } else {
            block.Play();
            return;
        }

        click.Play();
        mapTransition.SetTrigger("show");

        foreach (Image img in pageImages) {
			img.color = offColor;
        }
        pageImages[currentPage].color = onColor;

        // Ids are spread 20 per page, e.g. on page index 2, slot 0 gets id 41.
        for (int i = 0; i < mapItem.Length; i++)
            mapItem[i].UpdateMap((i + 1) + (currentPage * 20));

        // The page label is shown one-based.
        mapPageText.text = (currentPage + 1) + " " + System.Collections.Fa.faConvert("صفحه");
    }

    void Start()
    {
	    HideAlert();

	    currentPage = 0;
        // Items start on page 0 with ids 1 onward before any page change.
        for (int i = 0; i < mapItem.Length; i++)
            mapItem[i].UpdateMap(1 + i);
        mainPanel.SetActive(true);
        if (!isHome) {
            mapsPanel.SetActive(false);
            mapsPoliciPanel.SetActive(false);
        }


        // Shown one above the stored level, matching the current map item.
        ObscuredInt level = ObscuredPrefs.GetInt("level") + 1;

        myLootiwarLevel.text = level + System.Collections.Fa.faConvert(" مرحله");

        maxLevel.text = System.Collections.Fa.faConvert("مرحله قابل بازی") + " " + maximumLevel;

        // The scroll content starts at maxPose; Limits later keeps x between minPose and maxPose.
        scrollableObjects.transform.localPosition = new Vector3(maxPose, -170, 0);
        fader.SetTrigger("show");

        for (int i = 0; i < isNewMap.Length; i++) {
            isNewMap[i] = ObscuredPrefs.GetInt("NewMap" + i) == 1;
        }


        // A value above -1 selects the matching medal image and shows the ribbon; -1 hides both.
        ObscuredInt superPower = StoryManager.SuperPowerToInt(ObscuredPrefs.GetString("SuperPower"));
        foreach (GameObject go in MedalImages) {
            go.SetActive(false);
        }
        if (superPower > -1) {
            MedalImages[superPower].SetActive(true);

        }
        RibbonMedalHolder.SetActive(superPower > -1);
    }

    public void Limits()
    {
        // Only x is clamped; y is set to -170 whenever a clamp happens.
        if (scrollableObjects.transform.localPosition.x > maxPose) {
            scrollableObjects.transform.localPosition = new Vector3(maxPose, -170, 0);
        }
        if (scrollableObjects.transform.localPosition.x < minPose) {
            scrollableObjects.transform.localPosition = new Vector3(minPose, -170, 0);
        }
    }

    void OpenMapMage()
    {
        click.Play();

        if (!isHome) {
            mainPanel.SetActive(false);
            mapsPanel.SetActive(true);
        }

        fader.SetTrigger("show");
    }

    public void CloseMapPage()
    {

        if (!isHome) {
            mainPanel.SetActive(true);
            mapsPanel.SetActive(false);
        }
        mapsPoliciPanel.SetActive(false);
        fader.SetTrigger("show");
		OnetimeOpenPage = false;
        click.Play();
    }

    public void ShowMaps()
    {
        // When fighterLife is set, opening is refused while its present value is below 0.3.
        if (fighterLife!=null) {
			if (fighterLife.present < 0.3f) {
				return;
			}
		}
		if (OnetimeOpenPage) {
			return;
		}
		OnetimeOpenPage = true;

		// When map 0 is flagged new, the panel opens after a two-second delay, while the page
		// below is set at once.
		if (isNewMap [0]) {
			Invoke ("OpenMapMage", 2);
		} else {
			OpenMapMage();
		}

        // Opens on the page that holds filmingLevel. The division is integer, so 45 gives 44 / 20
        // = 2, the page with ids 41 to 60, and 0 gives page 0.
        currentPage = Mathf.FloorToInt((ObscuredPrefs.GetInt("filmingLevel") - 1) / 20);
        if (currentPage < 0)
            currentPage = 0;
        MapNextPage(0);
    }

    public void OpenMapPolici()
    {
		if (OnetimeOpenPage) {
			return;
		}
		OnetimeOpenPage = true;
        click.Play();
        mainPanel.SetActive(false);
        mapsPoliciPanel.SetActive(true);
        fader.SetTrigger("show");
        currentPage = 0;
        MapNextPage(0);
    }

    public void LoadTargetLevel(string level)
    {
        // Exploring is switched off for every target except the police one.
        ObscuredPrefs.SetString("EnableExplore", "false");
        switch (level) {
            case "Story":
                ObscuredInt myLevel = ObscuredPrefs.GetInt("level");
                ObscuredBool showStory = ObscuredPrefs.GetInt("storyPlayed") == 0;
                ObscuredInt filmingLevel = ObscuredPrefs.GetInt("filmingLevel");
                // True when the stored level is the one just before filmingLevel, i.e. the player
                // is on the level being filmed.
                ObscuredBool isCurrentLevel = myLevel == (filmingLevel - 1);
                ObscuredBool notCompletStory = isCurrentLevel && ObscuredPrefs.GetInt("currentFilmPart") == 0 && showStory;
                ObscuredInt questid = ObscuredPrefs.GetInt("currentFilmPart");
                Debug.Log("[MapManager:LoadTargetLevel] isCurrentLevel " + isCurrentLevel + "   notCompletStory " + notCompletStory +
                "\n   myLevel " + myLevel + "   filmingLevel " + filmingLevel + "   ShowStory " + showStory);
                // A fresh save with level 0 and part 0 is also sent to the story, whatever
                // storyPlayed holds.
                if (myLevel == 0 && questid == 0) {
                    notCompletStory = true;
                }

                if (!notCompletStory) {
                    // The kind stored for the current film part picks the scene. A Fight part goes
                    // to the tutorial version until TutorialPlayed is at least 1, and Null only
                    // logs, leaving targetLevel unchanged.
                    switch ((GameLevelKind)ObscuredPrefs.GetInt("gameLevelKind" + ObscuredPrefs.GetInt("currentFilmPart"))) {
                        case GameLevelKind.Null:
                            Debug.Log("***********************Error!*******************");
                            break;
                        case GameLevelKind.Fight:
                            ObscuredPrefs.SetString("targetLevel", "Game");
                            if (ObscuredPrefs.GetInt("TutorialPlayed") < 1)
                                ObscuredPrefs.SetString("targetLevel", "TutorialGame");
                            break;
                        case GameLevelKind.Polici:
					        ObscuredPrefs.SetString("targetLevel", "Polici");
                            break;
                        case GameLevelKind.Stunt:
                            ObscuredPrefs.SetString("targetLevel", "CarStunt");
                            break;

                        case GameLevelKind.Face:
                            ObscuredPrefs.SetString("targetLevel", "Face");
                            break;
                    }
                } else {
                    ObscuredPrefs.SetString("targetLevel", "Story");
                }

                // Clears the new flag on map 0, so ShowMaps stops delaying.
                ObscuredPrefs.SetInt("NewMap" + 0, 0);
                break;
            case "MainMenu":
                ObscuredPrefs.SetString("targetLevel", "MainMenu");
                break;

		    case "Polici":
			    ObscuredPrefs.SetString ("EnableExplore", "true");
			    ObscuredPrefs.SetString ("targetLevel", "Polici");
			    break;
		    // Shows the update alert and returns before any fade or load.
		    case "ComingSoon":
			    block.Play ();
			    updateAlert.SetActive (true);
			    return; 
        }

        // For every other value, targetLevel keeps whatever was stored before, and the Loading
        // scene is still loaded after one second.
        fader.SetTrigger("fade");
        TransitionFader.Transition (true);
        click.Play();
        Invoke("LoadLevel", 1);

    }
    public void HideAlert()
    { 
	    updateAlert.SetActive (false);
    }

    public void LoadHighScores()
    {
        ObscuredPrefs.SetString("targetLevel", "Login");
        fader.SetTrigger("fade");
        click.Play();
        // Waits two seconds here, against one in LoadTargetLevel.
        Invoke("LoadLevel", 2);
    }

    void LoadLevel()
    {
        Debug.Log("MapManager:LoadLevel");
        Application.LoadLevel("Loading");
    }
}
