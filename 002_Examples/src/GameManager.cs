/*
 * Runs one level's session: Start fills the pause quest panel from ShopSystem statics when a
 * Shop-tagged object exists, or from tempText otherwise, then loads the saved items and shows the
 * equipped technique, accessory and asset on the fighter's UI. GameQuest is the central check,
 * first called from Start with firstTime true to roll two random objectives. It reads the main and
 * side quest kind and target from ObscuredPrefs keys chosen by currentFilmPart, rewrites quest
 * texts on the success, ingame and pause panels, and marks objectives done by polling fighter or
 * car counters. When the main target is met it calls SetOneTimeSuccess, directly or through
 * Invoke, and that call pays coins, stores stars and advances currentFilmPart through NextLevel.
 * FreeCoin plays a non-skippable video through DeveloperInterface and revives the fighter or
 * restarts the car once per level, using static fields that Start resets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Copied into the questText entry named "Pause" when no Shop-tagged object exists; its
    /// questHint and levelName then also become the game-over and pause hint targets.
    /// </summary>
    public QuestTexts tempText;
    /// <summary>
    /// Start shows this object only when running in the editor, and hides it again in the Shop
    /// branch.
    /// </summary>
    public GameObject temps;
    /// <summary>
    /// Optional; GameQuest writes the main quest title here whenever it is assigned.
    /// </summary>
    public Text visibleIngameMainQuest;
    /// <summary>
    /// Set in Start from ShopSystem or tempText; GameQuest writes the main quest hint into it when
    /// it is non-null.
    /// </summary>
    Text gameoverHintText;
    Text pauseHintText;

    public GameState gameState = GameState.Combat;
    /// <summary>
    /// Indexed by the success, ingame and pause fields (1, 2 and 3), so it needs at least four
    /// entries; Start finds the pause entry by the name "Pause" and GameQuest treats the entry
    /// named "Ingame" differently.
    /// </summary>
    public List<QuestTexts> questText = new List<QuestTexts>();
    public CarEngine carEngine;
    /// <summary>
    /// Start copies this into fighter_static, and the video callback in FreeCoin revives through
    /// that static copy.
    /// </summary>
    public Fighter fighter = new Fighter();
    static Fighter fighter_static;
    public Text scoreBoard;
    public Text scoreBoardFinal;
    public static Text scoreBoard_static;
    /// <summary>
    /// Receives the remaining-count text at the end of every GameQuest call.
    /// </summary>
    public Text quest_remainCountDown;
    [HideInInspector]
    public int payFee = 0;
    public GameObject Success;
    public GameObject Specials;
    /// <summary>
    /// Start clears this and NextLevel sets it as its last step, so it turns true only once the
    /// completion path has finished.
    /// </summary>
    public bool levelIsComplete;
    public GameLevelKind gameLevelKind = GameLevelKind.Fight;
    /// <summary>
    /// Start resets this to false on every level load.
    /// </summary>
    public static bool adIsAvailable = false;
    /// <summary>
    /// Allows one video revive per level: FreeCoin plays a block sound and returns once this is
    /// true, the reward callback sets it, and Start clears it.
    /// </summary>
    public static bool OneTimeDead;
    /// <summary>
    /// Completion latch set only by SetOneTimeSuccess; once true, GameQuest returns at its first
    /// check and later SetOneTimeSuccess calls do nothing, so the success path runs once per level.
    /// </summary>
    ObscuredBool onetimeActiveSuccess = false;
    /// <summary>
    /// Side quest latch; once set, the side quest check is skipped and NextLevel counts one extra
    /// star in film part 3.
    /// </summary>
    ObscuredBool onetimeSidequestSuccess = false;
    /// <summary>
    /// Start hides every entry, then shows entry 0, 1, 2 or 3 for the Chack, Pekhe, Zaye or Arbade
    /// quest kinds, so those kinds need at least four entries.
    /// </summary>
    public GameObject[] activeQuest;
    /// <summary>
    /// Written by the FreeCoin video callback with the connection state that the callback reports.
    /// </summary>
    public static bool tapselConnected = false;
    public static bool tapsellAvailable = false;
    /// <summary>
    /// Passed as the award amount to both DeveloperInterface video calls.
    /// </summary>
    int MinimumAward = 1;
    /// <summary>
    /// Running total of video awards; FreeCoin compares it before and after adding the callback's
    /// award, so an award of 1 on a total of 0 gives 1 &gt; 0 and triggers a revive, while an award
    /// of 0 does not.
    /// </summary>
    protected int tapsellAward;
    /// <summary>
    /// Fixed questText indices for the success, ingame and pause panels used by every star and row
    /// toggle in GameQuest and SetOneTimeSuccess.
    /// </summary>
    int success = 1;
    int ingame = 2;
    int pause = 3;
    public GameObject detectiveUi;
    public bool isReplay = false;
    public Camera sceneCamera;
    /// <summary>
    /// Reloaded from prefs on every GameQuest call; the Po_Evidence branch can lower it to 3 until
    /// the next reload.
    /// </summary>
    private ObscuredInt questCount = 0;
    private ObscuredInt sideQCount = 0;
    /// <summary>
    /// GameQuest replaces both entries on its first call; entry 0 drives every secondQuest row and
    /// entry 1 every thirdQuest row, and NextLevel reads their done flags for stars.
    /// </summary>
    public RandomQuest[] randomQuest = new RandomQuest[2];
    public Text criticalMessage;
    public Text gameLevelMessage;
    public Text questDoneMessage;
    /// <summary>
    /// Read in Start and inserted into the level name text by GameQuest.
    /// </summary>
    private ObscuredInt filmingLevel;
    public bool testingBug = true;
    public bool isDetectiveMode;
    public bool isLootiMode;
    public bool isOpenWorld;
    public bool isStuntCarMode;


    /// <summary>
    /// Start loads the data of each item and picks the selected ones by category; a later selected
    /// item of the same category overwrites an earlier one.
    /// </summary>
    public ScriptableItems[] items;
    public ScriptableItems accessory;
    public ScriptableItems asset;
    public ScriptableItems technique;
    /// <summary>
    /// The questText entry at this index keeps its stars when GameQuest first clears them; it
    /// defaults to 0.
    /// </summary>
    int clapper;
    /// <summary>
    /// Set from prefs inside GameQuest, which Start calls before it reads this field to choose the
    /// activeQuest object.
    /// </summary>
    public QuestKind questKind;
    /// <summary>
    /// Always loaded from the "questKind4" key, independent of the film part.
    /// </summary>
    private QuestKind sideQKind;
    public Text questIngameTitle;
    /// <summary>
    /// Returns the completion latch, so a caller can tell whether SetOneTimeSuccess has already
    /// run.
    /// </summary>
    public ObscuredBool GetOneTimeSuccess()
    {
        return onetimeActiveSuccess;
    }
    /// <summary>
    /// Falls back to Camera.main when no camera is assigned in the inspector; Awake runs before
    /// Start, so the camera is set by the time Start runs.
    /// </summary>
    private void Awake()
    {
        if (!sceneCamera)
        {
            sceneCamera = Camera.main;
        }
    }
    #region START
    void Start()
    {

        // Loaded before GameQuest runs, because GameQuest puts this value into the level name
        // text.
        filmingLevel = ObscuredPrefs.GetInt("filmingLevel");

        temps.SetActive(Application.isEditor);
        // A Shop-tagged object means ShopSystem's static fields hold the panel references; without
        // one, the inspector's tempText is used.
        if (GameObject.FindGameObjectWithTag("Shop") != null)
        {
            foreach (QuestTexts qt in questText)
            {
                // Only the entry named "Pause" has its references replaced; the other entries keep
                // their inspector assignments.
                if (qt.name == "Pause")
                {
                    qt.levelName = ShopSystem.pauseQuestText_static.levelName;
                    qt.mainQuest = ShopSystem.pauseQuestText_static.mainQuest;
                    qt.mainQuest_Star = ShopSystem.pauseQuestText_static.mainQuest_Star;
                    qt.secondQuest = ShopSystem.pauseQuestText_static.secondQuest;
                    qt.secondQuest_Star = ShopSystem.pauseQuestText_static.secondQuest_Star;
                    qt.thirdQuest = ShopSystem.pauseQuestText_static.thirdQuest;
                    qt.thirdQuest_Star = ShopSystem.pauseQuestText_static.thirdQuest_Star;
                    qt.sideQuest = ShopSystem.pauseQuestText_static.sideQuest;
                    qt.sideQuest_Star = ShopSystem.pauseQuestText_static.sideQuest_Star;
                }
            }
            gameoverHintText = ShopSystem.gameOverHint_static;
            pauseHintText = ShopSystem.pauseHint_static;
            // This hides the editor-only object even when running in the editor.
            temps.SetActive(false);
        }
        else
        {
            foreach (QuestTexts qt in questText)
            {
                if (qt.name == "Pause")
                {
                    qt.levelName = tempText.levelName;
                    qt.mainQuest = tempText.mainQuest;
                    qt.mainQuest_Star = tempText.mainQuest_Star;
                    qt.secondQuest = tempText.secondQuest;
                    qt.secondQuest_Star = tempText.secondQuest_Star;
                    qt.thirdQuest = tempText.thirdQuest;
                    qt.thirdQuest_Star = tempText.thirdQuest_Star;
                    qt.sideQuest = tempText.sideQuest;
                    qt.sideQuest_Star = tempText.sideQuest_Star;
                }
            }

            gameoverHintText = tempText.questHint;
            // pauseHintText now refers to the same Text as tempText.levelName, which GameQuest
            // fills with the level name and then with the quest hint, in that order.
            pauseHintText = tempText.levelName;
        }

        if (isOpenWorld)
        {
            // Open-world levels start with the fader animator's "show" trigger.
            fighter.attachments.fader.SetTrigger("show");
        }

        // Clearing HS_Coins at level start means ShowScore and AddScore display only this level's
        // coins, and NextLevel adds just that amount to the stored "money".
        ObscuredPrefs.SetInt("HS_Coins", 0);
        scoreBoard.text = string.Empty;
        foreach (ScriptableItems item in items)
        {
            item.LoadData();
            switch (item.category)
            {
                // Accessories and techniques need only the selected flag; an asset also needs
                // itemLife above zero.
                case ItemCategory.Accessories:
                    if (item.selected)
                    {
                        accessory = item;
                    }
                    break;
                case ItemCategory.Assets:
                    if (item.selected && item.itemLife > 0)
                    {
                        asset = item;
                    }
                    break;
                case ItemCategory.Techninques:
                    if (item.selected)
                    {
                        technique = item;
                    }
                    break;
            }
        }
        // Fills asset from owned items only when the loop above picked none.
        GetAnotherAsset();
        // Stunt car levels skip every fighter attachment and UI step below.
        if (!isStuntCarMode)
        {
            // Everything is hidden first, so only the equipped technique, accessory and asset are
            // shown again below.
            foreach (GameObject acc in fighter.attachments.accessory)
            {
                acc.SetActive(false);
            }
            foreach (GameObject tec in fighter.ui_assets.techniqueAllObjects)
            {
                tec.SetActive(false);
            }
            foreach (GameObject ass in fighter.ui_assets.assetAllObjects)
            {
                ass.SetActive(false);
            }
            if (fighter && !isDetectiveMode)
            {
                if (technique != null)
                {
                    foreach (GameObject tec in fighter.ui_assets.techniqueAllObjects)
                    {
                        tec.SetActive(true);
                    }
                    fighter.attachments.SpecialImage_Technique.sprite = technique.itemSprite;
                    fighter.attachments.SpecialImage_TechniqueBack.sprite = technique.itemSprite;
                    // The technique period scales item life by 50, so an itemLife of 3 gives 150.
                    fighter.Technique_periud = technique.itemLife * 50f;
                    fighter.ui_assets.technique_text.text = technique.name;
                }
                if (accessory != null)
                {
                    // sub_id indexes the fighter's accessory objects directly and must be within
                    // that array's range.
                    fighter.attachments.accessory[accessory.sub_id].SetActive(true);
                }
                // The fallback from GetAnotherAsset does not check itemLife, so an asset with no
                // life left stays picked but its UI stays hidden.
                if (asset != null && asset.itemLife > 0)
                {
                    foreach (GameObject ass in fighter.ui_assets.assetAllObjects)
                    {
                        ass.SetActive(true);
                    }
                    fighter.ui_assets.asset_Text.text = asset.name;
                    fighter.attachments.SpecialImage_Assets.sprite = asset.itemSprite;
                    fighter.attachments.SpecialImage_AssetsBack.sprite = asset.itemSprite;
                }
            }
        }
        if (isDetectiveMode)
        {
            if (detectiveUi) detectiveUi.SetActive(true);
        }
        // Static copies are used by the FreeCoin video callback and by any code that reads
        // scoreBoard_static.
        fighter_static = fighter;
        scoreBoard_static = scoreBoard;
        levelIsComplete = false;
        Success.SetActive(false);
        // Per-level resets of the static ad flags; these statics would otherwise keep their values
        // from the previous level.
        adIsAvailable = false;
        OneTimeDead = false;
        ShowScore();
        // GameQuest must run before the activeQuest selection below, because it is what sets
        // questKind from prefs.
        GameQuest(true);
        foreach (GameObject qo in activeQuest)
        {
            qo.SetActive(false);
        }
        // The four checks compare against different kinds, so at most one quest object ends up
        // shown.
        if (questKind == QuestKind.Chack) activeQuest[0].SetActive(true);
        if (questKind == QuestKind.Pekhe) activeQuest[1].SetActive(true);
        if (questKind == QuestKind.Zaye) activeQuest[2].SetActive(true);
        if (questKind == QuestKind.Arbade) activeQuest[3].SetActive(true);

    }
    #endregion
    /// <summary>
    /// The fallback loop does not break, so the last owned item of the Assets category becomes the
    /// asset. LoadData runs on every item again.
    /// </summary>
    public void GetAnotherAsset()
    {
        // The fallback ignores both selected and itemLife and keeps overwriting asset, which is
        // why it is gated on asset still being null.
        if (asset == null)
        {
            foreach (ScriptableItems item in items)
            {
                item.LoadData();
                if (item.category == ItemCategory.Assets && item.owned)
                {
                    asset = item;
                }
            }
        }
    }
    /// <summary>
    /// Shows stored HS_Coins, or in detective mode five coins per picked evidence (4 evidence gives
    /// "+ 20"), and mirrors the result on the final scoreboard when one is assigned.
    /// </summary>
    public void AddScore(int count)
    {
        int coin = ObscuredPrefs.GetInt("HS_Coins");
        if (isDetectiveMode)
        {
            coin = fighter.EvidencePickedCount() * 5;
        }
        scoreBoard.text = "+ " + coin;
        if (scoreBoardFinal)
        {
            scoreBoardFinal.text = scoreBoard.text;
        }
    }
    public void PayScore()
    {

    }
    /// <summary>
    /// Same value as AddScore, written only to the in-level scoreboard.
    /// </summary>
    public void ShowScore()
    {
        int coin = ObscuredPrefs.GetInt("HS_Coins");
        if (isDetectiveMode)
        {
            coin = fighter.EvidencePickedCount() * 5;
        }
        scoreBoard.text = "+ " + coin;
    }

    /// <summary>
    /// Adds coins to the persistent "money" total; 120 stored plus 20 coins stores 140.
    /// </summary>
    void SaveCoins(int coins)
    {
        ObscuredInt money = ObscuredPrefs.GetInt("money");
        money = money + coins;
        ObscuredPrefs.SetInt("money", money);
    }
    /// <summary>
    /// Spends one stored "movie" to revive the fighter and restart the car, whichever of the two is
    /// present; with fewer than one stored it returns and changes nothing.
    /// </summary>
    public void Use_MOVIE()
    {
        if (ObscuredPrefs.GetInt("movie") < 1) return;
        ObscuredInt movie = ObscuredPrefs.GetInt("movie");
        if (movie > 0)
        {
            if (fighter)
            {
                fighter.UseMovieToReborn();
            }
            if (carEngine)
            {
                carEngine.RestartGame();
            }
            // The count is decremented and saved only after the revive calls.
            movie--;
            ObscuredPrefs.SetInt("movie", movie);
        }
    }

    /// <summary>
    /// Main per-level quest update: on firstTime it resets stars and rolls random objectives, then
    /// on every call it refreshes the panel texts, polls the objective, side quest and main quest
    /// counters, and updates the remaining countdown.
    /// </summary>
    public void GameQuest(bool firstTime)
    {
        // The film part selects the prefs keys, so part 2 reads "questKind2" and "questCount2",
        // while the side quest always uses index 4.
        ObscuredInt currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart");
        // After completion nothing is reloaded or redrawn, including on a firstTime call.
        if (onetimeActiveSuccess) return;
        questKind = (QuestKind)ObscuredPrefs.GetInt("questKind" + currentFilmPart);
        sideQKind = (QuestKind)ObscuredPrefs.GetInt("questKind" + 4);
        questCount = ObscuredPrefs.GetInt("questCount" + currentFilmPart);
        sideQCount = ObscuredPrefs.GetInt("questCount" + 4);

        // Starts at the full target, so quest kinds whose branch below does not assign it show the
        // full count.
        ObscuredInt remain_questCount = questCount;
        // The level name is 1-based: film part 0 is shown as 1.
        ObscuredInt levelName = currentFilmPart + 1;
        if (firstTime)
        {
            for (int i = 0; i < questText.Count; i++)
            {

                // Stars are hidden on every panel except the one at index clapper.
                if (i != clapper)
                {
                    if (questText[i].mainQuest_Star)
                    {
                        questText[i].mainQuest_Star.SetActive(false);
                    }
                    if (questText[i].secondQuest_Star)
                    {
                        questText[i].secondQuest_Star.SetActive(false);
                    }
                    if (questText[i].thirdQuest_Star)
                    {
                        questText[i].thirdQuest_Star.SetActive(false);
                    }
                    if (questText[i].sideQuest_Star)
                    {
                        questText[i].sideQuest_Star.SetActive(false);
                    }
                }
                // The ingame panel hides all quest rows here; the objective checks below show a
                // row again when its objective is met.
                if (i == ingame)
                {
                    if (questText[i].mainQuest)
                    {
                        questText[i].mainQuest.gameObject.SetActive(false);
                    }
                    if (questText[i].secondQuest)
                    {
                        questText[i].secondQuest.gameObject.SetActive(false);
                    }
                    if (questText[i].thirdQuest)
                    {
                        questText[i].thirdQuest.gameObject.SetActive(false);
                    }
                    if (questText[i].sideQuest)
                    {
                        questText[i].sideQuest.gameObject.SetActive(false);
                    }
                }
            }
            // New instances on each first call also reset their done flags.
            randomQuest[0] = new RandomQuest();
            randomQuest[1] = new RandomQuest();
            randomQuest[0].Initialize(gameLevelKind);
            randomQuest[1].Initialize(gameLevelKind);
            // From film part 1 on, the second objective is re-rolled until its kind differs from
            // the first, which assumes Initialize can yield a different kind for this
            // gameLevelKind.
            if (currentFilmPart > 0)
            {
                while (randomQuest[1].kind == randomQuest[0].kind)
                {
                    randomQuest[1].Initialize(gameLevelKind);
                }
            }
            if (isStuntCarMode)
            {
                // In stunt-car levels the A/D pair is also rejected in either order, so at most
                // one of the two appears together; the re-roll still keeps the two kinds apart.
                if (currentFilmPart > 0 && (randomQuest[0].kind == RandomQuestKind.A && randomQuest[1].kind == RandomQuestKind.D || randomQuest[0].kind == RandomQuestKind.D && randomQuest[1].kind == RandomQuestKind.A))
                {
                    while (randomQuest[0].kind == RandomQuestKind.A && randomQuest[1].kind == RandomQuestKind.D || randomQuest[0].kind == RandomQuestKind.D && randomQuest[1].kind == RandomQuestKind.A || randomQuest[1].kind == randomQuest[0].kind)
                    {
                        randomQuest[1].Initialize(gameLevelKind);
                    }
                }
            }

        }
        if (visibleIngameMainQuest)
        {
            visibleIngameMainQuest.text = StoryManager.ChangeTitle(questKind, questCount);
        }
        // Runs for every panel on each call, so the texts follow any change in the quest kind or
        // count.
        for (int i = 0; i < questText.Count; i++)
        {
            if (questText[i].levelName)
            {
                // The text joins the 1-based film part, filmingLevel and the stored film name,
                // with fixed labels between them that faConvert prepares for display.
                questText[i].levelName.text = levelName + "، پلان ".faConvert() + filmingLevel + "، سکانس ".faConvert() + ObscuredPrefs.GetString("currentFilmName").faConvert();
            }
            if (questText[i].mainQuest)
            {
                questText[i].mainQuest.text = StoryManager.ChangeTitle(questKind, questCount);
            }

            if (questText[i].sideQuest)
            {
                questText[i].sideQuest.text = StoryManager.ChangeTitle(sideQKind, sideQCount);
            }
            if (questText[i].questHint)
            {
                questText[i].questHint.text = StoryManager.ChangeHint(questKind);
            }
            // These hint targets do not depend on i, so each pass through the loop writes the same
            // text again.
            if (gameoverHintText)
            {
                gameoverHintText.text = StoryManager.ChangeHint(questKind);
            }
            if (pauseHintText)
            {
                pauseHintText.text = StoryManager.ChangeHint(questKind);
            }

            if (questText[i].secondQuest)
            {
                questText[i].secondQuest.text = randomQuest[0].Name;
            }
            if (questText[i].thirdQuest)
            {
                questText[i].thirdQuest.text = randomQuest[1].Name;
            }
            // Non-Ingame panels show the second row from film part 1, the third from part 2 and
            // the side quest from part 3, so part 1 shows only the second row.
            if (questText[i].name != "Ingame")
            {
                if (questText[i].secondQuest)
                {
                    questText[i].secondQuest.gameObject.SetActive(currentFilmPart > 0);
                }
                if (questText[i].thirdQuest)
                {
                    questText[i].thirdQuest.gameObject.SetActive(currentFilmPart > 1);
                }
                if (questText[i].sideQuest)
                {
                    questText[i].sideQuest.gameObject.SetActive(currentFilmPart > 2);
                }
            }
        }

        #region RandomQuests LOGIC

        // Part 1 checks only the first objective; parts 2 and above check both.
        if (currentFilmPart > 0)
        {
            for (int i = 0; i < (currentFilmPart > 1 ? 2 : 1); i++)
            {
                switch (gameLevelKind)
                {
                    #region Fight
                    case GameLevelKind.Fight:
                        // In fight levels most kinds compare a fighter counter with the rolled
                        // count and then latch done, so once met a row stays shown.
                        switch (randomQuest[i].kind)
                        {
                            #region Heated
                            case RandomQuestKind.H:
                                if (fighter.ComeOnCount() >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region Unheated
                            case RandomQuestKind.G:
                                // Unlike the latched kinds, this one is re-evaluated on every
                                // call, so both its rows and its done flag can turn back off.
                                ObscuredBool unheated = fighter.DoNotGetHeated();
                                if (i == 0)
                                {
                                    questText[ingame].secondQuest.gameObject.SetActive(unheated);
                                    questText[ingame].secondQuest_Star.gameObject.SetActive(unheated);
                                    questText[pause].secondQuest_Star.gameObject.SetActive(unheated);
                                    questText[success].secondQuest_Star.gameObject.SetActive(unheated);

                                }
                                else
                                {
                                    questText[ingame].thirdQuest.gameObject.SetActive(unheated);
                                    questText[ingame].thirdQuest_Star.gameObject.SetActive(unheated);
                                    questText[pause].thirdQuest_Star.gameObject.SetActive(unheated);
                                    questText[success].thirdQuest_Star.gameObject.SetActive(unheated);

                                }
                                randomQuest[i].done = unheated;
                                break;
                            #endregion
                            #region Sited
                            case RandomQuestKind.F:
                                // Logs the sit count on every check of this objective.
                                Debug.Log("fighter.sitCount  " + fighter.sitCount);
                                if (fighter.sitCount >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region Hit
                            case RandomQuestKind.C:
                                if (fighter.FleeBackCount() >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region Alive
                            case RandomQuestKind.A:

                                // Re-evaluated on every call: done holds only while life stays
                                // above 9, so life 10 counts as done and life 9 does not.
                                var isDone = (fighter.fighter.life > 9);
                                if (i == 0)
                                {
                                    questText[ingame].secondQuest.gameObject.SetActive(isDone);
                                    questText[ingame].secondQuest_Star.gameObject.SetActive(isDone);
                                    questText[pause].secondQuest_Star.gameObject.SetActive(isDone);
                                    questText[success].secondQuest_Star.gameObject.SetActive(isDone);

                                }
                                else
                                {
                                    questText[ingame].thirdQuest.gameObject.SetActive(isDone);
                                    questText[ingame].thirdQuest_Star.gameObject.SetActive(isDone);
                                    questText[pause].thirdQuest_Star.gameObject.SetActive(isDone);
                                    questText[success].thirdQuest_Star.gameObject.SetActive(isDone);

                                }
                                randomQuest[i].done = isDone;
                                break;
                            #endregion
                            #region Jump
                            case RandomQuestKind.D:

                                if (fighter.JumpCount() >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region Technique
                            case RandomQuestKind.B:
                                // The technique objective compares GetSpecialNefleh with the
                                // rolled count and then latches like the counters above.
                                ObscuredBool result = fighter.GetSpecialNefleh() >= randomQuest[i].count;
                                if (result && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }

                                break;
                            #endregion
                            #region Asset
                            case RandomQuestKind.E:
                                // The done test comes first, so UseAsset is no longer called once
                                // this objective is done.
                                if (!randomQuest[i].done && fighter.UseAsset())
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;

                                #endregion
                        }
                        break;
                    #endregion
                    #region Polici
                    case GameLevelKind.Polici:
                        // Police levels check only kinds A and B here; any other rolled kind never
                        // becomes done in this switch.
                        switch (randomQuest[i].kind)
                        {
                            #region Alive
                            case RandomQuestKind.A:

                                var isDone = (fighter.fighter.life > 9);
                                if (i == 0)
                                {
                                    questText[ingame].secondQuest.gameObject.SetActive(isDone);
                                    questText[ingame].secondQuest_Star.gameObject.SetActive(isDone);
                                    questText[pause].secondQuest_Star.gameObject.SetActive(isDone);
                                    questText[success].secondQuest_Star.gameObject.SetActive(isDone);

                                }
                                else
                                {
                                    questText[ingame].thirdQuest.gameObject.SetActive(isDone);
                                    questText[ingame].thirdQuest_Star.gameObject.SetActive(isDone);
                                    questText[pause].thirdQuest_Star.gameObject.SetActive(isDone);
                                    questText[success].thirdQuest_Star.gameObject.SetActive(isDone);

                                }
                                randomQuest[i].done = isDone;
                                break;
                            #endregion
                            #region Unstealth
                            case RandomQuestKind.B:
                                // Any stealth value above zero meets this objective, and it then
                                // latches.
                                ObscuredBool result = fighter.stealth > 0;
                                if (result && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }

                                break;
                                #endregion
                        }
                        break;
                    #endregion
                    #region Stunt
                    case GameLevelKind.Stunt:
                        // Stunt levels compare car counters (score, hand brakes, brakes, screws)
                        // with the rolled count and latch done.
                        switch (randomQuest[i].kind)
                        {
                            #region Score
                            case RandomQuestKind.A:
                                if (carEngine.score >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region HandBrake
                            case RandomQuestKind.B:
                                if (carEngine.handBrakeCount >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region Brake
                            case RandomQuestKind.C:
                                if (carEngine.brakeCount >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                            #endregion
                            #region Suspense
                            case RandomQuestKind.D:

                                if (carEngine.allScrews >= randomQuest[i].count && !randomQuest[i].done)
                                {
                                    if (i == 0)
                                    {
                                        questText[ingame].secondQuest.gameObject.SetActive(true);
                                        questText[ingame].secondQuest_Star.gameObject.SetActive(true);
                                        questText[pause].secondQuest_Star.gameObject.SetActive(true);
                                        questText[success].secondQuest_Star.gameObject.SetActive(true);

                                    }
                                    else
                                    {
                                        questText[ingame].thirdQuest.gameObject.SetActive(true);
                                        questText[ingame].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[pause].thirdQuest_Star.gameObject.SetActive(true);
                                        questText[success].thirdQuest_Star.gameObject.SetActive(true);

                                    }
                                    randomQuest[i].done = true;
                                }
                                break;
                                #endregion
                        }
                        break;
                        #endregion
                }
            }
        }
        #endregion
        #region Side Quest
        // The side quest is checked only from film part 3, and once met it latches for the rest of
        // the level.
        if (!onetimeSidequestSuccess)
        {
            if (currentFilmPart > 2)
            {
                switch (sideQKind)
                {
                    case QuestKind.Kill:
                        if (fighter.enemyCount >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.Chack:
                        if (fighter.ChackCount() >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.Pekhe:
                        if (fighter.PekheCount() >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.Zaye:
                        if (fighter.ZayeCount() >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.Arbade:
                        if (fighter.ArbadeCount() >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.Technique:
                        if (fighter.TechniqueCount() >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.KickAvoid:
                        if (fighter.quest.kick.count >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                    case QuestKind.PistolAvoid:
                        if (fighter.quest.pistol.count >= sideQCount)
                        {
                            onetimeSidequestSuccess = true;
                        }
                        break;
                }
                // Only the ingame panel's row is shown here; the pause and success panels get just
                // the star.
                if (onetimeSidequestSuccess)
                {
                    questText[ingame].sideQuest.gameObject.SetActive(true);
                    questText[ingame].sideQuest_Star.gameObject.SetActive(true);
                    questText[pause].sideQuest_Star.gameObject.SetActive(true);
                    questText[success].sideQuest_Star.gameObject.SetActive(true);

                }
            }
        }
        #endregion

        if (onetimeActiveSuccess) return;

        // Each main quest kind sets the remaining count to target minus progress and, once the
        // target is met, calls SetOneTimeSuccess directly or after a delay; repeated calls may
        // schedule it several times, and the latch there ignores the extra runs.
        switch (questKind)
        {
            #region Kill
            case QuestKind.Kill:
                // When progress passes the target, the remaining value goes negative and matches
                // none of the three countdown branches at the end, so the previous countdown text
                // stays.
                remain_questCount = questCount - fighter.enemyCount;
                if (fighter.enemyCount >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Chack
            case QuestKind.Chack:
                remain_questCount = questCount - fighter.ChackCount();
                if (fighter.ChackCount() >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Pekhe
            case QuestKind.Pekhe:
                remain_questCount = questCount - fighter.PekheCount();
                if (fighter.PekheCount() >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Zaye
            case QuestKind.Zaye:
                remain_questCount = questCount - fighter.ZayeCount();
                if (fighter.ZayeCount() >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Arbade
            case QuestKind.Arbade:
                remain_questCount = questCount - fighter.ArbadeCount();
                if (fighter.ArbadeCount() >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Techinique
            case QuestKind.Technique:
                remain_questCount = questCount - fighter.TechniqueCount();
                if (fighter.TechniqueCount() >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Kick
            case QuestKind.KickAvoid:
                remain_questCount = questCount - fighter.quest.kick.count;
                if (fighter.quest.kick.count >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Pistol
            case QuestKind.PistolAvoid:
                remain_questCount = questCount - fighter.quest.pistol.count;
                if (fighter.quest.pistol.count >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region EndLine
            // Success needs only one end-line crossing, whatever the stored count.
            case QuestKind.St_EndLine:
                remain_questCount = questCount - carEngine.crossedEndLine;
                if (carEngine.crossedEndLine > 0)
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            #region Nitro
            // The nitro quest waits 2 seconds before success, instead of 1.
            case QuestKind.St_Nitro:
                remain_questCount = questCount - (carEngine.GetNitros());
                if (carEngine.GetNitros() >= questCount)
                {
                    Invoke("SetOneTimeSuccess", 2f);
                }
                break;
            #endregion
            #region NoDamage
            // No remaining value is computed here, so the countdown shows the full target until
            // success.
            case QuestKind.St_NoDamage:
                if (carEngine.crossedEndLine > 0)
                {
                    SetOneTimeSuccess();
                }
                break;
            #endregion
            #region StopAtEnd
            case QuestKind.St_StopAtEnd:
                if (carEngine.stopAtEnd)
                {
                    SetOneTimeSuccess();
                }
                break;
            #endregion
            #region Top Speed
            case QuestKind.St_TopSpeed:
                // NeedForSpeed turns the stored count into the target speed, and the remaining
                // value is the speed still missing.
                remain_questCount = (StoryManager.NeedForSpeed(questCount) - carEngine.topSpeed);
                if (carEngine.topSpeed >= StoryManager.NeedForSpeed(questCount))
                {
                    Invoke("SetOneTimeSuccess", .5f);
                }
                break;
            #endregion
            #region Found Evidence
            case QuestKind.Po_Evidence:
                remain_questCount = questCount - fighter.EvidencePickedCount();
                // The cap of 3 is applied after the remaining value was computed, so with a target
                // of 5 and 3 picked the countdown shows 2 while the test below already passes; the
                // capped value is stored in questCount until the next reload.
                if (questCount > 3)
                {
                    questCount = 3;
                }
                Debug.Log("GameManager Po_Evidence" + fighter.EvidencePickedCount());
                if (fighter.EvidencePickedCount() >= questCount)
                {
                    SetOneTimeSuccess();
                }
                break;
            #endregion
            #region Take Keys and Get out
            case QuestKind.Po_Key:
                remain_questCount = questCount - fighter.GetGameKeys();
                Debug.Log("GameManager Po_Key" + fighter.GetGameKeys());
                // Any collected key completes this quest, whatever the stored count.
                if (fighter.GetGameKeys() > 0)
                {
                    SetOneTimeSuccess();
                }
                break;
            #endregion
            #region Go to hidden house
            case QuestKind.Po_HiddenHouse:
                if (fighter.HiddenHouseEntered())
                {
                    Invoke("SetOneTimeSuccess", 1f);
                }
                break;
            #endregion
            // Face recognition has no check in this switch, so it is never completed from here.
            case QuestKind.FaceRecognize:
                break;
        }
        // Three separate labels cover zero, one, and more than one remaining; in the last case the
        // number is appended after the label.
        if (remain_questCount == 0)
        {
            quest_remainCountDown.text = "تمومه".faConvert();
        }
        if (remain_questCount == 1)
        {
            quest_remainCountDown.text = "یکی مونده".faConvert();
        }
        if (remain_questCount > 1)
        {
            quest_remainCountDown.text = " تا مونده".faConvert() + remain_questCount;
        }
    }
    /// <summary>
    /// Runs the completion path once: it restores normal time scale, lets the car finish, pays and
    /// stores stars through NextLevel, plays the wrapped sound after 0.5 seconds and lights the
    /// main star on the success panel.
    /// </summary>
    public void SetOneTimeSuccess()
    {
        if (onetimeActiveSuccess) return;
        onetimeActiveSuccess = true;
        Time.timeScale = 1f;
        if (carEngine)
        {
            carEngine.Success();
        }
        NextLevel();
        Invoke("Wrapped", .5f);

        questText[success].mainQuest_Star.gameObject.SetActive(true);

    }
    /// <summary>
    /// Called only through Invoke by its name string, so renaming it breaks that call without a
    /// compile error.
    /// </summary>
    void Wrapped()
    {
        Sound.Play(SoundsKinds.wrapped);
    }
    /// <summary>
    /// Restores time scale, stores "Home" under targetLevel, then loads the "Loading" scene.
    /// </summary>
    public void DoneLevel()
    {
        Debug.Log("GameManager DoneLevel");
        Time.timeScale = 1f;
        ObscuredPrefs.SetString("targetLevel", "Home");
        Application.LoadLevel("Loading");
    }
    /// <summary>
    /// Pays the level's coins into "money", writes the result messages, computes and stores the
    /// stars for the current film part, then advances currentFilmPart and shows the success panel.
    /// </summary>
    private void NextLevel()
    {
        if (isDetectiveMode)
        {
            // Detective levels pay five coins per picked evidence, not the stored HS_Coins.
            int coin = fighter.EvidencePickedCount() * 5;
            SaveCoins(coin);
            scoreBoardFinal.text = "+ " + coin;
        }
        else
        {
            SaveCoins(ObscuredPrefs.GetInt("HS_Coins"));
        }
        if (!isStuntCarMode) fighter.HideFighters();
        // The shown level number is SelectedLevel plus one.
        ObscuredInt levelName = ObscuredPrefs.GetInt("SelectedLevel") + 1;
        ObscuredInt stars = 0;
        ObscuredInt currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart");
        string fpStarName = "filmPartStars" + currentFilmPart;

        // The message is built from four stored attribute values.
        string myMessage = Attributes.My_Attitude_Message(ObscuredPrefs.GetInt("courae"),
                                                ObscuredPrefs.GetInt("sensofhumor"),
                                                ObscuredPrefs.GetInt("intelligence"),
                                                ObscuredPrefs.GetInt("artistic"));
        // Stunt levels have their own message Texts; other levels write into the fighter's UI.
        if (isStuntCarMode)
        {
            criticalMessage.text = myMessage;
            gameLevelMessage.text = string.Empty + levelName;
            questDoneMessage.text = StoryManager.ChangeMagNews(questKind, questCount);
        }
        else
        {
            fighter.ui_assets.criticalMessage.text = myMessage;
            fighter.ui_assets.gameLevelMessage.text = string.Empty + levelName;
            fighter.ui_assets.questDoneMessage.text = StoryManager.ChangeMagNews(questKind, questCount);
        }


        // One star for the main quest plus one for each done objective and the side quest; part 2
        // with only the first objective done gives 2, and parts outside 0 to 3 leave stars at 0.
        switch (currentFilmPart)
        {
            case 0:
                stars = 1;
                break;
            case 1:
                stars = 1 + (randomQuest[0].done ? 1 : 0);
                break;
            case 2:
                stars = 1 + (randomQuest[0].done ? 1 : 0) + (randomQuest[1].done ? 1 : 0);
                break;
            case 3:

                stars = 1 + (randomQuest[0].done ? 1 : 0) + (randomQuest[1].done ? 1 : 0) + (onetimeSidequestSuccess ? 1 : 0);
                break;
        }
        // fpStarName was built from the old part before this increment, so the stars are saved
        // under the part that was just played.
        ObscuredPrefs.SetInt("currentFilmPart", currentFilmPart + 1);
        Debug.Log("[Gamemanager:NextLevel]: current Film" + ObscuredPrefs.GetInt("currentFilmPart"));
        Success.SetActive(true);
        ObscuredPrefs.SetInt(fpStarName, stars);
        Specials.SetActive(false);
        Sound.Play(SoundsKinds.WinMusic);
        // Cancels the fighter's pending Invoke calls once the level is over.
        if (!isStuntCarMode) fighter.CancelInvoke();
        levelIsComplete = true;

    }

    /// <summary>
    /// Gives one video revive per level: in the editor it does nothing, after a revive it only
    /// plays a block sound, and in stunt levels with fuel it spends one fuel and restarts before
    /// the video starts.
    /// </summary>
    public void FreeCoin()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (OneTimeDead)
        {
            Sound.Play(SoundsKinds.Block);
            return;
        }
        if (isStuntCarMode && ObscuredPrefs.GetInt("fuel") > 0)
        {
            ObscuredPrefs.SetInt("fuel", ObscuredPrefs.GetInt("fuel") - 1);
            carEngine.RestartGame();
        }
        // The callback adds the reported award to tapsellAward, and a revive happens only when
        // that total grew.
        DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE,
            (connected, isAvailable, award) =>
            {
                tapselConnected = connected;
                tapsellAvailable = isAvailable;
                int prevAwards = tapsellAward;
                tapsellAward = tapsellAward + award;
                if (tapsellAward > prevAwards)
                {
                    if (isStuntCarMode)
                    {
                        carEngine.RestartGame();
                    }
                    else
                    {
                        // Uses the static fighter copy taken in Start, then refreshes the score
                        // and blocks further revives.
                        fighter_static.RetryGame();
                        ShowScore();
                        OneTimeDead = true;
                    }

                }
            }

        );
    }
    /// <summary>
    /// Returns the local flag as it stands when the method ends, so it is true only if the callback
    /// ran before the return; on platforms other than Android it is always false.
    /// </summary>
    public bool GetAdAvailable()
    {
        bool TapselAvailable = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE,
                (connected, isAvailable) =>
                {
                    TapselAvailable = isAvailable;

                }
            );
        }

        return TapselAvailable;
    }
    /// <summary>
    /// Perk states (1 = on) and their cooldown lengths, read by CDCounter by 1-based perk id.
    /// </summary>
    public class PerkData
    {
        public int[] Perks = new int[4];
        public float[] CurrentPerkMaxCDs = new float[4];
    }

    /// <summary>
    /// The player's holdings that CDCounter's meters follow.
    /// </summary>
    public class PlayerData
    {
        public IslandData MainIsland;
        public int CurrentOwnedNodeCount, CurrentOwnedMonumentCount;
    }

    /// <summary>
    /// Holds the count of living enemies on the island.
    /// </summary>
    public class IslandData
    {
        public int CurrentLivingEnemies;
    }

    /// <summary>
    /// Static instances are created once and shared by every GameManager; Start does not reset
    /// them.
    /// </summary>
    public static PerkData PlayerPerks = new PerkData();
    public static PlayerData Player = new PlayerData();

    /// <summary>
    /// Adds step to value with no clamping, so 2.5 advanced by 0.5 gives 3.
    /// </summary>
    public static float Advance(float value, float step)
    {
        return value + step;
    }
}
