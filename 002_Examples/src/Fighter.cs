/*
 * Runs one player character through three play states: exploring a side-scrolling level, close
 * combat against one enemy at a time, and gun fights at set pieces. Update sends each frame to
 * Explore, Combat or GunFight according to gameManager.gameState. Pointer callbacks and the mouse
 * position become swipes and touch poses, which feed the fighter's move buffer and an enemy loop
 * that ChangeState keeps rescheduling with Invoke. Static fields and the `me` reference let static
 * entry points such as EnterState, EnterEnemyState, ExitSpecials, Shoot and ZoomBack reach the
 * active instance, so Start must have run before any of them is called. Life, coins, upgrades and
 * film progress are read from and written to ObscuredPrefs.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Fighter : MonoBehaviour
{
  /// <summary>
  /// Set in Start to the instance's quest so that the static QuestStart can update kick and pistol
  /// quest progress without an instance reference.
  /// </summary>
  public static QuestTester quest_static;

  /// <summary>
  /// Alias of the instance's enemy Life, assigned in Start, so the static EnterEnemyState can
  /// switch the current enemy's body and head colliders.
  /// </summary>
  public static Life enemyStatic = new Life();
  /// <summary>
  /// Two-slot queue of pending attack moves: 1 is an up hit, 2 a down hit and 0 an empty slot.
  /// NextMove fills it, EnterState clears the slot at currentPattern and advances, and a non-zero
  /// sum drives the animator's haveToAct.
  /// </summary>
  public static int[] moveBufferPattern = new int[2];

  [SerializeField]
  private EnemyKind enemyKind;
  public EnemyParts[] enemyParts;
  private EnemyParts currentEnemyParts;

  /// <summary>
  /// When set, the next Combat frame clears it and schedules ChangeState for 2 seconds later.
  /// </summary>
  public static ObscuredBool haveToChangeEnemyState = false;
  /// <summary>
  /// Set on every EnterEnemyState call. While it is true, Beat still removes enemy life but skips
  /// the enemy's damage reaction and the follow-up direction change.
  /// </summary>
  private static ObscuredBool disableDamageAnimation = false;
  /// <summary>
  /// Raised when the fighter re-enters Guard. ComboCounter then keeps ResetComboTimer scheduled, so
  /// comboTimer drops to zero 0.7 s later unless a hand state clears this flag first.
  /// </summary>
  private static ObscuredBool haveToResetComboTimer = false;
  /// <summary>
  /// Allows one swipe action at a time. Each swipe handled in Combat clears it, and only
  /// EnterState(Guard) sets it again.
  /// </summary>
  private static ObscuredBool canSwipeBack = true;
  /// <summary>
  /// Limits Damage to one hit per enemy attack. EnterEnemyState clears it when the enemy returns to
  /// Guard.
  /// </summary>
  private static ObscuredBool oneTimeDamageMe = false;
  /// <summary>
  /// Restart clears it and SlideDone sets it again. Update respawns a dead enemy only while it is
  /// true, except in detective mode, where it restarts regardless.
  /// </summary>
  private static ObscuredBool canSpawnEnemy = true;
  /// <summary>
  /// True while the fighter faces left. It mirrors camera pan, enemy spawn side, swipe meaning,
  /// touch halves and life bar placement.
  /// </summary>
  public static ObscuredBool isReversDirection = false;
  /// <summary>
  /// Index in moveBufferPattern of the move the fighter is carrying out now. EnterState advances it
  /// and wraps it at the buffer length.
  /// </summary>
  private static ObscuredInt currentPattern = 0;
  /// <summary>
  /// Counts hand attack states entered since the last reset. Above 3, each landed Beat charges
  /// Pekhe; above 6, ComboCounter treats the fighter as doing a combo.
  /// </summary>
  private static int comboTimer = 0;
  public static ObscuredBool enemyWalking = false;
  public static ObscuredBool clickedOnEvidence = false;
  public static ObscuredBool clickedOnKey = false;
  /// <summary>
  /// Round-robin index into attachments.bullete. Shoot advances it before firing, so the first shot
  /// uses slot 1.
  /// </summary>
  private static ObscuredInt currentBullet = 0;
  /// <summary>
  /// Together with mustDieTime, delays the death caused by Special_Pistol by 0.3 s. Update checks
  /// both every frame.
  /// </summary>
  private static ObscuredBool fighterMustDie = false;
  private static ObscuredFloat mustDieTime = 0f;
  /// <summary>
  /// ElevatorMode and ElevatorDownMode mark a ride up or down in progress. ElevatorGoUp and
  /// ElevatorGoDown start the actual movement, and elevatorClicked holds one click until the next
  /// TestElevator call consumes it.
  /// </summary>
  private static ObscuredBool ElevatorMode = false;
  private static ObscuredBool ElevatorDownMode = false;
  private static ObscuredBool ElevatorGoUp = false;
  private static ObscuredBool ElevatorGoDown = false;
  /// <summary>
  /// Raised by EndElevator when a ride ends.
  /// </summary>
  private static ObscuredBool HaveToResetAfterUpElevator = false;
  private static ObscuredBool elevatorClicked = false;
  public CharacterMode characterMode;
  /// <summary>
  /// Static alias of attachments so static Shoot and Special_Pistol can reach effects and the
  /// bullet pool.
  /// </summary>
  private static Attachments attachmentStatic;
  public GameManager gameManager;
  public static ObscuredBool isSpecial = false;
  private static ObscuredBool oneTimeExitSpecial = false;
  /// <summary>
  /// The active Fighter, set in Start. Static methods that touch instance state dereference it, so
  /// they must not run before Start.
  /// </summary>
  private static Fighter me;
  public ExploreDirection exploreDirection;
  /// <summary>
  /// Edge detector for blocking: the defend trigger fires once when a block begins and idle fires
  /// once when it ends.
  /// </summary>
  private ObscuredBool oneTimeDefending = false;
  private ObscuredBool mouseDown = false;
  public ObscuredBool mousePressed = false;
  public Image[] movePattern_Image;
  public GameObject[] current_Pattern_Icon;
  public GameObject[] next_Pattern;
  public Sprite[] direction_Images;
  private MousePose mousePose;
  public static BeatingPart fighterState;
  public static BeatingPart enemyPunchDirection;
  private Direction enemyDirectionState;
  private FighterState enemyState;
  /// <summary>
  /// This and the next field are the current and target values of the enemy's "direction" animator
  /// float. Combat lerps the current value toward the target; ChangeState and EnemyReaction set the
  /// target to 0 or 1.
  /// </summary>
  private ObscuredFloat enemyDirection;
  private ObscuredFloat enemyDirectionTarget;
  private Vector2 ScreenScale;
  public static GameObject EnemyRightHand;
  public static GameObject EnemyLeftHand;
  public static GameObject EnemyRightFoot;
  public static GameObject EnemyLeftFoot;
  private Direction enemyBeatedDirection;
  /// <summary>
  /// Usage tallies for the specials, kept as floats and floored by the matching Count accessors.
  /// </summary>
  protected ObscuredFloat s_chack_count;
  protected ObscuredFloat s_pekhe_count;
  protected ObscuredFloat s_zaye_count;
  protected ObscuredFloat s_arbade_count;
  protected ObscuredFloat t_Technique_count;
  public GroundTest groundTest;
  public CoinPooler coins;
  public GameObject ButtonPayFilm;
  private Vector2 firstPressPos;
  private Vector2 currentSwipe;
  public GameObject testIcon1;
  public GameObject testIcon2;
  private ObscuredFloat screenMid;
  private ObscuredFloat verticalCenter;
  private ObscuredFloat verticalMousePosition;
  public GameObject bulletCollider;
  /// <summary>
  /// Stair selector within reach, kept after leaving so its icons can be hidden once the fighter is
  /// farther than the step distance.
  /// </summary>
  private StairSelector currentStairSelector;
  public GameObject[] startGameExtras;
  public GameObject[] evidences;
  public GameObject keyItem;
  public BoxCollider currentDoor;
  /// <summary>
  /// Set while the fighter stands at a locked door without a key; cleared on leaving any wall
  /// trigger.
  /// </summary>
  public ObscuredBool isNearDoor = false;
  private GameObject currentEvidence;
  private ObscuredBool pickEvidence;
  private ObscuredBool pickKey;
  public SwipeDirection Swipe;
  public bool swiping;
  public Vector3 lastPosition;
  private float swipeTimer;
  public Text textDebugger;
  private ObscuredInt currentFilm;
  private SwipeDirection mySwipe;
  public GameObject dieEnemyPolice;
  private int randomDetectiveBack;
  public Collider[] fighterColliders;
  /// <summary>
  /// When true, Start skips key and evidence placement and the end-line lookup, and Combat leaves
  /// the technique and asset fills and buttons alone.
  /// </summary>
  public ObscuredBool isOpenWorld = false;
  private int repeat;
  /// <summary>
  /// Elevators found near the fighter by TestElevator: currentElevator by its base (ride up),
  /// currentElevatorDown by its up point (ride down).
  /// </summary>
  private static Elevator currentElevator;
  private static Elevator currentElevatorDown;
  /// <summary>
  /// Position EndElevator teleports the fighter to: the elevator's up point after a ride up, its
  /// base after a ride down.
  /// </summary>
  private static Vector3 elevatorEndPose;
  /// <summary>
  /// Overwritten for every fight spot in the Explore loop. GoExplore places the fallen police body
  /// there.
  /// </summary>
  private Vector3 policiFightPose;
  private GameObject currentFightSpot;
  private SetPieceTtrigger currentSetPieceTrigger;
  /// <summary>
  /// World-space aim point computed by GunFight from the mouse each frame. Shoot turns the next
  /// bullet toward it.
  /// </summary>
  private static Vector3 ShootPoint;
  public Rigidbody generade;
  public Collider generadeCol;
  public bool testEnemy;
  public EnemyKind testEnemyKind;
  private SpecialKinds specialKind;
  /// <summary>
  /// True while a special runs, the enemy is dead or the enemy is out of reach. It gates both
  /// Special_Button and ActiveSpecial.
  /// </summary>
  private ObscuredBool canNotActiveSpecials;
  #region SuperClass
  public Film films = new Film();
  public QuestTester quest = new QuestTester();
  public ExploreSetting exploreSetting = new ExploreSetting();
  public Life enemy = new Life();
  public Life fighter = new Life();
  public Attachments attachments = new Attachments();
  public UI_Assets ui_assets = new UI_Assets();
  public Settings settings = new Settings();
  public UiSets uiSets = new UiSets();
  private Specials specials = new Specials();
  #endregion


  #region Private Components
  private ObscuredBool gameOver = false;
  private ObscuredBool enemyReaches = false;
  public ObscuredBool CanShoot = false;
  private ObscuredBool paused = false;
  private ObscuredBool afterFade = false;
  private ObscuredBool onetimeStartGame = false;
  private ObscuredInt damage_Right_State = Animator.StringToHash("Base.BeatRight");
  private ObscuredInt damage_Left_State = Animator.StringToHash("Base.BeatLeft");
  /// <summary>
  /// Offset from currentPattern to the next free slot in moveBufferPattern. It keeps its value
  /// between NextMove calls.
  /// </summary>
  private ObscuredInt nextBuffer = 0;
  /// <summary>
  /// Counts enemies killed while a special was running. Each such kill also pays 3 extra coins.
  /// </summary>
  protected ObscuredInt specialNefleh = 0;
  /// <summary>
  /// Steps counted by ResumeCounter. Play resumes once it passes 300.
  /// </summary>
  private ObscuredInt resume_timer = 0;
  public ObscuredInt enemyCount = 0;
  /// <summary>
  /// Run counts enemy rounds in turn. In detective mode the background slides when turn reaches
  /// turnEnd, which is then redrawn from 3 to 5.
  /// </summary>
  private ObscuredInt turn = 0;
  private ObscuredInt turnEnd = 4;
  public ObscuredBool inSwiping = false;
  /// <summary>
  /// Makes ChangeEnemyPunchDirection run once per combo; ComboCounter clears it when the combo
  /// ends.
  /// </summary>
  private ObscuredBool OneTimeCombo = false;
  private ObscuredBool fighterDoingCombo = false;
  private ObscuredInt oldCounter = 0;
  /// <summary>
  /// Consecutive ChangeState rounds during which the player held a back swipe. The second such
  /// round becomes a joke that costs the fighter 2 life.
  /// </summary>
  private ObscuredInt jokeTimer = 0;
  public ObscuredBool oneTimeRun = false;
  private ObscuredBool rightWallColled = false;
  private ObscuredBool leftWallColled = false;
  private ObscuredBool oneTimePick = false;
  /// <summary>
  /// The technique charges over Technique_periud seconds of combat and the asset over asset_periud
  /// seconds. Combat caps each timer at its period, so the fill never passes 1.
  /// </summary>
  private ObscuredFloat Technique_Timer = 0f;
  public ObscuredFloat Technique_periud = 50f;
  private ObscuredFloat asset_Timer = 0f;
  private ObscuredFloat asset_periud = 10f;
  /// <summary>
  /// Counts takedowns from behind made while exploring.
  /// </summary>
  public ObscuredInt stealth = 0;
  /// <summary>
  /// Life from GetHeroLife. The reborn paths restore fighter.life to this value.
  /// </summary>
  protected ObscuredInt myLife = 10;
  public ObscuredInt sitCount = 0;
  private ObscuredInt fleeBackCount = 0;
  private ObscuredInt jumpCount = 0;
  private ObscuredBool useAsset = false;
  private ObscuredBool doNotGetHeated = true;
  private ObscuredInt comeOnCount = 0;
  /// <summary>
  /// Horizontal camera offset from the fighter. CamPoser lerps it, and Awake uses the initial 3.4
  /// directly.
  /// </summary>
  private ObscuredFloat pan = 3.4f;
  private ObscuredFloat sneakFloat = 0f;
  /// <summary>
  /// Set to 1 when the fighter reaches exploreSetting.EndGame outside detective and open-world
  /// modes.
  /// </summary>
  public ObscuredInt crossEndLine = 0;
  private ObscuredBool enterHiddenHouse = false;
  private ObscuredInt gameKey = 0;
  private ObscuredInt gameEvidence = 0;

  private ObscuredBool throughGenerade = false;
  /// <summary>
  /// Grenades available. Start grants one when the saved filmingLevel is above 10, and each throw
  /// in GunFight spends one.
  /// </summary>
  private ObscuredInt ownedGenerade = 0;
  /// <summary>
  /// Number of further ChangeState rounds the enemy stays in zayeBoodan after a Zaye special. It is
  /// set to 6 and counts down one per 2-second round.
  /// </summary>
  private ObscuredInt zayeTimer = 0;
  /// <summary>
  /// doSpecial and sKind hold a request from Special_Button. ActiveSpecial carries it out on the
  /// next Combat frame that allows specials.
  /// </summary>
  private ObscuredBool doSpecial = false;
  private ObscuredInt sKind = 0;
  private ObscuredBool oldCanNotActiveSpecials = false;
  /// <summary>
  /// DoEnemyDamage raises both flags. enemyisDead pins the enemy to y = 0 in Update; enemyIsDead
  /// blocks specials. Restart clears enemyisDead, but it clears enemyIsDead only when it goes on to
  /// spawn a new enemy.
  /// </summary>
  public ObscuredBool enemyisDead = false;
  private ObscuredBool enemyIsDead = false;
  #endregion

  /// <summary>
  /// Called with startDamage true when a kick or pistol attack begins, which stores the fighter's
  /// life. Called again with false when it ends, it counts a success if life has not dropped.
  /// Example: stored 8, life still 8 at the end, so count rises by one.
  /// </summary>
  public static void QuestStart(bool startDamage, FighterState damagingKind)
  {
    if (startDamage)
    {
      switch (damagingKind)
      {
        case FighterState.ToBeatDown:
          break;
        case FighterState.ToBeatUp:
          break;
        case FighterState.ToKickUp:
          quest_static.kick.inProgress = true;
          quest_static.kick.storedFighterLife = me.fighter.life;
          break;
        case FighterState.ToShootPistol:
          quest_static.pistol.inProgress = true;
          quest_static.pistol.storedFighterLife = me.fighter.life;
          break;
        case FighterState.Guard:
          Debug.LogError("Error!");
          break;
        case FighterState.ToJoking:
          Debug.LogError("Error!");
          break;
      }
    }
    else
    {
      switch (damagingKind)
      {
        case FighterState.ToBeatDown:
          break;
        case FighterState.ToBeatUp:
          break;
        case FighterState.ToKickUp:
          quest_static.kick.inProgress = false;
          if (me.fighter.life >= quest_static.kick.storedFighterLife) { quest_static.kick.count++; }
          break;
        case FighterState.ToShootPistol:
          quest_static.pistol.inProgress = false;
          if (me.fighter.life >= quest_static.pistol.storedFighterLife) { quest_static.pistol.count++; }
          break;
        case FighterState.Guard:
          Debug.LogError("Error!");
          break;
        case FighterState.ToJoking:
          Debug.LogError("Error!");
          break;
      }
    }
  }
  /// <summary>
  /// The enemy's pistol shot. The fighter's death is not immediate: Update applies it once 0.3 s
  /// have passed since mustDieTime.
  /// </summary>
  public static void Special_Pistol() {
    attachmentStatic.enemygunEffect.Play();
    SoundGun.Play(GunSoundsKinds.Fire);
    fighterMustDie = true;
    mustDieTime = Time.time;
  }

  /// <summary>
  /// Turns a held press into one SwipeDirection per frame. The first pressed frame only records
  /// lastPosition; Swipe resets to none every frame and is set again while the drag stays past the
  /// threshold.
  /// </summary>
  private void Swipes()
  {

    if (mousePressed)
    {
      Swipe = SwipeDirection.none;

      if (!swiping)
      {
        swiping = true;
        lastPosition = Input.mousePosition;
        return;
      }

      // lastPosition is not refreshed while the press is held, so the delta is always measured
      // from where the press began.
      Vector3 deltaSwipe = Input.mousePosition - lastPosition;

      // The dominant axis decides the swipe, and it must pass 200 pixels. Example: start at
      // (100,300), now at (350,380), so |dx| 250 is greater than |dy| 80 and above 200, giving
      // Forward.
      if (Mathf.Abs(deltaSwipe.x) > Mathf.Abs(deltaSwipe.y))
      {
        //Right
        if (deltaSwipe.x > 200) { Swipe = SwipeDirection.Forward; }
        //Left
        if (deltaSwipe.x < -200) { Swipe = SwipeDirection.Back; }
      }
      else
      {
        //Up
        if (deltaSwipe.y > 200) { Swipe = SwipeDirection.Up; }
        //Down
        if (deltaSwipe.y < -200) { Swipe = SwipeDirection.Down; }
      }

      swiping = true;
    }
    else
    {
      swiping = false;
      Swipe = SwipeDirection.none;
    }
  }

  /// <summary>
  /// The special tallies are stored as floats; these accessors floor them to whole counts.
  /// </summary>
  public ObscuredInt TechniqueCount()
  {
    return Mathf.FloorToInt(t_Technique_count);
  }

  public ObscuredInt ChackCount()
  {
    return Mathf.FloorToInt(s_chack_count);
  }

  public ObscuredInt PekheCount()
  {
    return Mathf.FloorToInt(s_pekhe_count);
  }
  public ObscuredInt ZayeCount()
  {
    return Mathf.FloorToInt(s_zaye_count);
  }

  public ObscuredInt ArbadeCount()
  {
    return Mathf.FloorToInt(s_arbade_count);
  }
  public ObscuredInt FleeBackCount()
  {
    return fleeBackCount;
  }
  public ObscuredInt JumpCount()
  {
    return jumpCount;
  }
  public ObscuredBool UseAsset()
  {
    return useAsset;
  }
  public ObscuredBool DoNotGetHeated()
  {
    return doNotGetHeated;
  }
  public ObscuredInt ComeOnCount()
  {
    return comeOnCount;
  }

  /// <summary>
  /// The intro button and clapper show before Start runs, and enemyCount starts at zero for the
  /// first Restart.
  /// </summary>
  private void Awake()
  {
    ui_assets.introButton.SetActive(true);
    ui_assets.introClapper.SetActive(true);
    enemyCount = 0;

    if (gameManager.isDetectiveMode)
    {
      // Places the camera at the same target CamPoser aims for, but without lerping, so detective
      // levels do not open with a camera sweep.
      Vector3 target = new Vector3(transform.position.x + pan, transform.position.y + 0.37f, attachments.camHolder.transform.position.z);
      attachments.camHolder.transform.position = target;
    }
  }

  public ObscuredInt GetSpecialNefleh()
  {
    return specialNefleh;

  }

  #region Unity realted functions

  /// <summary>
  /// Resets every static flag left over from a previous scene, loads saved state, caches scene
  /// objects in detective mode, and leaves the game paused until StartGame runs.
  /// </summary>
  private void Start()
  {
    if (gameManager.isDetectiveMode) { HideDieEnemyPolici(); }

    QualitySettings.shadowDistance = 10;

    if (gameManager.isDetectiveMode)
    {
      randomDetectiveBack = UnityEngine.Random.Range(0, uiSets.BackGrounds.Length);
    }

    // A fresh QuestTester for each level start, shared with the static QuestStart through
    // quest_static.
    quest = new QuestTester();
    quest_static = quest;

    mustDieTime = 0.0f;
    fighterMustDie = false;

    // Test tools stay active only when running in the editor.
    if (!Application.isEditor)
    {
      foreach (GameObject g in attachments.TestTools) { if (g) { g.SetActive(false); } }
    }

    specialNefleh = 0;
    // The saved enemy sequence for the film. Restart cycles through it by enemyCount.
    for (int i = 0; i < Pattern.count; i++)
    {
      films.enemyPattern[i] = (EnemyKind)ObscuredPrefs.GetInt("EnemyPattern_" + i);
    }

    GetHeroLife();

    // Enemy, obstacle, detector and fight layers. Enemies pass through each other and the fight
    // layer, and the detector layer ignores enemies, fighters and obstacles as listed below.
    ObscuredInt EnemyLayer = 10;
    ObscuredInt FightLayer = 14;
    ObscuredInt DetectorLayer = 13;
    ObscuredInt ObstacleLayer = 12;

    Physics.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
    Physics.IgnoreLayerCollision(EnemyLayer, FightLayer);
    Physics.IgnoreLayerCollision(FightLayer, FightLayer);

    // detector on obstacke
    Physics.IgnoreLayerCollision(ObstacleLayer, FightLayer);

    //dectetor in enemy
    Physics.IgnoreLayerCollision(DetectorLayer, EnemyLayer);
    Physics.IgnoreLayerCollision(DetectorLayer, FightLayer);

    // The static aliases must be set before any static method runs, because those methods
    // dereference them.
    attachmentStatic = attachments;
    me = this;

    onetimeStartGame = false;

    isReversDirection = false;

    haveToChangeEnemyState = false;

    isSpecial = false;

    disableDamageAnimation = false;

    haveToResetComboTimer = false;

    canSwipeBack = true;

    oneTimeDamageMe = false;

    oneTimeExitSpecial = false;

    canSpawnEnemy = true;

    oneTimeDefending = false;

    gameOver = false;

    enemyReaches = false;

    mouseDown = false;
    mousePressed = false;

    // Update does no gameplay until StartGame or DoResume clears this flag.
    paused = true;

    afterFade = false;

    onetimeStartGame = false;
    ElevatorMode = false;
    ElevatorDownMode = false;
    ElevatorGoUp = false;
    ElevatorGoDown = false;
    HaveToResetAfterUpElevator = false;
    elevatorClicked = false;

    enemyStatic = enemy;

    // Saved filming level. In detective mode, a value above 10 grants the first grenade.
    ObscuredInt filmingLevel = ObscuredPrefs.GetInt("filmingLevel");

    CanWalk();

    // Scene lookups by tag, done once. The arrays filled here are walked every Explore frame.
    if (gameManager.isDetectiveMode)
    {
      #region Cache game objects
      evidences = GameObject.FindGameObjectsWithTag("Evidence");
      keyItem = GameObject.FindGameObjectWithTag("Key");
      GameObject[] stairs = GameObject.FindGameObjectsWithTag("Stairs");
      exploreSetting.fightSpot = GameObject.FindGameObjectsWithTag("FightSpot");
      // The end marker falls back to the first Obstacle-tagged object when no End-tagged object
      // exists.
      if (!isOpenWorld) { if (GameObject.FindGameObjectWithTag("End")) { exploreSetting.EndGame = GameObject.FindGameObjectWithTag("End").transform; } else { exploreSetting.EndGame = GameObject.FindGameObjectWithTag("Obstacle").transform; } }
      exploreSetting.DetailsGraphic = GameObject.FindGameObjectsWithTag("Details");
      ChangeGraphicDetail();
      GameObject[] elevatorsGrnd = GameObject.FindGameObjectsWithTag("Elevator");
      exploreSetting.elevators = new Elevator[elevatorsGrnd.Length];
      for (int i = 0; i < elevatorsGrnd.Length; i++)
      {
        exploreSetting.elevators[i] = elevatorsGrnd[i].GetComponent<Elevator>();
      }

      if (!isOpenWorld)
      {
        GameObject[] keySpots = GameObject.FindGameObjectsWithTag("KeySpot");
        exploreSetting.keySpots = new Vector3[keySpots.Length];
        for (int i = 0; i < keySpots.Length; i++)
        {
          exploreSetting.keySpots[i] = keySpots[i].transform.position;
        }
        // The key goes to one random KeySpot. This needs at least one KeySpot and a Key-tagged
        // object in the scene.
        ObscuredInt keySpotPose = UnityEngine.Random.Range(0, keySpots.Length);
        keyItem.transform.position = keySpots[keySpotPose].transform.position;
      }

      if (filmingLevel > 10)
      {
        ownedGenerade = 1;
      }

      if (!isOpenWorld)
      {
        GameObject[] evidenceSpots = GameObject.FindGameObjectsWithTag("EvidenceSpot");
        GameObject[] evidenceSpots2 = GameObject.FindGameObjectsWithTag("EvidenceSpot2");
        GameObject[] evidenceSpots3 = GameObject.FindGameObjectsWithTag("EvidenceSpot3");
        exploreSetting.evidenceSpots1 = new Vector3[evidenceSpots.Length];
        for (int i = 0; i < evidenceSpots.Length; i++)
        {
          exploreSetting.evidenceSpots1[i] = evidenceSpots[i].transform.position;
        }
        exploreSetting.evidenceSpots2 = new Vector3[evidenceSpots2.Length];
        for (int i = 0; i < evidenceSpots2.Length; i++)
        {
          exploreSetting.evidenceSpots2[i] = evidenceSpots2[i].transform.position;
        }
        exploreSetting.evidenceSpots3 = new Vector3[evidenceSpots3.Length];
        for (int i = 0; i < evidenceSpots3.Length; i++)
        {
          exploreSetting.evidenceSpots3[i] = evidenceSpots3[i].transform.position;
        }

        // Each of the three evidence objects is moved to a random spot from its own tag group. The
        // first three Evidence-tagged objects found take the groups in order.
        exploreSetting.evidenceRandomPose = new ObscuredInt[3];
        exploreSetting.evidenceRandomPose[0] = UnityEngine.Random.Range(0, evidenceSpots.Length);
        exploreSetting.evidenceRandomPose[1] = UnityEngine.Random.Range(0, evidenceSpots2.Length);
        exploreSetting.evidenceRandomPose[2] = UnityEngine.Random.Range(0, evidenceSpots3.Length);

        evidences[0].transform.position = evidenceSpots[exploreSetting.evidenceRandomPose[0]].transform.position;
        evidences[1].transform.position = evidenceSpots2[exploreSetting.evidenceRandomPose[1]].transform.position;
        evidences[2].transform.position = evidenceSpots3[exploreSetting.evidenceRandomPose[2]].transform.position;
      }

      exploreSetting.stairSelector = new StairSelector[stairs.Length];
      for (int i = 0; i < stairs.Length; i++)
      {
        exploreSetting.stairSelector[i] = stairs[i].GetComponent<StairSelector>();
      }

      GameObject[] setPieceTriggers = GameObject.FindGameObjectsWithTag("SetPiece");
      attachments.setPieces = new SetPieceTtrigger[setPieceTriggers.Length];

      for (int i = 0; i < setPieceTriggers.Length; i++)
      {
        attachments.setPieces[i] = setPieceTriggers[i].GetComponent<SetPieceTtrigger>();
      }
      #endregion
    }

    // Draws the special deck and the fighter's life bar in their starting state.
    ResetAllSpecials();
    FighterLifeBarDamage();

    s_chack_count = 0.0f;
    s_pekhe_count = 0.0f;
    s_zaye_count = 0.0f;
    s_arbade_count = 0.0f;
    t_Technique_count = 0.0f;

    HideFighters();

    // Time.timeScale is set back to 1 by ResetTimescale at the end of Start. Holding the game
    // before StartGame is done by the paused flag.
    Time.timeScale = 0.0f;

    currentPattern = 0;

    foreach (GameObject g in ui_assets.medals) { g.SetActive(false); }

    ActiveSuperPowers();

    ResetTimescale();

    if (attachments.gun) { attachments.gun.SetActive(false); }

  }

  /// <summary>
  /// Fighter life comes from saved heroLife plus a bonus of one point per three stars over the
  /// levels reached. Example: heroLife 1.0 and 9 stars give 100 + 3 = 103, so myLife is 10.
  /// </summary>
  private void GetHeroLife()
  {
    ObscuredInt stars = 0;
    ObscuredInt lvNum = ObscuredPrefs.GetInt("level") + 1;
    for (int i = 0; i < lvNum; i++)
    {
      stars += ObscuredPrefs.GetInt("LevelStar" + i);
    }

    ObscuredFloat oldLife = ObscuredPrefs.GetFloat("heroLife");

    // heroLife is stored as a fraction, so multiplying by 100 gives points. stars / 3 is integer
    // division before flooring.
    ObscuredInt currentLife = Mathf.FloorToInt(oldLife * 100) + Mathf.FloorToInt(stars / 3);

    // The computed points are saved before dividing by 10. myLife keeps only whole tens, so 103
    // becomes 10 and 79 becomes 7.
    ObscuredPrefs.SetInt("fighter_life_upgrade", currentLife);

    myLife = Mathf.FloorToInt(currentLife / 10);

    fighter.life = myLife;

  }

  /// <summary>
  /// Detail graphics show unless the ShowDetails pref is exactly "false". In detective mode, of the
  /// first two backgrounds, only the one picked in Start stays active.
  /// </summary>
  private void ChangeGraphicDetail()
  {

    foreach (GameObject g in exploreSetting.DetailsGraphic)
    {
      g.SetActive(ObscuredPrefs.GetString("ShowDetails") != "false");
    }

    if (gameManager.isDetectiveMode)
    {
      for (int i = 0; i < 2; i++)
      {
        uiSets.BackGrounds[i].SetActive(i == randomDetectiveBack);
      }
    }

  }

  /// <summary>
  /// Runs once per scene: the onetimeStartGame guard ignores repeated calls from the intro button
  /// or the editor key.
  /// </summary>
  public void StartGame()
  {
    if (onetimeStartGame) { return; }

    onetimeStartGame = true;

    attachments.filmNoise.Play();
    attachments.introPanel.SetActive(false);

    paused = false;

    attachments.fader.SetTrigger("show");
    attachments.introClapper.SetTrigger("show");

    Sound.Play(SoundsKinds.Action);

    Sound.Play(SoundsKinds.Clapper);

    // Delayed steps: clapper sound at 0.1 s, intro music at 0.5 s, and extras hidden at 1 s. After
    // that, afterFade enables the editor reload key.
    Invoke("SetFadeOff", 1f);
    Invoke("PrepareStartScene", .5f);
    Invoke("ClapperSound", .1f);

    fighter.animator.gameObject.SetActive(true);

    // Outside combat, only the fighter is shown and the exploring camera and UI are set up; no
    // enemy is spawned.
    if (gameManager.gameState != GameState.Combat)
    {
      attachments.camAnimator.SetTrigger("Explore");
      ShowUi();
      return;
    }

    enemy.animator.gameObject.SetActive(true);

    enemy.animator.SetBool("reached", false);

    Restart();
  }

  public void TurnAllCollisions_On()
  {
    foreach (Collider c in fighterColliders) { c.enabled = true; }
  }
  public void TurnAllCollisions_Off()
  {
    foreach (Collider c in fighterColliders) { c.enabled = false; }
  }

  /// <summary>
  /// Order matters: pending deaths and editor keys are handled first, the paused return then stops
  /// all gameplay, and only after that do success, enemy reach, respawn and game-over handling run
  /// before the state dispatch.
  /// </summary>
  void Update()
  {
    if (Application.isEditor)
    {
      if (Input.GetKeyDown(KeyCode.L))
      {
        fighter.life = 10;
        FighterLifeBarDamage();
      }
    }

    // Delayed death from Special_Pistol, applied 0.3 s after the shot.
    if (fighterMustDie && Time.time > mustDieTime + 0.3f)
    {
      fighter.life = 0;
      IsFighterDied();
      fighterMustDie = false;
    }

    // Keeps a dead enemy on the ground plane while its die animation plays.
    if (enemyisDead)
    {
      Vector3 position = enemy.animator.transform.position;
      position.y = 0;
      enemy.animator.transform.position = position;
    }

    if (afterFade)
    {
      if (Input.GetKeyDown(KeyCode.P)) { Application.LoadLevel(Application.loadedLevel); }
    }

    // On detective success with an enemy walking, the retreat and taunt animations fire once.
    // oneTimeRun blocks repeats.
    if (gameManager.isDetectiveMode && gameManager.GetOneTimeSuccess() && !oneTimeRun && enemyWalking)
    {
      enemy.animator.SetTrigger("gardoKhak");
      fighter.animator.SetTrigger("ComeOnOneTime");
      oneTimeRun = true;

      return;
    }

    if (gameManager.isLootiMode && Input.GetKeyDown(KeyCode.G))
    {
      fighter.animator.SetTrigger("wrestling");
      enemy.animator.SetTrigger("wrestling");
    }

    if (Application.isEditor) { TestKeys(); }

    // Everything below is skipped while paused, including the quest check.
    if (paused) { return; }
    gameManager.GameQuest(false);

    // After success or level completion the fighter stays in its success pose and takes no further
    // combat input.
    if (gameManager.GetOneTimeSuccess() || gameManager.levelIsComplete)
    {
      fighter.animator.SetBool("succsess", true);
      fighter.animator.SetBool("haveToAct", false);

      ResetFighterTriggers();
      return;
    }

    // The enemy counts as arrived within 2.07 units (0.67 + 1.4) in front of the fighter. Example,
    // facing right at x = 0: an enemy at x = 2.0 has reached, and one at x = 2.5 keeps walking.
    if (isReversDirection)
    {
      enemyReaches = (enemy.animator.transform.position.x >= transform.position.x - 0.67f - 1.4f);
    }
    else
    {
      enemyReaches = (enemy.animator.transform.position.x <= transform.position.x + 0.67f + 1.4f);
    }


    mousePose = MousePose.Not_Clicked;

    // screenMid times the reference-to-screen scale gives the touch dividing line in canvas units.
    // verticalMousePosition converts the mouse height into the same units so the two can be
    // compared.
    screenMid = Screen.height / attachments.screenTouchMid;
    ScreenScale = new Vector2(attachments.canvasScaler.referenceResolution.x / Screen.width, attachments.canvasScaler.referenceResolution.y / Screen.height);

    verticalCenter = screenMid * ScreenScale.y;

    attachments.horizontalLine.anchoredPosition = new Vector2(0, verticalCenter);

    verticalMousePosition = Input.mousePosition.y * attachments.canvasScaler.referenceResolution.y / Screen.height;

    // A dead enemy is replaced while spawning is allowed. Restart clears canSpawnEnemy, so this
    // fires once per death until SlideDone.
    if (enemy.life < 1 && canSpawnEnemy) { Restart(); }

    if (enemy.life < 1 && !canSpawnEnemy)
    {
      if (gameManager.isDetectiveMode) { Restart(); }
      return;
    }

    // After the fighter's death the enemy walks off and turns toward y = 90. All other gameplay
    // stops.
    if (gameOver)
    {
      enemy.animator.transform.Translate(Vector3.forward * Time.deltaTime * enemy.WalkSpeed * 2);

      Vector3 target = new Vector3(0f, 90f, 0f);
      enemy.animator.transform.eulerAngles = Vector3.Lerp(enemy.animator.transform.eulerAngles, target, 10f * Time.deltaTime);
      return;
    }

    if (characterMode == CharacterMode.Detective)
    {
      bulletCollider.SetActive(gameManager.gameState == GameState.GunFight);
    }

    // Only Explore, Combat and GunFight states run per-frame logic here.
    switch (gameManager.gameState)
    {
      case GameState.Explore:
        Explore();
        break;
      case GameState.Combat:
        Combat();
        break;
      case GameState.GunFight:
        GunFight();
        break;
    }

    // mouseDown holds for one frame, so tap-only actions in Combat run once per press.
    if (mouseDown) { mouseDown = false; }
  }

  #endregion

  /// <summary>
  /// The pan offset eases toward the target at rate 3 and the camera eases toward fighter + pan.
  /// Example: a target of 3.4 while facing left becomes -3.4, so the camera leads to the left.
  /// </summary>
  private void CamPoser(float targetPan)
  {
    if (isReversDirection) { targetPan = -targetPan; }

    pan = Mathf.Lerp(pan, targetPan, Time.deltaTime * 3f);

    Vector3 target = new Vector3(transform.position.x + pan, transform.position.y + 0.37f, attachments.camHolder.transform.position.z);
    attachments.camHolder.transform.position = Vector3.Lerp(attachments.camHolder.transform.position, target, Time.deltaTime * settings.cameraSmooth);
  }

  /// <summary>
  /// Ends a ride by clearing all elevator flags and snapping the fighter and its ground probe to
  /// the stored end pose. The probe sits one unit higher.
  /// </summary>
  public static void EndElevator()
  {
    ElevatorMode = false;
    ElevatorDownMode = false;
    ElevatorGoUp = false;
    ElevatorGoDown = false;
    HaveToResetAfterUpElevator = true;

    me.transform.position = elevatorEndPose;
    me.groundTest.transform.position = elevatorEndPose + Vector3.up;
  }
  public static void UpElevator() { ElevatorGoUp = true; }
  public static void DownElevator() { ElevatorGoDown = true; }

  /// <summary>
  /// A click counts only for an elevator the fighter is standing at, either by its base or by its
  /// up point.
  /// </summary>
  public static void ClickedOnElevator(Elevator current)
  {
    if ((current == currentElevator || current == currentElevatorDown)) { elevatorClicked = true; }
  }

  /// <summary>
  /// Each call hides the previous elevator prompts, finds any elevator within 1 unit of the
  /// fighter, shows its prompt, and starts a ride if a click is pending. The click is cleared at
  /// the end whether or not it was used.
  /// </summary>
  private void TestElevator()
  {
    if (currentElevator) { currentElevator.HideAll(); }
    if (currentElevatorDown) { currentElevatorDown.HideAll(); }
    currentElevator = null;
    currentElevatorDown = null;

    foreach (Elevator e in exploreSetting.elevators)
    {
      // A base within 1 unit offers a ride up; the elevator's up point within 1 unit offers a ride
      // down.
      if (Vector3.Distance(transform.position, e.transform.position) < 1) { currentElevator = e; }
      if (Vector3.Distance(transform.position, e.up.transform.position) < 1) { currentElevatorDown = e; }
    }

    if (currentElevator) { currentElevator.ShowUp(); }
    if (currentElevatorDown) { currentElevatorDown.ShowDown(); }

    // A ride up snaps the fighter to the base and sets the top as the end pose. The stair sound
    // follows 0.7 s later.
    if (!ElevatorMode && elevatorClicked && currentElevator != null)
    {
      ElevatorMode = true;
      transform.position = currentElevator.transform.position;
      elevatorEndPose = currentElevator.up.position;
      Invoke("StairSound", 0.7f);
    }

    if (!ElevatorDownMode && elevatorClicked && currentElevatorDown != null)
    {
      ElevatorDownMode = true;
      transform.position = currentElevatorDown.up.position;
      elevatorEndPose = currentElevatorDown.transform.position;
      Sound.Play(SoundsKinds.SlideDown);
    }

    fighter.animator.SetBool("elevator_Up", ElevatorMode);
    fighter.animator.SetBool("elevator_Down", ElevatorDownMode);

    // Consumed every call, so a click made away from an elevator is dropped.
    elevatorClicked = false;
  }

  private void StairSound()
  {
    Sound.Play(SoundsKinds.Stairs);
  }
  private void JumpDown()
  {
    fighter.animator.SetBool("falling", true);
  }
  private void AfterJumpDown()
  {
    fighter.animator.SetBool("falling", false);
  }

  /// <summary>
  /// During a ride the fighter stands still facing right, and the ground probe follows it. Vertical
  /// motion starts only once UpElevator or DownElevator sets its flag.
  /// </summary>
  private void ElevatorMove()
  {
    settings.currentSpeed = 0;
    settings.targetSpeed = 0;
    fighter.animator.SetFloat("speed", 0);
    groundTest.transform.position = transform.position;

    transform.eulerAngles = new Vector3(0, 90, 0);
    isReversDirection = false;

    if (ElevatorGoUp)
    {
      transform.Translate(Vector3.up * Time.deltaTime * exploreSetting.elevatorUpSpeed);
    }

    if (ElevatorGoDown)
    {
      transform.Translate(Vector3.down * Time.deltaTime * exploreSetting.elevatorDownSpeed);
    }
  }

  /// <summary>
  /// Per-frame exploring: camera, optional walk to the car, elevators, ground snapping, pickups,
  /// movement by screen half, set pieces, stairs, fight spots and the end line, in that order.
  /// </summary>
  private void Explore()
  {
    CamPoser(exploreSetting.exploringCamPose);

    // While heading to the car, input is ignored and the fighter walks toward carPose.x, at half
    // speed when sneaking, and stops at a wall on that side.
    if (exploreSetting.goToCar)
    {
      if (exploreSetting.carPose.x > transform.position.x)
      {
        transform.eulerAngles = new Vector3(0, 90, 0);

        if (exploreSetting.sneaking && !rightWallColled)
        {
          transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed / 2);
        }
        else if (!rightWallColled)
        {
          transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed);
        }

        settings.targetSpeed = (float)settings.exploreRunSpeed;
        isReversDirection = false;
      }
      else
      {
        transform.eulerAngles = new Vector3(0, -90, 0);

        if (exploreSetting.sneaking && !leftWallColled)
        {
          transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed / 2);
        }
        else if (!leftWallColled)
        {
          transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed);
        }

        settings.targetSpeed = (float)settings.exploreRunSpeed;
        isReversDirection = true;
      }
      settings.currentSpeed = Mathf.Lerp(settings.currentSpeed, settings.targetSpeed, Time.deltaTime * settings.exploreSmooth);
      fighter.animator.SetFloat("speed", settings.currentSpeed);
      return;
    }

    // Explore input is locked after a takedown until CanWalk runs 1 s later.
    if (!exploreSetting.canWalk) { return; }

    // Elevator handling comes before movement; a ride replaces the rest of the frame.
    TestElevator();

    if (ElevatorMode || ElevatorDownMode)
    {
      ElevatorMove();
      return;
    }

    if (groundTest)
    {
      groundTest.KeepMeOnTheGround();
    }

    // Evidence and the key can be picked within 3 units. The last evidence in range becomes
    // currentEvidence.
    ObscuredBool isNearEvidence = false;
    ObscuredBool isNearKey = false;
    ObscuredInt EvidencePickDist = 3;

    foreach (GameObject e in evidences)
    {
      if (e != null && Vector3.Distance(e.transform.position, transform.position) < EvidencePickDist)
      {
        isNearEvidence = true;
        currentEvidence = e;
      }
    }

    if (keyItem != null && Vector3.Distance(keyItem.transform.position, transform.position) < EvidencePickDist)
    {
      isNearKey = true;
    }

    // Picking needs both proximity and a click. Leaving range drops a pending click so it cannot
    // fire later.
    pickEvidence = isNearEvidence && clickedOnEvidence; if (!isNearEvidence) { clickedOnEvidence = false; }
    pickKey = isNearKey && clickedOnKey; if (!isNearKey) { clickedOnKey = false; }

    // A press on the right half walks right and on the left half walks left. No press, or a press
    // used to pick evidence, stops the fighter.
    if (mousePressed && !pickEvidence)
    {
      if (Input.mousePosition.x > Screen.width / 2) { exploreDirection = ExploreDirection.Right; }
      else { exploreDirection = ExploreDirection.Left; }
    }
    else
    {
      exploreDirection = ExploreDirection.Center;
    }

    //Settings Anim
    sneakFloat = Mathf.Lerp(sneakFloat, 0, Time.deltaTime * 15f);

    // sneakFloat eases toward 0 each frame, and toward 1.5 while sneaking. The sneaking flag used
    // here was set by the previous frame's fight-spot loop.
    if (exploreSetting.sneaking){ sneakFloat = Mathf.Lerp(sneakFloat, 1.5f, Time.deltaTime * 15f); }

    fighter.animator.SetFloat("sneak", sneakFloat);

    // Speed eases toward targetSpeed. The Center case then zeroes both values, so releasing the
    // press stops the fighter at once.
    settings.currentSpeed = Mathf.Lerp(settings.currentSpeed, settings.targetSpeed, Time.deltaTime * settings.exploreSmooth);
    fighter.animator.SetFloat("speed", settings.currentSpeed);

    // Walking faces the fighter along the world x-axis, halves speed while sneaking, and stops at
    // a wall on the facing side. It also updates isReversDirection.
    switch (exploreDirection)
    {
      case ExploreDirection.Center:
        settings.currentSpeed = 0;
        settings.targetSpeed = 0;
        break;
      case ExploreDirection.Right:
        transform.eulerAngles = new Vector3(0, 90, 0);

        if (exploreSetting.sneaking && !rightWallColled) { transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed / 2); } else if (!rightWallColled) { transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed); }

        settings.targetSpeed = (float)settings.exploreRunSpeed;
        isReversDirection = false;
        break;
      case ExploreDirection.Left:
        transform.eulerAngles = new Vector3(0, -90, 0);

        if (exploreSetting.sneaking && !leftWallColled) { transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed / 2); } else if (!leftWallColled) { transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed); }

        settings.targetSpeed = (float)settings.exploreRunSpeed;
        isReversDirection = true;
        break;
    }

    // Within 0.5 units of an unfinished set piece a gun fight starts. Within 7 units its NPCs are
    // updated every frame.
    for (int i = 0; i < attachments.setPieces.Length; i++)
    {
      if (Vector3.Distance(transform.position, attachments.setPieces[i].transform.position) < 0.5f && !attachments.setPieces[i].isDone)
      {
        currentSetPieceTrigger = attachments.setPieces[i];
        GoGunFight();
        attachments.setPieces[i].SetGunFight();
      }

      if (Vector3.Distance(transform.position, attachments.setPieces[i].transform.position) < 7f && !attachments.setPieces[i].isDone)
      {
        attachments.setPieces[i].UpdateNpcs(transform.position);
      }
    }

    // Stairs more than 3 units below the fighter switch to their up variant, and those more than 3
    // above switch to down.
    ObscuredInt distToStep = 3;
    foreach (StairSelector s in exploreSetting.stairSelector)
    {
      if (s.transform.position.y < transform.position.y - distToStep) { s.ChangeUp(); }
      if (s.transform.position.y > transform.position.y + distToStep) { s.ChangeDown(); }

      if (Vector3.Distance(transform.position, s.transform.position) < distToStep)
      {
        currentStairSelector = s;
        currentStairSelector.ShowIcons(true);
      }

      // Once past a stair's near edge (1.2 units, side chosen by its rotation), the press height
      // picks the route: the upper half of the screen goes up and the lower half goes down.
      if (currentStairSelector != null)
      {
        if (currentStairSelector.transform.eulerAngles.y == 0)
        {
          if (transform.position.x > currentStairSelector.transform.position.x - 1.2f)
          {
            if (Input.mousePosition.y > Screen.height / 2) { currentStairSelector.ChangeUp(); } else { currentStairSelector.ChangeDown(); }
          }
        }
      }

      if (currentStairSelector != null)
      {
        if (currentStairSelector.transform.eulerAngles.y != 0)
        {
          if (transform.position.x < currentStairSelector.transform.position.x + 1.2f)
          {
            if (Input.mousePosition.y > Screen.height / 2) { currentStairSelector.ChangeUp(); } else { currentStairSelector.ChangeDown(); }
          }
        }
      }
    }
    // Stair icons hide once the fighter is over 3 units from the selected stair.
    if (currentStairSelector != null && Vector3.Distance(transform.position, currentStairSelector.transform.position) > distToStep)
    {
      currentStairSelector.ShowIcons(false);
    }

    // Reset here and raised again by the fight-spot loop below, so it affects the next frame's
    // movement.
    exploreSetting.sneaking = false;

    foreach (GameObject fSpot in exploreSetting.fightSpot)
    {
      ObscuredBool playerOnLeft = (transform.position.x < fSpot.transform.position.x);
      ObscuredBool bodyOnLeft = (Mathf.Abs(fSpot.transform.eulerAngles.y) < 10f);
      // A spot whose body faces away from the fighter can be sneaked up on. One facing the fighter
      // starts a fight instead.
      ObscuredBool enemyHasTheRightDirection = (playerOnLeft && bodyOnLeft || !playerOnLeft && !bodyOnLeft);

      policiFightPose = fSpot.transform.position;

      if ((enemyHasTheRightDirection == false) && Vector3.Distance(transform.position, fSpot.transform.position) < 5 && exploreSetting.canWalk) { exploreSetting.sneaking = true; }
      // Reaching within 1 unit from behind knocks the enemy out, locks walking for 1 s and counts
      // one stealth takedown.
      if ((enemyHasTheRightDirection == false) && Vector3.Distance(transform.position, fSpot.transform.position) < 1)
      {
        stealth++;

        fSpot.SendMessage("DeispatchAnimator", SendMessageOptions.DontRequireReceiver);

        exploreSetting.canWalk = false;
        fighter.animator.SetTrigger("punchFromBehind");
        Invoke("CanWalk", 1f);
        exploreSetting.punchFromBehindEffect.transform.position = fSpot.transform.position + Vector3.up * 3;
        exploreSetting.punchFromBehindEffect.Play();
        // Moving the spot far away takes it out of every later distance check instead of
        // destroying it.
        fSpot.transform.position = new Vector3(-1000, 1000, 1000);
        sneakFloat = 0;
        fighter.animator.SetFloat("sneak", sneakFloat);
      }

      // A spot facing the fighter within 5 units starts close combat; its item is destroyed first.
      if (enemyHasTheRightDirection && Vector3.Distance(transform.position, fSpot.transform.position) < 5)
      {
        currentFightSpot = fSpot;
        currentFightSpot.transform.position = new Vector3(-1000, 1000, 1000);

        fSpot.SendMessage("DestroyBelongedItem", SendMessageOptions.DontRequireReceiver);

        GoCombat();
      }
    }

    // The end line applies only in linear, non-detective levels.
    if (!isOpenWorld && !gameManager.isDetectiveMode && Vector3.Distance(transform.position, exploreSetting.EndGame.position) < 0.5f)
    {
      crossEndLine = 1;

      fighter.animator.SetFloat("speed", 0);
    }

    // oneTimePick allows one pickup at a time; PickEvidenceDone or PickKeyDone clears it 0.5 s
    // later.
    if (pickEvidence && !oneTimePick)
    {
      oneTimePick = true;
      if (currentEvidence) { currentEvidence.SendMessage("Show", SendMessageOptions.DontRequireReceiver); }
      Invoke("PickEvidenceDone", 0.5f);
    }

    if (pickKey && !oneTimePick)
    {
      oneTimePick = true;
      keyItem.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
      Invoke("PickKeyDone", 0.5f);
    }
  }

  /// <summary>
  /// Invoked by name after a takedown to unlock exploring.
  /// </summary>
  private void CanWalk()
  {
    exploreSetting.canWalk = true;
  }

  public ObscuredBool HiddenHouseEntered()
  {
    return enterHiddenHouse;
  }

  /// <summary>
  /// Disables the door's collider and sprite, places the lock animation on the door's side and
  /// marks the hidden house as entered.
  /// </summary>
  private void OpenDoor(Collider other)
  {
    isNearDoor = false;
    if (currentDoor != null)
    {
      currentDoor.enabled = false;
      currentDoor.GetComponent<SpriteRenderer>().enabled = false;
      currentDoor.SendMessage("OverFade", SendMessageOptions.DontRequireReceiver);
    }

    if (other.transform.position.x > transform.position.x)
    {
      exploreSetting.lockAnim.transform.position = transform.position + Vector3.right * exploreSetting.lockAnimPose;
    }
    else
    {
      exploreSetting.lockAnim.transform.position = transform.position + Vector3.left * exploreSetting.lockAnimPose;
    }
    exploreSetting.lockAnim.SetTrigger("show");
    enterHiddenHouse = true;
    Sound.Play(SoundsKinds.Click);
  }
  /// <summary>
  /// Wall triggers block movement on the side where the wall is. A wall named Door opens if a key
  /// is held, and otherwise shows the lock and blocks.
  /// </summary>
  private void OnTriggerEnter(Collider other)
  {
    if (other.transform.tag == "Wall")
    {
      if (other.transform.name == "Door")
      {
        currentDoor = other.GetComponent<BoxCollider>();
        exploreSetting.lockAnim.transform.parent = null;
        // With a key, the door opens and both wall flags clear, so the fighter walks straight
        // through.
        if (gameKey > 0)
        {
          exploreSetting.lockRenderer.sprite = exploreSetting.keySprite;
          OpenDoor(other);
          rightWallColled = false;
          leftWallColled = false;
          return;
        }
        else
        {
          exploreSetting.lockRenderer.sprite = exploreSetting.lockSprite;
          exploreSetting.lockAnim.SetTrigger("show");
          Sound.Play(SoundsKinds.Block);
          isNearDoor = true;
        }
      }
      else
      {
        isNearDoor = false;
      }

      // The wall's x-position relative to the fighter decides which direction is blocked.
      if (other.transform.position.x > transform.position.x)
      {
        rightWallColled = true;
        exploreSetting.lockAnim.transform.position = transform.position + Vector3.right * exploreSetting.lockAnimPose;
      }
      else
      {
        leftWallColled = true;
        exploreSetting.lockAnim.transform.position = transform.position + Vector3.left * exploreSetting.lockAnimPose;
      }
    }
    else
    {
      // Entering any non-wall trigger frees both directions.
      rightWallColled = false;
      leftWallColled = false;
    }
  }

  /// <summary>
  /// Re-asserts the blocked side every physics step while inside a wall.
  /// </summary>
  void OnTriggerStay(Collider other)
  {
    if (other.transform.tag == "Wall")
    {
      if (other.transform.position.x > transform.position.x)
      {
        rightWallColled = true;
      }
      else
      {
        leftWallColled = true;
      }
    }
  }

  /// <summary>
  /// Leaving a wall frees both directions and clears the door prompt.
  /// </summary>
  private void OnTriggerExit(Collider other)
  {
    if (other.transform.tag == "Wall")
    {
      rightWallColled = false;
      leftWallColled = false;
      isNearDoor = false;
    }
  }

  /// <summary>
  /// Completes a key pickup 0.5 s after the click: the key is destroyed, the count rises and the
  /// next key slot in the UI lights up.
  /// </summary>
  private void PickKeyDone()
  {
    CancelInvoke("PickKeyDone");
    clickedOnKey = false;
    pickKey = false;
    Sound.Play(SoundsKinds.Evidence);
    if (keyItem) { Destroy(keyItem); }
    oneTimePick = false;
    gameKey++;
    ShowKeys();
  }
  public ObscuredInt GetGameKeys()
  {
    return gameKey;
  }
  private void PickEvidenceDone()
  {
    clickedOnEvidence = false;
    CancelInvoke("PickEvidenceDone");
    pickEvidence = false;
    Sound.Play(SoundsKinds.Evidence);
    if (currentEvidence) { Destroy(currentEvidence); }
    oneTimePick = false;
    gameEvidence++;
    ShowEvidence();
  }

  /// <summary>
  /// Lights the slot for the key just picked, which is slot 0 for the first key.
  /// </summary>
  private void ShowKeys()
  {
    uiSets.keysUi[gameKey - 1].SetBool("show", true);
  }

  private void ShowEvidence()
  {
    uiSets.starsUi[gameEvidence - 1].SetBool("show", true);
  }

  /// <summary>
  /// Returns from combat or a gun fight to exploring. The fallen police body is shown at
  /// policiFightPose, turned to face the fighter, for 2 s.
  /// </summary>
  private void GoExplore()
  {
    attachments.gun.SetActive(false);
    gameManager.gameState = GameState.Explore;
    attachments.camAnimator.SetTrigger("Explore");
    ShowUi();
    fighter.animator.SetTrigger("StateEnd");
    enemy.animator.SetTrigger("idle");
    exploreSetting.generadeUI.SetActive(false);
    dieEnemyPolice.transform.position = policiFightPose;
    dieEnemyPolice.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z);
    dieEnemyPolice.SetActive(true);

    Invoke("HideDieEnemyPolici", 2f);
  }

  private void HideDieEnemyPolici()
  {
    dieEnemyPolice.SetActive(false);
  }

  /// <summary>
  /// The grenade button shows only while grenades remain. The camera trigger depends on the facing
  /// side, and the press is cleared so no shot fires on entry.
  /// </summary>
  private void GoGunFight()
  {
    exploreSetting.generadeUI.SetActive(ownedGenerade > 0);

    attachments.gun.SetActive(true);
    gameManager.gameState = GameState.GunFight;
    fighter.animator.SetTrigger("GunFight");
    fighter.animator.SetFloat("speed", 0f);
    if (!isReversDirection)
    {
      attachments.camAnimator.SetTrigger("GunFightRight");
    }
    else
    {
      attachments.camAnimator.SetTrigger("GunFightLeft");
    }
    ReversUiSetup();
    ShowUi();
    FighterLifeBarDamage();
    mousePressed = false;

    SoundGun.Play(GunSoundsKinds.Reload);
  }

  /// <summary>
  /// Enters close combat: the camera snaps to the offset for the facing side, the life bars reset,
  /// and Restart spawns the enemy.
  /// </summary>
  private void GoCombat()
  {
    attachments.gun.SetActive(false);
    gameManager.gameState = GameState.Combat;
    attachments.camAnimator.SetTrigger("reset");
    fighter.animator.SetFloat("speed", 0);
    fighter.animator.ResetTrigger("swipeBack");
    if (isReversDirection)
    {

      attachments.camHolder.transform.position = new Vector3(transform.position.x + settings.combatCamPoseReverse.x, transform.position.y + settings.combatCamPoseReverse.y, 0f);
    }
    else
    {
      attachments.camHolder.transform.position = new Vector3(transform.position.x + settings.combatCamResetPose.x, transform.position.y + settings.combatCamResetPose.y, 0f);
    }
    ShowUi();
    enemy.animator.gameObject.SetActive(true);
    enemy.animator.SetBool("reached", false);
    enemy.life_Bar.SetTrigger("damage");
    enemy.life_Bar.SetFloat("life", 10f);
    FighterLifeBarDamage();
    sneakFloat = 0;
    fighter.animator.SetFloat("sneak", sneakFloat);
    ReversUiSetup();
    Restart();
  }

  /// <summary>
  /// Swaps the life bar layouts when facing left, so each bar stays on the side of its character.
  /// The first... rects are the untouched layout templates.
  /// </summary>
  private void ReversUiSetup()
  {
    if (isReversDirection)
    {
      ui_assets.enemyLifeRect.anchorMax = ui_assets.firstFighterLifeRect.anchorMax;
      ui_assets.enemyLifeRect.anchorMin = ui_assets.firstFighterLifeRect.anchorMin;
      ui_assets.enemyLifeRect.rotation = ui_assets.firstFighterLifeRect.rotation;
      ui_assets.enemyLifeRect.localPosition = ui_assets.firstFighterLifeRect.localPosition;

      ui_assets.fighterLifeRect.anchorMax = ui_assets.firstEnemyLifeRect.anchorMax;
      ui_assets.fighterLifeRect.anchorMin = ui_assets.firstEnemyLifeRect.anchorMin;
      ui_assets.fighterLifeRect.rotation = ui_assets.firstEnemyLifeRect.rotation;
      ui_assets.fighterLifeRect.localPosition = ui_assets.firstEnemyLifeRect.localPosition;
    }
    else
    {
      ui_assets.enemyLifeRect.anchorMax = ui_assets.firstEnemyLifeRect.anchorMax;
      ui_assets.enemyLifeRect.anchorMin = ui_assets.firstEnemyLifeRect.anchorMin;
      ui_assets.enemyLifeRect.rotation = ui_assets.firstEnemyLifeRect.rotation;
      ui_assets.enemyLifeRect.localPosition = ui_assets.firstEnemyLifeRect.localPosition;

      ui_assets.fighterLifeRect.anchorMax = ui_assets.firstFighterLifeRect.anchorMax;
      ui_assets.fighterLifeRect.anchorMin = ui_assets.firstFighterLifeRect.anchorMin;
      ui_assets.fighterLifeRect.rotation = ui_assets.firstFighterLifeRect.rotation;
      ui_assets.fighterLifeRect.localPosition = ui_assets.firstFighterLifeRect.localPosition;
    }
  }

  /// <summary>
  /// Fires the next bullet from the pool: it is reset at the right hand, turned toward ShootPoint
  /// and pushed forward. Example with a pool of 3: successive shots use slots 1, 2, 0, 1.
  /// </summary>
  public static void Shoot()
  {
    attachmentStatic.gunEffect.Play();
    currentBullet++;
    if (currentBullet >= attachmentStatic.bullete.Length) { currentBullet = 0; }
    SoundGun.Play(GunSoundsKinds.Fire);
    for (int i = 0; i < attachmentStatic.bullete.Length; i++)
    {
      if (i == currentBullet)
      {
        attachmentStatic.bullete[i].transform.position = attachmentStatic.rightHandPose.position;
        attachmentStatic.bullete[i].velocity = Vector3.zero;
        attachmentStatic.bullete[i].angularVelocity = Vector3.zero;
        attachmentStatic.bullete[i].transform.LookAt(ShootPoint);
        attachmentStatic.bullete[i].AddRelativeForce(Vector3.forward * 500f);
      }
    }
  }

  /// <summary>
  /// The throw is counted in GunFight on the next frame, and the projectile launches 0.65 s later
  /// to match the animation.
  /// </summary>
  public void GeneradButton()
  {
    throughGenerade = true;
    Invoke("GeneradeThrow", 0.65f);
  }
  /// <summary>
  /// Applies ranged damage from pos to every live enemy of the current set piece.
  /// </summary>
  public void Explode(Vector3 pos)
  {
    if (currentSetPieceTrigger)
    {
      foreach (EnemyAi member in currentSetPieceTrigger.enemyMembers)
      {
        if (member) { member.RangedDamage(pos); }
      }
    }
  }

  /// <summary>
  /// Launches the grenade from the right hand on the z = 0 plane, forward and upward with force
  /// 700. Its collider is a trigger for the first second, and it is parked again after 4 s.
  /// </summary>
  private void GeneradeThrow()
  {
    // Cancelling first stops an earlier throw's reset from parking this grenade mid-flight.
    CancelInvoke("ResetGenerade");
    generadeCol.isTrigger = true;
    generade.transform.position = new Vector3(attachments.rightHandPose.position.x, attachments.rightHandPose.position.y, 0);
    generade.isKinematic = false;
    generade.velocity = Vector3.zero;
    generade.angularVelocity = Vector3.zero;
    generade.AddForce((transform.forward + Vector3.up / 1.5f) * 700);
    Invoke("ResetGenerade", 4f);
    Invoke("ActiveGenerade", 1f);
  }

  private void ActiveGenerade()
  {
    generadeCol.isTrigger = false;
  }

  /// <summary>
  /// Parks a thrown grenade out of view and freezes it. An already parked grenade is left alone.
  /// </summary>
  private void ResetGenerade()
  {
    if (!generade.isKinematic)
    {
      generade.transform.position = new Vector3(-100, 100, 0);
      generade.isKinematic = true;
    }
  }

  /// <summary>
  /// Per-frame gun fight: returns to exploring when the set piece is done, aims at the mouse,
  /// allows shooting only far enough ahead, and handles grenade throws.
  /// </summary>
  private void GunFight()
  {
    if (fighter.life < 0.01) { return; }

    if (currentSetPieceTrigger.isDone)
    {
      GoExplore();
      return;
    }

    CamPoser(exploreSetting.gunFightCamPose);

    // Mouse to world at the camera's distance from z = 0, so the aim point lies on the play plane.
    // Example: with the camera at z = -10, the screen point uses depth 10.
    ShootPoint = Input.mousePosition;
    ShootPoint.z = -gameManager.sceneCamera.transform.position.z;
    ShootPoint = gameManager.sceneCamera.ScreenToWorldPoint(ShootPoint);
    // aimHeight is measured from two units above the fighter's feet. Shooting needs the aim point
    // at least 5 units in front: when facing right, aimDistance must be below -5.
    ObscuredFloat aimHeight = transform.position.y + 2f - ShootPoint.y;
    ObscuredFloat aimDistance = transform.position.x - ShootPoint.x;
    if (isReversDirection)
    {
      // The muzzle particles' start rotation follows aim height. Facing left adds about -π (-3.14)
      // to flip them.
      attachments.fireGun.startRotation = -aimHeight / 10f - 3.14f;
      CanShoot = aimDistance > 5f;
    }
    else
    {
      attachments.fireGun.startRotation = aimHeight / 10f;
      CanShoot = aimDistance < -5f;
    }

    fighter.animator.SetFloat("dirOfShoot", aimHeight);

    // No shooting while animator layer 4 is heading into a state tagged damaging.
    if (fighter.animator.GetNextAnimatorStateInfo(4).IsTag("damaging"))
    {
      CanShoot = false;
      Debug.Log("damaging");
    }

    Debug.Log("Shoot = mousePressed=" + mousePressed + "   +  Can Shoot = " + CanShoot);

    fighter.animator.SetBool("Shoot", mousePressed && CanShoot);

    currentSetPieceTrigger.UpdateNpcs(transform.position);

    // Consumes the GeneradButton request: plays the throw and spends one grenade. The button hides
    // when none remain.
    if (throughGenerade)
    {
      fighter.animator.SetTrigger("generade");
      throughGenerade = false;
      ownedGenerade--;
      exploreSetting.generadeUI.SetActive(ownedGenerade > 0);
    }
  }

  /// <summary>
  /// Sets UI and background framing for the current state. Combat uses a larger, lowered background
  /// and both life bars; gun fights show only the fighter's bar.
  /// </summary>
  private void ShowUi()
  {

    switch (gameManager.gameState)
    {
      case GameState.Explore:

        foreach (GameObject g in uiSets.BackGrounds)
        {
          g.transform.localScale = new Vector3(9f, 9f, 1);
          g.transform.localPosition = new Vector3(0, 0, 51.6f);
        }
        uiSets.enemyLifeBar.SetActive(false);
        uiSets.fighterLifeBar.SetActive(false);
        uiSets.specials.SetActive(false);
        uiSets.horizontalCenterArrows.SetActive(false);
        uiSets.exploreUi.SetActive(true);
        for (int i = 0; i < gameEvidence; i++)
        {
          uiSets.starsUi[i].SetBool("show", true);
        }
        for (int i = 0; i < gameKey; i++)
        {
          uiSets.keysUi[i].SetBool("show", true);
        }
        exploreSetting.wallDetector.enabled = true;
        break;
      case GameState.Combat:

        foreach (GameObject g in uiSets.BackGrounds)
        {
          g.transform.localScale = new Vector3(12f, 12f, 1);
          g.transform.localPosition = new Vector3(0, -3.74f, 51.6f);
        }
        uiSets.enemyLifeBar.SetActive(true);
        uiSets.fighterLifeBar.SetActive(true);
        uiSets.specials.SetActive(false);

        if (gameManager.isDetectiveMode)
        {
          uiSets.horizontalCenterArrows.SetActive(true);
          uiSets.exploreUi.SetActive(false);
          exploreSetting.wallDetector.enabled = false;
        }

        break;
      case GameState.GunFight:
        foreach (GameObject g in uiSets.BackGrounds)
        {
          g.transform.localScale = new Vector3(9f, 9f, 1);
          g.transform.localPosition = new Vector3(0, 0, 51.6f);
        }
        uiSets.enemyLifeBar.SetActive(false);
        uiSets.fighterLifeBar.SetActive(true);
        uiSets.specials.SetActive(false);
        uiSets.horizontalCenterArrows.SetActive(false);
        uiSets.exploreUi.SetActive(false);
        exploreSetting.wallDetector.enabled = false;
        break;
    }
  }

  /// <summary>
  /// Shows only the selected enemy variant, copies its animator and colliders into enemy, and
  /// updates the static hand and foot references used by EnterEnemyState.
  /// </summary>
  private void ChooseEnemy()
  {
    foreach (EnemyParts e in enemyParts) { e.animator.gameObject.SetActive(false); }
    currentEnemyParts.animator.gameObject.SetActive(true);

    enemy.animator = currentEnemyParts.animator;
    enemy.body_Col = currentEnemyParts.body_Col;
    enemy.head_Col = currentEnemyParts.head_Col;
    enemy.EnemyLeftHandRef = currentEnemyParts.EnemyLeftHandRef;
    enemy.EnemyRightHandRef = currentEnemyParts.EnemyRightHandRef;
    enemy.EnemyRightFootCol = currentEnemyParts.EnemyRightFootRef;
    enemy.EnemyLeftFootCol = currentEnemyParts.EnemyLeftFootRef;

    EnemyRightHand = enemy.EnemyRightHandRef;
    EnemyLeftHand = enemy.EnemyLeftHandRef;
    EnemyRightFoot = enemy.EnemyRightFootCol;
    EnemyLeftFoot = enemy.EnemyLeftFootCol;
  }
  /// <summary>
  /// Spawns and resets the next enemy. In detective mode after a kill it returns to exploring
  /// instead.
  /// </summary>
  private void Restart()
  {

    // The enemy kind cycles through films.enemyPattern by enemyCount. Example: with Pattern.count
    // 5 and enemyCount 7, index 2 is used.
    int kind = (int)films.enemyPattern[Mathf.FloorToInt(Mathf.Repeat(enemyCount, Pattern.count))];

    if (Application.isEditor && testEnemy) { kind = (int)testEnemyKind; }
    if (gameManager.isDetectiveMode) { kind = 0; }

    currentEnemyParts = enemyParts[kind];

    enemyKind = (EnemyKind)kind;

    ChooseEnemy();

    EnemyRightFoot.SetActive(false);
    EnemyLeftFoot.SetActive(false);

    enemyisDead = false;

    // Detective mode fights one enemy per spot: after a kill the enemy is reset and hidden and the
    // game goes back to exploring.
    if (gameManager.isDetectiveMode && enemyCount > 0)
    {
      GoExplore();
      enemy.life = 10;
      enemy.animator.SetFloat("enemylife", enemy.life);
      enemy.animator.gameObject.SetActive(false);
      enemy.animator.SetTrigger("Reset");
      enemy.animator.SetTrigger("idle");
      fighter.animator.SetBool("haveToAct", false);
      enemyCount = 0;
      ResetTimescale();
      Debug.Log("[Fighter:Restart] Detective Done!");
      return;
    }

    // After success, no new enemy is spawned.
    if (gameManager.GetOneTimeSuccess())
    {
      Debug.Log("[Fighter:Restart] GetOneTimeSuccess!");
      return;
    }

    fighter.animator.SetBool("run", false);
    fighter.animator.SetTrigger("idle");

    // Further respawns wait for SlideDone.
    canSpawnEnemy = false;

    ResetEnemyAnimator();
    zayeTimer = 0;

    // Punch start speed ramps with kills and caps at 1. Example: 4 kills give 0.4, and 10 or more
    // give 1.
    ObscuredFloat startPunchSpeed = Mathf.Min(1, enemyCount / 10f);
    enemy.animator.SetFloat("startPunchSpeed", startPunchSpeed);
    enemy.animator.SetBool("reached", false);
    enemy.animator.SetTrigger("Reset");

    // The new enemy spawns 7 units in front of the fighter at the fighter's height, on z = 0.
    ObscuredFloat enemyTargetPoseX = 7;

    if (isReversDirection) { enemyTargetPoseX = -enemyTargetPoseX; }

    enemy.animator.transform.position = new Vector3(transform.position.x + enemyTargetPoseX, fighter.animator.transform.position.y, 0);

    // Turned to face the fighter: y = 270 when the fighter faces right, 90 when it faces left.
    if (isReversDirection) { enemy.animator.transform.eulerAngles = new Vector3(0, 90, 0); } else { enemy.animator.transform.eulerAngles = new Vector3(0, 270, 0); }

    enemy.life = 10;

    enemy.animator.SetFloat("enemylife", enemy.life);

    enemyIsDead = false;

    ResetEnemyTriggers();

    // Cancelling before rescheduling leaves only one pending ChangeState; the first enemy move
    // comes 2 s after spawning.
    CancelInvoke("ChangeState");

    EnemyLifeBarDamage();

    Invoke("ChangeState", 2);

    // Moustache, hair and hat draw from Length + 1 values, and the extra value matches no index,
    // so none may show. Example: with 3 hats, a roll of 3 hides all of them. One head always
    // shows.
    ObscuredInt rnd = UnityEngine.Random.Range(0, enemy.mustash.Length + 1);

    for (int i = 0; i < enemy.mustash.Length; i++)
    {
      enemy.mustash[i].SetActive(i == rnd);
    }
    rnd = UnityEngine.Random.Range(0, enemy.head.Length);

    for (int i = 0; i < enemy.head.Length; i++)
    {
      enemy.head[i].SetActive(i == rnd);
    }

    rnd = UnityEngine.Random.Range(0, enemy.hair.Length + 1);

    for (int i = 0; i < enemy.hair.Length; i++)
    {
      enemy.hair[i].SetActive(i == rnd);
    }

    rnd = UnityEngine.Random.Range(0, enemy.hat.Length + 1);

    for (int i = 0; i < enemy.hat.Length; i++)
    {
      enemy.hat[i].SetActive(i == rnd);
    }

    Debug.Log("[Fighter:Restart] Restart Done!");
  }

  /// <summary>
  /// Stores the pose for this frame and plays the matching touch guide. Block guides stay on as a
  /// bool; damage guides play once as a trigger.
  /// </summary>
  private void SetMousePose(MousePose target)
  {
    switch (target)
    {
      case MousePose.Down_Block:
        mousePose = MousePose.Down_Block;
        attachments.touchGuideDownLeft.SetBool("showing", true);
        break;
      case MousePose.Down_damage:
        mousePose = MousePose.Down_damage;
        attachments.touchGuideDownRight.SetTrigger("show");
        break;
      case MousePose.Up_Block:
        mousePose = MousePose.Up_Block;
        attachments.touchGuideUpLeft.SetBool("showing", true);
        break;
      case MousePose.Up_damage:
        mousePose = MousePose.Up_damage;
        attachments.touchGuideUpRight.SetTrigger("show");
        break;
    }
  }

  /// <summary>
  /// Wired to the touch area. mouseDown lasts one frame, while mousePressed holds until
  /// OnPointerUp.
  /// </summary>
  public void OnPointerDown()
  {
    mouseDown = true;
    mousePressed = true;
  }
  public void OnPointerUp()
  {
    mousePressed = false;
  }

  /// <summary>
  /// Per-frame combat: special availability and charging, the end of a running special, combos,
  /// touch poses and swipes, blocking, queuing attacks, and the enemy's approach.
  /// </summary>
  private void Combat()
  {

    ObscuredBool canSwipe = true;
    // No forward (taunt) swipe while the enemy's base layer is in an attacking state.
    if (enemy.animator.GetCurrentAnimatorStateInfo(0).IsTag("attacking")) { canSwipe = false; }

    enemyCount = Mathf.FloorToInt(enemyCount);

    // The special icons are redrawn only when availability changes.
    canNotActiveSpecials = isSpecial || enemyIsDead || !enemyReaches;

    if (oldCanNotActiveSpecials != canNotActiveSpecials) { SetSpecialIcon_Disable_Enable(); }

    oldCanNotActiveSpecials = canNotActiveSpecials;

    // A pending Special_Button request waits here until specials are allowed.
    if (!canNotActiveSpecials && doSpecial) { ActiveSpecial(); }

    // The technique timer runs in every mode, but its fill, button and cap are handled only in
    // linear non-detective levels.
    Technique_Timer += Time.deltaTime;

    if (!isOpenWorld && !gameManager.isDetectiveMode) { ui_assets.Technique.fillAmount = Technique_Timer / Technique_periud; }

    if (Technique_Timer > Technique_periud && !isOpenWorld && !gameManager.isDetectiveMode) { if (!attachments.SpecialButton_Technique.activeSelf) { ShowSpecial(); } Technique_Timer = Technique_periud; }

    // The asset charges only while an asset with life remains.
    if (gameManager.asset != null && gameManager.asset.itemLife > 0) { asset_Timer += Time.deltaTime; }

    if (!isOpenWorld && !gameManager.isDetectiveMode) { ui_assets.assetFill.fillAmount = asset_Timer / asset_periud; }

    if (asset_Timer > asset_periud && !isOpenWorld && !gameManager.isDetectiveMode) { if (!attachments.SpecialButton_Assets.activeSelf) { ShowSpecial(); } asset_Timer = asset_periud; }

    // Runs once after ExitSpecials. A finished Chak charges Zaye and a finished Pekhe charges
    // Arbade. Technique damage and asset healing land here, at the end of the animation.
    if (oneTimeExitSpecial)
    {
      if (specialKind == SpecialKinds.Chak)
      {
        specials.Zaye++;
      }
      if (specialKind == SpecialKinds.Pekhe)
      {
        specials.Arbade++;
      }
      // Technique damage is floor(power × 10). Example: power 0.35 removes 3 life, clamped at 0.
      if (specialKind == SpecialKinds.Technique)
      {
        ObscuredInt techniquPow = Mathf.FloorToInt(gameManager.technique.power * 10);
        enemy.life -= techniquPow;
        if (enemy.life < 0) { enemy.life = 0; }
        DoEnemyDamage(new Vector3(2f, 1f, 0f));
        EnemyLifeBarDamage();
        Technique_Timer = 0.0f;
        specialKind = SpecialKinds.NoSpecials;
      }
      // The asset heals floor(power × 10), uses up the item, and saves its life. Fighter life may
      // pass 10 here; the life bar display is capped at 10.
      if (specialKind == SpecialKinds.Asset)
      {
        ObscuredInt assetPower = Mathf.FloorToInt(gameManager.asset.power * 10);
        fighter.life += assetPower;
        useAsset = true;
        Debug.Log("Asset power " + assetPower);
        FighterLifeBarDamage();
        asset_Timer = 0;
        gameManager.asset.itemLife = 0f;
        gameManager.asset.SaveLife();

        foreach (GameObject g in ui_assets.assetAllObjects) { g.SetActive(false); }
      }
      ShowSpecial();
      oneTimeExitSpecial = false;
      // Enemy attacks resume 2 s after a special ends.
      Invoke("ChangeState", 2f);
    }

    ComboCounter();

    // A running special cancels the press and the taunt pose.
    if (isSpecial) { fighter.animator.SetBool("ComeOn", false); mouseDown = false; mousePressed = false; }

    if (haveToChangeEnemyState)
    {
      haveToChangeEnemyState = false;
      Invoke("ChangeState", 2f);
    }

    //Touch Guide
    attachments.mouseLine.anchoredPosition = new Vector2(0, verticalMousePosition);

    // On the tap frame, a press on the attacking half (right when facing right, left when facing
    // left) chooses an up or down hit by the touch dividing line.
    if (mouseDown)
    {
      firstPressPos = (Vector2)Input.mousePosition;

      if (isReversDirection)
      {
        if (Input.mousePosition.x < Screen.width / 2 && verticalMousePosition > verticalCenter) { SetMousePose(MousePose.Up_damage); }
        if (Input.mousePosition.x < Screen.width / 2 && verticalMousePosition <= verticalCenter) { SetMousePose(MousePose.Down_damage); }
      }
      else
      {
        if (Input.mousePosition.x > Screen.width / 2 && verticalMousePosition > verticalCenter) { SetMousePose(MousePose.Up_damage); }
        if (Input.mousePosition.x > Screen.width / 2 && verticalMousePosition <= verticalCenter) { SetMousePose(MousePose.Down_damage); }
      }
    }

    Swipes();

    if (mousePressed)
    {
      // Swipes are mirrored when facing left, so Back always means away from the enemy.
      mySwipe = Swipe;

      if (isReversDirection)
      {
        if (Swipe == SwipeDirection.Back) { mySwipe = SwipeDirection.Forward; }
        if (Swipe == SwipeDirection.Forward) { mySwipe = SwipeDirection.Back; }
      }

      // A back swipe retreats. It counts as a flee only while the enemy is in reach.
      if (mySwipe == SwipeDirection.Back && canSwipeBack && !inSwiping)
      {
        fighter.animator.SetTrigger("swipeBack");
        if (enemyReaches)
        {
          fleeBackCount++;
        }
        canSwipeBack = false;
        inSwiping = true;
      }

      // A forward swipe taunts the in-reach enemy into attacking at once, with a random taunt
      // animation.
      if (mySwipe == SwipeDirection.Forward && canSwipeBack && !inSwiping && enemyReaches && canSwipe)
      {
        ForceEnemyToAttack();
        canSwipeBack = false;
        inSwiping = true;
        fighter.animator.SetTrigger("ComeOnOneTime");
        ObscuredFloat rnd = UnityEngine.Random.Range(0f, 3f);
        fighter.animator.SetFloat("ComeOnKind", rnd);
      }

      if (mySwipe == SwipeDirection.Down && canSwipeBack && !inSwiping)
      {
        fighter.animator.SetTrigger("sit");
        canSwipeBack = false;
        inSwiping = true;
        sitCount++;
      }
      // An upward swipe jumps. canSwipeBack and inSwiping limit every swipe action to one per
      // press until release or the next Guard state.
      if (mySwipe == SwipeDirection.Up && canSwipeBack && !inSwiping)
      {
        fighter.animator.SetTrigger("jump");
        if (enemyReaches)
        {
          jumpCount++;
        }
        canSwipeBack = false;
        inSwiping = true;
      }

      // While held on the defending half, the press height picks an up or down block each frame.
      // Otherwise the block guides are turned off.
      if (isReversDirection)
      {
        if (Input.mousePosition.x >= Screen.width / 2 && verticalMousePosition > verticalCenter) { SetMousePose(MousePose.Up_Block); } else { attachments.touchGuideUpLeft.SetBool("showing", false); }
        if (Input.mousePosition.x >= Screen.width / 2 && verticalMousePosition <= verticalCenter) { SetMousePose(MousePose.Down_Block); } else { attachments.touchGuideDownLeft.SetBool("showing", false); }
      }
      else
      {
        if (Input.mousePosition.x <= Screen.width / 2 && verticalMousePosition > verticalCenter) { SetMousePose(MousePose.Up_Block); } else { attachments.touchGuideUpLeft.SetBool("showing", false); }
        if (Input.mousePosition.x <= Screen.width / 2 && verticalMousePosition <= verticalCenter) { SetMousePose(MousePose.Down_Block); } else { attachments.touchGuideDownLeft.SetBool("showing", false); }
      }
    }
    else
    {
      // Releasing re-enables swiping. canSwipeBack still waits for the next Guard state.
      attachments.touchGuideUpLeft.SetBool("showing", false);
      attachments.touchGuideDownLeft.SetBool("showing", false);
      inSwiping = false;
      fighter.animator.SetBool("ComeOn", false);
    }

    if (enemy.life > 0) { enemy.animator.SetBool("avoidCombo", fighterDoingCombo); }

    // During a combo the enemy's pending attacks and scheduled moves are cancelled.
    if (fighterDoingCombo)
    {
      ResetEnemyTriggers();
      CancelInvoke("ChangeState");
    }

    enemyDirection = Mathf.Lerp(enemyDirection, enemyDirectionTarget, Time.deltaTime * enemy.ChangeStateSmooth);
    enemy.animator.SetFloat("direction", enemyDirection);

    // A block counts only while the press is held on a block pose. Starting one clears any queued
    // attacks.
    ObscuredBool isDefending = (mousePose == MousePose.Down_Block || mousePose == MousePose.Up_Block) && mousePressed;

    fighter.animator.SetBool("isDefending", isDefending);

    if (isDefending && !oneTimeDefending)
    {
      fighter.animator.SetTrigger("defend");
      oneTimeDefending = true;

      for (int i = 0; i < moveBufferPattern.Length; i++) { moveBufferPattern[i] = 0; }
    }
    if (!isDefending && oneTimeDefending)
    {
      oneTimeDefending = false;
      fighter.animator.SetTrigger("idle");
    }

    // Hits (1, 2) are queued, and blocks (3, 4) only set the fighter's direction float.
    switch (mousePose)
    {
      case MousePose.Up_damage:
        NextMove(1);
        break;
      case MousePose.Down_damage:
        NextMove(2);
        break;
      case MousePose.Up_Block:
        NextMove(3);
        break;
      case MousePose.Down_Block:
        NextMove(4);
        break;
    }

    #region MovePattern

    ObscuredInt summBuffer = SumArray(moveBufferPattern);

    switch (fighterState)
    {
      case BeatingPart.Guard:
        break;
      case BeatingPart.RightHand:
        break;
      case BeatingPart.LeftHand:
        break;
    }

    // The animator keeps acting while any move is queued. EnterState empties slots as moves play.
    fighter.animator.SetBool("haveToAct", summBuffer > 0);

    #endregion

    // The enemy walks in at WalkSpeed until it reaches the fighter, then stays in its reached
    // state.
    if (!enemyReaches)
    {
      enemy.animator.transform.Translate(Vector3.forward * Time.deltaTime * enemy.WalkSpeed);
    }
    else
    {
      enemy.animator.SetBool("reached", true);
    }

    MovePattern();
  }

  /// <summary>
  /// Editor-only shortcuts for testing: win, screenshot, death, charging each special, retry and
  /// start.
  /// </summary>
  private void TestKeys()
  {
    if (Application.isEditor && Input.GetKeyDown(KeyCode.End)) { WinTest(); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.S)) { ScreenShot(); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.Delete)) { GameOverTester(); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.Q)) { SpecialTester(0); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.W)) { SpecialTester(1); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.E)) { SpecialTester(2); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.R)) { SpecialTester(3); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.T)) { SpecialTester(4); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.PageDown)) { RetryGame(); }
    if (Application.isEditor && Input.GetKeyDown(KeyCode.PageUp)) { StartGame(); }
  }

  /// <summary>
  /// Shows the medal for the saved super power on both the HUD and the game-over page. "Null" hides
  /// the holder, and any other value leaves every medal hidden.
  /// </summary>
  private void ActiveSuperPowers()
  {
    string currentSuperPower = ObscuredPrefs.GetString("SuperPower");
    switch (currentSuperPower)
    {
      case "Courage":
        ui_assets.medals[0].SetActive(true);
        ui_assets.medals_GameOver[0].SetActive(true);
        break;
      case "SenceOfHumor":
        ui_assets.medals[1].SetActive(true);
        ui_assets.medals_GameOver[1].SetActive(true);
        break;
      case "Intelligence":
        ui_assets.medals[2].SetActive(true);
        ui_assets.medals_GameOver[2].SetActive(true);
        break;
      case "Artistic":
        ui_assets.medals[3].SetActive(true);
        ui_assets.medals_GameOver[3].SetActive(true);
        break;
      case "Null":
        ui_assets.medalHolder.SetActive(false);
        break;
    }
  }

  public void HideFighters()
  {
    enemy.animator.gameObject.SetActive(false);
    fighter.animator.gameObject.SetActive(false);
  }

  private void ClapperSound()
  {
    Sound.Play(SoundsKinds.Clapper);
  }
  private void PrepareStartScene()
  {
    attachments.introMusic.Play();
  }

  public void WinTest()
  {
  }

  public void CaptureScreenShot()
  {
    Application.CaptureScreenshot("LootiWar");
    Sound.Play(SoundsKinds.Click);
  }

  /// <summary>
  /// Clears the Chak and Pekhe charges and redraws the deck. Damage calls this on every hit the
  /// fighter takes.
  /// </summary>
  private void ResetAllSpecials()
  {
    specials.Chak = 0;
    specials.Pekhe = 0;
    ShowSpecial();
  }

  private void SetFadeOff()
  {
    foreach (GameObject g in startGameExtras) { g.SetActive(false); }
    afterFade = true;
  }

  public void SetFightState(BeatingPart part)
  {
    fighterState = part;
  }

  /// <summary>
  /// A special pressed while specials are blocked only clicks. Otherwise it is queued for the next
  /// Combat frame and the enemy's feet colliders are switched off.
  /// </summary>
  public void Special_Button(int kind)
  {
    if (canNotActiveSpecials)
    {
      Sound.Play(SoundsKinds.Click);
      return;
    }
    doSpecial = true;
    sKind = kind;
    EnemyLeftFoot.SetActive(false);
    EnemyRightFoot.SetActive(false);
  }

  /// <summary>
  /// Starts the queued special: marks isSpecial, cancels the enemy's scheduled move, spends the
  /// charge and applies the immediate effect. Technique and asset effects land later in Combat,
  /// after ExitSpecials.
  /// </summary>
  private void ActiveSpecial()
  {
    int kind = sKind;
    doSpecial = false;
    enemy.animator.SetBool("notDead", true);

    specialKind = (SpecialKinds)kind;

    fighter.animator.SetFloat("specialkind", kind);

    isSpecial = true;

    enemy.animator.SetFloat("dizzyKind", kind);

    CancelInvoke("ChangeState");

    string currentSuperPower = ObscuredPrefs.GetString("SuperPower");

    switch (specialKind)
    {
      // Chak stuns a reached enemy and does no direct damage; finishing it charges Zaye.
      case SpecialKinds.Chak:
        fighter.animator.SetTrigger("special");
        if (enemyReaches) { enemy.animator.SetTrigger("dizzy"); }
        s_chack_count += 1f;
        specials.Chak = 0;
        break;
      // Pekhe removes 4 life, or 6 with the super power returned by SupePowerName(1). Effects,
      // scream and death check follow at 0.4, 0.45 and 0.5 s.
      case SpecialKinds.Pekhe:
        fighter.animator.SetTrigger("special");
        if (enemyReaches) { enemy.animator.SetTrigger("dizzy"); }
        s_pekhe_count += 1f;
        specials.Pekhe = 0;
        enemy.life -= 4;
        if (currentSuperPower == MedalManager.SupePowerName(1))
        {
          enemy.life -= 2;
        }
        if (enemy.life < 0) { enemy.life = 0; }
        EnemyLifeBarDamage();
        Invoke("DoPekheDamage_Special", 0.5f);
        Invoke("DoPekhe_Effects", 0.4f);
        Invoke("SoundScream", 0.45f);
        break;
      // Zaye removes 4 life and keeps the enemy in zayeBoodan for six more ChangeState rounds,
      // about 12 s.
      case SpecialKinds.Zaye:
        fighter.animator.SetTrigger("special");
        if (enemyReaches) { enemy.animator.SetTrigger("dizzy"); }
        s_zaye_count += 1f;
        specials.Zaye = 0;
        enemy.life -= 4;
        if (enemy.life < 0) { enemy.life = 0; }
        Sound.Play(SoundsKinds.Zaye);
        Invoke("SoundScream", 0.45f);
        enemy.animator.SetBool("zayeBoodan", true);
        zayeTimer = 6;
        DoEnemyDamage(enemy.head[0].transform.position);
        EnemyLifeBarDamage();
        break;
      // Arbade removes 4 life and pays coins: the pool shows 4 coins, and HS_Coins rises by 4 and
      // then by 6, 10 in all.
      case SpecialKinds.Arbade:
        fighter.animator.SetTrigger("special");
        if (enemyReaches) { enemy.animator.SetTrigger("dizzy"); }
        s_arbade_count += 1f;
        specials.Arbade = 0;
        Invoke("Arbade_Effects", 0.4f);
        Invoke("SoundScream", 0.45f);
        attachments.coin.transform.position = enemy.head[0].transform.position;

        ObscuredInt reward = 4;
        attachments.coin.Pool(reward);
        ObscuredInt savedReward = ObscuredPrefs.GetInt("HS_Coins");
        savedReward += reward;
        ObscuredPrefs.SetInt("HS_Coins", savedReward);

        enemy.life -= 4;
        if (enemy.life < 0) { enemy.life = 0; }

        reward = 6;
        savedReward = ObscuredPrefs.GetInt("HS_Coins");
        savedReward += reward;
        ObscuredPrefs.SetInt("HS_Coins", savedReward);


        DoEnemyDamage(enemy.head[0].transform.position);
        EnemyLifeBarDamage();
        break;
      // Technique life loss is only previewed on the enemy animator here. The real subtraction
      // happens when the special ends.
      case SpecialKinds.Technique:
        fighter.animator.SetTrigger("technique");
        fighter.animator.SetFloat("techniqueKind", gameManager.technique.sub_id);
        enemy.animator.SetTrigger("getTehniqueDamege");
        enemy.animator.SetFloat("getTechniqueKind", gameManager.technique.sub_id);
        t_Technique_count += 1f;
        Sound.Play(SoundsKinds.Hero_02);
        enemy.animator.SetBool("notDead", false);
        Invoke("SoundScream", 0.3f);
        Invoke("SoundHitEnemy", 1.9f);
        ObscuredInt techniquPow = Mathf.FloorToInt(gameManager.technique.power * 10);
        ObscuredInt newEnemyLife = enemy.life - techniquPow;
        enemy.animator.SetFloat("enemylife", newEnemyLife);
        break;
      case SpecialKinds.Asset:
        fighter.animator.SetTrigger("asset");
        fighter.animator.SetFloat("assetKind", gameManager.asset.sub_id);
        enemy.animator.SetTrigger("reactToAsset");
        enemy.animator.SetFloat("reactToAssetKind", gameManager.asset.sub_id);
        break;
    }
    ShowSpecial();
  }

  private void SoundHitEnemy()
  {
    Sound.Play(SoundsKinds.Beat);
  }

  /// <summary>
  /// Screams only if the enemy is still alive when the delayed call runs.
  /// </summary>
  private void SoundScream()
  {
    if (enemy.life > 0)
    {
      Sound.Play(SoundsKinds.Scream);
      attachments.screamEffect.Play();
    }
  }

  private void DoPekhe_Effects()
  {
    attachments.pekheEffect.Play();
    Sound.Play(SoundsKinds.Pekhe);
  }

  private void Arbade_Effects()
  {
    Sound.Play(SoundsKinds.Arbade);
    attachments.arbadeEffect.Play();
  }

  private void DoPekheDamage_Special()
  {
    DoEnemyDamage(enemy.head[0].transform.position);
  }

  /// <summary>
  /// A special's button turns on once its charge passes a threshold that upgrades lower. Technique
  /// and asset buttons follow their timers outside detective mode.
  /// </summary>
  private void ShowSpecial()
  {
    ObscuredInt chack_upPower = ObscuredPrefs.GetInt("upgrade_chack");
    ObscuredInt pekhe_upPower = ObscuredPrefs.GetInt("upgrade_pekhe");
    ObscuredInt zaye_upPower = ObscuredPrefs.GetInt("upgrade_zaye");
    ObscuredInt arbade_upPower = ObscuredPrefs.GetInt("upgrade_arbade");

    // Each 833.33 upgrade points lower the threshold by one. Example: upgrade_chack 1700 gives 2,
    // so Chak needs more than 1 charge; with no upgrade, more than 3.
    ObscuredInt chack_lightNum = Mathf.FloorToInt(chack_upPower / 833.333333f);
    ObscuredInt pekhe_lightNum = Mathf.FloorToInt(pekhe_upPower / 833.333333f);
    ObscuredInt arbade_lightNum = Mathf.FloorToInt(arbade_upPower / 833.333333f);
    ObscuredInt zaye_lightNum = Mathf.FloorToInt(zaye_upPower / 833.333333f);

    ObscuredBool chack_on = specials.Chak > (3 - chack_lightNum);
    ObscuredBool pekhe_on = specials.Pekhe > (3 - pekhe_lightNum);
    ObscuredBool zaye_on = specials.Zaye > (4 - zaye_lightNum);
    ObscuredBool arbade_on = specials.Arbade > (4 - arbade_lightNum);

    // The technique needs a full timer and an equipped technique. The asset needs a timer past its
    // period and an asset.
    ObscuredBool technique_on = Technique_Timer >= Technique_periud && gameManager.technique != null;
    ObscuredBool asset_on = asset_Timer > asset_periud && gameManager.asset != null;

    attachments.SpecialButton_Chack.SetActive(chack_on);
    attachments.SpecialButton_Pekhe.SetActive(pekhe_on);
    attachments.SpecialButton_Zaye.SetActive(zaye_on);
    attachments.SpecialButton_Arbade.SetActive(arbade_on);

    if (!gameManager.isDetectiveMode)
    {
      attachments.SpecialButton_Technique.SetActive(technique_on);
      attachments.SpecialButton_Assets.SetActive(asset_on);
    }

    if (chack_on)
    {
      ui_assets.chack.sprite = ui_assets.frame_On;
      ui_assets.chach_text.color = ui_assets.text_on;
    }
    else
    {
      ui_assets.chack.sprite = ui_assets.frame_Off;
      ui_assets.chach_text.color = ui_assets.text_off;
    }

    if (pekhe_on)
    {
      ui_assets.pekhe.sprite = ui_assets.frame_On;
      ui_assets.pekhe_text.color = ui_assets.text_on;
    }
    else
    {
      ui_assets.pekhe.sprite = ui_assets.frame_Off;
      ui_assets.pekhe_text.color = ui_assets.text_off;
    }

    if (zaye_on)
    {
      ui_assets.zaye.sprite = ui_assets.frame_On;
      ui_assets.zaye_text.color = ui_assets.text_on;
    }
    else
    {
      ui_assets.zaye.sprite = ui_assets.frame_Off;
      ui_assets.zaye_text.color = ui_assets.text_off;
    }

    if (arbade_on)
    {
      ui_assets.arbade.sprite = ui_assets.frame_On;
      ui_assets.arbade_text.color = ui_assets.text_on;
    }
    else
    {
      ui_assets.arbade.sprite = ui_assets.frame_Off;
      ui_assets.arbade_text.color = ui_assets.text_off;
    }

    ShowSpecialLights();
  }

  /// <summary>
  /// A taunt forces the enemy out of Guard so that ChangeState picks an attack straight away.
  /// Taunts count only while the enemy is in reach.
  /// </summary>
  private void ForceEnemyToAttack()
  {
    CancelInvoke("ChangeState");
    enemyState = FighterState.Guard;

    if (enemyReaches)
    {
      comeOnCount++;
    }

    ChangeState();
  }

  /// <summary>
  /// One round of enemy behaviour, rescheduled every 3 s. The enemy alternates between Guard and an
  /// attack, sets its guard direction, and punishes a held back swipe with a joke.
  /// </summary>
  private void ChangeState()
  {
    ResetEnemyTriggers();

    // While dazed by Zaye, each round only counts down and re-arms 2 s later.
    if (zayeTimer > 0)
    {
      zayeTimer--;
      Invoke("ChangeState", 2);
      enemy.animator.SetBool("zayeBoodan", true);
      return;
    }

    enemy.animator.SetBool("zayeBoodan", false);
    zayeTimer = 0;

    // A dead enemy, game over or a fighter combo ends the loop without rescheduling. Restart, a
    // taunt or the end of a special start it again.
    if (enemy.life < 1) { return; }
    if (gameOver) { return; }
    if (fighterDoingCombo) { return; }

    // Random guard direction, 0 or 1. Beat blocks hits that come from this direction.
    int direction = UnityEngine.Random.Range(0, 2);

    enemyDirectionState = (Direction)direction;
    enemyDirectionTarget = direction;

    CancelInvoke("ChangeState");
    // Cycle: Guard goes to an attack, an attack goes to Guard, and a joke goes to Guard via
    // ToBeatUp. Example: BeatDown → Guard → BeatUp → Guard.
    if (enemyState == FighterState.ToJoking) { enemyState = FighterState.ToBeatUp; }
    if (enemyState == FighterState.Guard)
    {
      // Range(0, 5) returns 0 to 4, so an up punch has 2/5 odds and a down punch 3/5. Boos1 then
      // has a 2/5 chance to kick instead, and OO7 a 2/5 chance to shoot.
      if (UnityEngine.Random.Range(0, 5) > 2) { enemyState = FighterState.ToBeatUp; } else { enemyState = FighterState.ToBeatDown; }
      if (enemyKind == EnemyKind.Boos1 && UnityEngine.Random.Range(0, 5) > 2) { enemyState = FighterState.ToKickUp; }
      if (enemyKind == EnemyKind.OO7 && UnityEngine.Random.Range(0, 5) > 2) { enemyState = FighterState.ToShootPistol; }
    }
    else if (enemyState != FighterState.ToJoking)
    {
      enemyState = FighterState.Guard;
    }

    // A held back swipe keeps the enemy in Guard. On the second such round in a row, the enemy
    // jokes instead, costing the fighter 2 life and the not-heated bonus.
    if (inSwiping && mySwipe == SwipeDirection.Back)
    {
      enemyState = FighterState.Guard;
      jokeTimer++;

      if (jokeTimer > 1)
      {
        enemyState = FighterState.ToJoking;
        fighter.life = Mathf.Max(0, fighter.life - 2);
        doNotGetHeated = false;
        FighterLifeBarDamage();
        attachments.jokerEffect.Play();
        attachments.shameEffect.Play();
        Sound.Play(SoundsKinds.Zaye);
        IsFighterDied();
        jokeTimer = 0;
      }
    }
    else
    {
      jokeTimer = 0;
    }

    switch (enemyState)
    {
      case FighterState.ToBeatDown:
        enemy.animator.SetTrigger("attack");
        enemy.animator.SetFloat("punchDir", 1);
        enemyPunchDirection = BeatingPart.LeftHand;
        break;
      case FighterState.ToBeatUp:
        enemy.animator.SetTrigger("attack");
        enemy.animator.SetFloat("punchDir", 0);
        enemyPunchDirection = BeatingPart.RightHand;
        break;
      case FighterState.ToKickUp:
        enemy.animator.SetTrigger("kick");
        enemy.animator.SetFloat("kickDir", 0);
        enemyPunchDirection = BeatingPart.BossKick;
        break;
      case FighterState.ToShootPistol:
        enemy.animator.SetTrigger("shootPistol");
        break;
      case FighterState.ToJoking:
        enemy.animator.SetTrigger("joke");
        break;
    }

    ObscuredFloat waitForFewSeconds = 3;

    Invoke("ChangeState", waitForFewSeconds);
  }

  /// <summary>
  /// During a combo, the enemy's punch side is redrawn once at random, 0 for up and 1 for down.
  /// </summary>
  private void ChangeEnemyPunchDirection()
  {
    OneTimeCombo = true;

    ObscuredInt newPunchDir = UnityEngine.Random.Range(0, 2);

    ResetEnemyTriggers();

    switch (newPunchDir)
    {
      case 0:
        enemy.animator.SetFloat("punchDir", 0);
        enemyPunchDirection = BeatingPart.RightHand;
        break;
      case 1:
        enemy.animator.SetFloat("punchDir", 1);
        enemyPunchDirection = BeatingPart.LeftHand;
        break;
    }
  }

  /// <summary>
  /// An attacking enemy's hands become active hit objects and its feet do not. Body and head
  /// colliders are switched off on request.
  /// </summary>
  private static void EnemyStateRightAndLeftHand(bool disableBodyParts)
  {

    EnemyLeftHand.SetActive(true);
    EnemyRightHand.SetActive(true);
    EnemyRightFoot.SetActive(false);
    EnemyLeftFoot.SetActive(false);
    if (disableBodyParts)
    {
      enemyStatic.body_Col.enabled = false;
      enemyStatic.head_Col.enabled = false;
    }
  }

  /// <summary>
  /// Sets which enemy parts can hit or be hit for the state the enemy enters. Guard also rearms
  /// Damage for the next attack, and BossKick enables only the feet.
  /// </summary>
  public static void EnterEnemyState(BeatingPart state, bool disableBodyParts, bool disableDamegeAnim)
  {
    enemyWalking = false;

    disableDamageAnimation = disableDamegeAnim;

    switch (state)
    {
      case BeatingPart.Guard:
        EnemyLeftHand.SetActive(false);
        EnemyRightHand.SetActive(false);
        oneTimeDamageMe = false;
        enemyStatic.body_Col.enabled = true;
        enemyStatic.head_Col.enabled = true;
        EnemyRightFoot.SetActive(false);
        EnemyLeftFoot.SetActive(false);

        break;
      case BeatingPart.RightHand:
        EnemyStateRightAndLeftHand(disableBodyParts);
        break;
      case BeatingPart.LeftHand:
        EnemyStateRightAndLeftHand(disableBodyParts);
        break;
      case BeatingPart.BossKick:
        EnemyLeftHand.SetActive(false);
        EnemyRightHand.SetActive(false);
        enemyStatic.body_Col.enabled = true;
        enemyStatic.head_Col.enabled = true;
        EnemyRightFoot.SetActive(true);
        EnemyLeftFoot.SetActive(true);
        break;
    }
  }

  /// <summary>
  /// Called as the fighter enters each state. Guard starts the combo reset and allows swiping; each
  /// hand state extends the combo count. Either way, the slot for the move just started is emptied
  /// and the pointer advances.
  /// </summary>
  public static void EnterState(BeatingPart state)
  {
    if (state == BeatingPart.Guard)
    {
      haveToResetComboTimer = true;
      canSwipeBack = true;
    }
    else if (state == BeatingPart.LeftHand || state == BeatingPart.RightHand)
    {
      haveToResetComboTimer = false;
      comboTimer++;
    }

    fighterState = state;

    // With two slots, currentPattern alternates 0, 1, 0, 1.
    moveBufferPattern[currentPattern] = 0;


    currentPattern++;
    if (currentPattern == moveBufferPattern.Length) { currentPattern = 0; }
  }

  private void ActiveVideoRetryIcon()
  {

  }

  /// <summary>
  /// Stops both animators and mutes audio, and cancels any resume countdown in progress.
  /// </summary>
  public void Pause()
  {
    ShopSystem.ShowPause(true);
    ActiveVideoRetryIcon();
    AudioListener.volume = 0f;
    if (enemy.animator) { enemy.animator.speed = 0f; }
    fighter.animator.speed = 0f;
    paused = true;
    attachments.clapper[0].SetActive(false);
    attachments.clapper[1].SetActive(true);
    Sound.Play(SoundsKinds.Cut);
    attachments.ResumeText.gameObject.SetActive(false);
    attachments.ResumeText.text = "";
    CancelInvoke("ResumeCounter");
    resume_timer = 0;
  }

  public void Resume()
  {
    ResumeCounter();
    attachments.ResumeText.gameObject.SetActive(true);
  }

  /// <summary>
  /// Shows a countdown from 4 to 1 and plays a tick when the digit changes. Example: steps 1-100
  /// show 3, steps 101-200 show 2, steps 201-300 show 1, and step 301 resumes. The method re-arms
  /// itself with a tiny delay.
  /// </summary>
  void ResumeCounter()
  {
    ObscuredInt newCounter = 1 + (300 - resume_timer) / 100;
    if (newCounter != oldCounter) { oldCounter = newCounter; Sound.Play(SoundsKinds.Counter); }
    attachments.ResumeText.text = "" + newCounter;
    resume_timer++;
    Invoke("ResumeCounter", 0.0001f);
    if (resume_timer > 300) { DoResume(); }
  }

  /// <summary>
  /// Restores animator speed and unpauses. The clapper icons switch back.
  /// </summary>
  private void DoResume()
  {
    fighter.animator.speed = 1f;
    enemy.animator.speed = 1f;
    paused = false;
    attachments.ResumeText.gameObject.SetActive(false);
    attachments.ResumeText.text = "";
    CancelInvoke("ResumeCounter");
    resume_timer = 0;
    attachments.clapper[0].SetActive(true);
    attachments.clapper[1].SetActive(false);
  }

  /// <summary>
  /// Clears the enemy's pending triggers so no attack or death from the previous round carries over
  /// to the new enemy.
  /// </summary>
  private void ResetEnemyAnimator()
  {
    fighter.animator.SetTrigger("reborn");

    enemy.animator.SetTrigger("Reset");
    enemy.animator.ResetTrigger("damage");
    enemy.animator.ResetTrigger("die");
    enemy.animator.SetBool("reached", false);
    enemy.animator.ResetTrigger("block");
    enemy.animator.ResetTrigger("attack");
    enemy.animator.ResetTrigger("kick");
    enemy.animator.ResetTrigger("toBeatUp");
    enemy.animator.ResetTrigger("gameOver");
    enemy.animator.SetBool("notDead", true);
  }

  public void TestCoin()
  {
    PayToRestartGame();
  }

  public void TestMovie()
  {
    UseMovieToReborn();
  }

  /// <summary>
  /// Full-life revive: heroLife is set to 1 and life is recomputed with the star bonus. In
  /// detective mode the scene is reloaded straight away.
  /// </summary>
  public void PayToRestartGame()
  {
    ResetTimescale();
    ObscuredPrefs.SetFloat("heroLife", 1f);
    GetHeroLife();
    fighter.life = myLife;
    gameOver = false;
    FighterLifeBarDamage();
    attachments.reborn_effects.Play();
    gameManager.PayScore();
    Sound.Play(SoundsKinds.Reborn);

    if (gameManager.isDetectiveMode)
    {
      enemyCount = 0;
      fighter.animator.SetTrigger("reborn");
    }
    else
    {
      attachments.SpecialDeck.SetActive(true);
    }

    if (gameManager.isDetectiveMode) { Application.LoadLevel(Application.loadedLevel); }

    Restart();
    Debug.Log("PayToRestartGame" + myLife);
  }

  /// <summary>
  /// Revives with the myLife from the level start, leaving saved heroLife unchanged.
  /// </summary>
  public void UseMovieToReborn()
  {
    ResetTimescale();
    fighter.life = myLife;
    Debug.Log("myLife" + myLife);

    gameOver = false;
    FighterLifeBarDamage();
    attachments.reborn_effects.Play();
    gameManager.PayScore();
    Sound.Play(SoundsKinds.Reborn);

    if (gameManager.isDetectiveMode)
    {
      enemyCount = 0;
      fighter.animator.SetTrigger("reborn");
    }
    else
    {
      attachments.SpecialDeck.SetActive(true);
    }

    Restart();
  }

  private void ResetComboTimer()
  {
    comboTimer = 0;
  }

  /// <summary>
  /// While in Guard the combo reset stays scheduled; a hand state cancels it. A comboTimer above 6
  /// is a combo, which redraws the enemy's punch side once.
  /// </summary>
  private void ComboCounter()
  {

    if (haveToResetComboTimer)
    {
      Invoke("ResetComboTimer", 0.7f);
    }
    else
    {
      CancelInvoke("ResetComboTimer");
    }

    // Example: seven hand states entered with no Guard pause of 0.7 s between them make comboTimer
    // 7, so a combo starts.
    fighterDoingCombo = comboTimer > 6;

    if (fighterDoingCombo)
    {
      if (!OneTimeCombo) { ChangeEnemyPunchDirection(); }
    }
    else
    {
      OneTimeCombo = false;
    }
  }

  /// <summary>
  /// Specials are greyed out while blocked. The technique icon is tinted only in linear
  /// non-detective levels.
  /// </summary>
  private void SetSpecialIcon_Disable_Enable()
  {

    if (canNotActiveSpecials)
    {
      attachments.SpecialImage_Chack.color = Color.gray;
      attachments.SpecialImage_Pekhe.color = Color.gray;
      attachments.SpecialImage_Zaye.color = Color.gray;
      attachments.SpecialImage_Arbade.color = Color.gray;
      if (!isOpenWorld && !gameManager.isDetectiveMode) { attachments.SpecialImage_Technique.color = Color.gray; }
    }
    else
    {
      attachments.SpecialImage_Chack.color = Color.white;
      attachments.SpecialImage_Pekhe.color = Color.white;
      attachments.SpecialImage_Zaye.color = Color.white;
      attachments.SpecialImage_Arbade.color = Color.white;
      if (!isOpenWorld && !gameManager.isDetectiveMode) { attachments.SpecialImage_Technique.color = Color.white; }
    }
  }

  /// <summary>
  /// Editor screenshot with test icons and the cursor hidden.
  /// </summary>
  private void ScreenShot()
  {
    testIcon1.SetActive(false);
    testIcon2.SetActive(false);
    Cursor.visible = false;
    Application.CaptureScreenshot(Application.dataPath + "Screenshot " + Time.time + ".png");
    Sound.Play(SoundsKinds.Click);
    Cursor.visible = true;
  }

  private void ResetFighterTriggers()
  {
    fighter.animator.ResetTrigger("damage");
    fighter.animator.ResetTrigger("defend");
    fighter.animator.ResetTrigger("idle");
    fighter.animator.ResetTrigger("die");
    fighter.animator.ResetTrigger("block");
    fighter.animator.ResetTrigger("reborn");
    fighter.animator.ResetTrigger("special");
    fighter.animator.ResetTrigger("swipeBack");
  }

  /// <summary>
  /// Plain integer sum, used to check whether any move is queued.
  /// </summary>
  public int SumArray(int[] toBeSummed)
  {
    ObscuredInt summed = 0;
    foreach (int i in toBeSummed) { summed += i; }
    return summed;
  }

  private void MovePattern()
  {

  }

  /// <summary>
  /// Queues an attack only while the enemy is in reach and alive and the buffer sum is at most 2.
  /// Blocks only set the animator direction.
  /// </summary>
  private void NextMove(int move)
  {
    if (!enemyReaches) { return; }
    if (SumArray(moveBufferPattern) > 2) { return; }
    if (enemy.life < 1) { return; }

    switch (move)
    {
      case 1:
        fighter.animator.SetFloat("direction", 1);
        break;
      case 2:
        fighter.animator.SetFloat("direction", 0);
        break;
      case 3:
        fighter.animator.SetFloat("direction", 0);
        break;
      case 4:
        fighter.animator.SetFloat("direction", 1);
        break;
    }

    if (move > 2) { return; }

    // Looks for an occupied slot at currentPattern + nextBuffer and steps past it. Example from
    // empty: the first tap writes slot 0; a second tap finds slot 0 taken, so nextBuffer becomes 1
    // and it writes slot 1.
    for (int i = 0; i < moveBufferPattern.Length; i++)
    {
      ObscuredInt currentBackBack = currentPattern + nextBuffer;

      if (currentBackBack >= moveBufferPattern.Length)
      {
        nextBuffer = 0;
        currentBackBack = currentPattern + nextBuffer;
      }

      if (moveBufferPattern[currentBackBack] != 0)
      {
        nextBuffer++;
        break;
      }
    }

    // When the computed slot is past the end of the buffer, the move goes to slot 0.
    if (currentPattern < moveBufferPattern.Length - nextBuffer)
    {
      moveBufferPattern[currentPattern + nextBuffer] = move;
    }
    else
    {
      moveBufferPattern[0] = move;
    }
  }

  public void Blocked()
  {
    fighter.animator.SetTrigger("blocked");
  }

  /// <summary>
  /// Lit lights show the charge collected; the _P lights show how many charges each special needs.
  /// Chak and Pekhe use four, Zaye and Arbade five, minus one per 833.33 upgrade points.
  /// </summary>
  private void ShowSpecialLights()
  {

    for (int i = 0; i < attachments.SpecialLights_Chack.Length; i++)
    {
      attachments.SpecialLights_Chack[i].SetActive(specials.Chak > i);
    }
    for (int i = 0; i < attachments.SpecialLights_Pekhe.Length; i++)
    {
      attachments.SpecialLights_Pekhe[i].SetActive(specials.Pekhe > i);
    }
    for (int i = 0; i < attachments.SpecialLights_Zaye.Length; i++)
    {
      attachments.SpecialLights_Zaye[i].SetActive(specials.Zaye > i);
    }
    for (int i = 0; i < attachments.SpecialLights_Arbade.Length; i++)
    {
      attachments.SpecialLights_Arbade[i].SetActive(specials.Arbade > i);
    }

    ObscuredInt chack_upPower = ObscuredPrefs.GetInt("upgrade_chack");
    ObscuredInt pekhe_upPower = ObscuredPrefs.GetInt("upgrade_pekhe");
    ObscuredInt zaye_upPower = ObscuredPrefs.GetInt("upgrade_zaye");
    ObscuredInt arbade_upPower = ObscuredPrefs.GetInt("upgrade_arbade");

    ObscuredInt chack_lightNum = Mathf.FloorToInt(chack_upPower / 833.333333f);
    ObscuredInt pekhe_lightNum = Mathf.FloorToInt(pekhe_upPower / 833.333333f);
    ObscuredInt arbade_lightNum = Mathf.FloorToInt(arbade_upPower / 833.333333f);
    ObscuredInt zaye_lightNum = Mathf.FloorToInt(zaye_upPower / 833.333333f);

    // Example: zaye_lightNum 1 lights _P slots 0-3 of five, so four Zaye charges are needed.
    for (int i = 0; i < 5; i++)
    {
      if (i < 4)
      {
        attachments.SpecialLights_Chack_P[i].SetActive(i < (4 - chack_lightNum));
        attachments.SpecialLights_Pekhe_P[i].SetActive(i < (4 - pekhe_lightNum));
      }
      attachments.SpecialLights_Zaye_P[i].SetActive(i < (5 - zaye_lightNum));
      attachments.SpecialLights_Arbade_P[i].SetActive(i < (5 - arbade_lightNum));
    }

  }

  /// <summary>
  /// Bullet hits cost 3 life, clamped at 0. Hits after death are ignored.
  /// </summary>
  private void BulletDamage()
  {
    Debug.Log("Damage from bullet");
    if (fighter.life <= 0) { return; }
    ObscuredInt BullteDamege = 3;

    fighter.life = Mathf.Max(0, fighter.life - BullteDamege);
    doNotGetHeated = false;

    FighterLifeBarDamage();
    Sound.Play(SoundsKinds.Hero_02);
    IsFighterDied();
  }

  /// <summary>
  /// Applies one enemy hit to the fighter. A matching block stops punches and gains a Chak charge,
  /// but kicks still do 2. Any hit that lands clears the special charges.
  /// </summary>
  public void Damage(Direction dir, Vector3 point, BeatingPart beatedPart)
  {
    if (oneTimeDamageMe) { return; }
    fighter.animator.SetBool("ComeOn", false);
    // A block works only if its height matches the attack's direction.
    ObscuredBool isGood = (mousePose == MousePose.Down_Block && dir == Direction.Down) || (mousePose == MousePose.Up_Block && dir == Direction.Up);
    oneTimeDamageMe = true;

    string MedalName = ObscuredPrefs.GetString("SuperPower");

    // Base damage is 3, or 2 with super power 0. A boss kick sets it to 4 either way.
    ObscuredInt dmg = 3;

    if (MedalName == MedalManager.SupePowerName(0))
    {
      dmg = 2;
    }

    if (enemyPunchDirection == BeatingPart.BossKick)
    {
      dmg = 4;
    }

    if (isGood)
    {
      Sound.Play(SoundsKinds.Block);
      fighter.animator.SetTrigger("block");
      fighter.block_Effect.transform.position = point;
      fighter.block_Effect.Play();
      specials.Chak++;
      ShowSpecial();

      // A blocked kick does 2; a blocked punch does nothing more.
      if (enemyPunchDirection == BeatingPart.BossKick) { dmg = 2; } else { return; }
    }

    enemy.blood_Effect.transform.position = point;
    enemy.blood_Effect.Play();

    Sound.Play(SoundsKinds.Beat);
    Invoke("HeroDamageSound", 0.3f);

    ResetAllSpecials();

    // Defender armour subtracts floor(power × 4), down to 0, and wears the item. Example: power
    // 0.5 turns 3 into 1.
    if (gameManager.accessory != null && gameManager.accessory.itemLife > 0)
    {
      if (gameManager.accessory.effects == ItemEffects.Defender)
      {
        ObscuredInt armorPower = Mathf.FloorToInt(gameManager.accessory.power * 4);
        dmg -= armorPower;
        if (dmg < 0) { dmg = 0; }
        Debug.Log("Defender power= " + armorPower);
        ui_assets.accessoryText.text = armorPower + " " + Fa.faConvert("زره");
        ui_assets.accessoryAnimator.SetTrigger("show");
        gameManager.accessory.Damage();
        if (gameManager.accessory.itemLife <= 0f)
        {
          foreach (GameObject g in attachments.accessory) { g.SetActive(false); }
        }
      }
    }

    fighter.life = Mathf.Max(0, fighter.life - dmg);
    doNotGetHeated = false;

    FighterLifeBarDamage();
    IsFighterDied();
    // The damage animation plays only while alive and not in a special.
    if (fighter.life > 0 && !isSpecial)
    {
      fighter.animator.SetFloat("damageDir", (int)dir);
      fighter.animator.SetTrigger("damage");
    }
  }

  /// <summary>
  /// At 0 life: slow motion at 0.3, the enemy's loop stops, and the game-over page appears 0.2 s
  /// later. ShowGameOverPage restores time scale. A non-lethal hit shakes the camera.
  /// </summary>
  private void IsFighterDied()
  {
    if (fighter.life <= 0f)
    {
      attachments.SpecialDeck.SetActive(false);

      Invoke("ShowGameOverPage", 0.2f);

      fighter.animator.SetTrigger("die");

      Sound.Play(SoundsKinds.EnemyDie);

      ActiveVideoRetryIcon();

      Time.timeScale = 0.3f;

      enemy.animator.SetTrigger("gameOver");

      CancelInvoke("ChangeState");

      gameOver = true;

      attachments.camAnimator.SetTrigger("die");

      if (gameManager.gameState == GameState.GunFight)
      {
        fighter.animator.SetTrigger("gunDie");
        fighter.animator.SetBool("Shoot", false);
      }
    }
    else
    {
      attachments.camAnimator.SetTrigger("shake");
      if (gameManager.gameState == GameState.GunFight)
      {
        fighter.animator.SetTrigger("gunDamage");
      }
    }
  }

  private void ShowGameOverPage()
  {
    ResetTimescale();
    ShopSystem.ShowGameOver(true);
  }

  /// <summary>
  /// Handles a kill when enemy life is exactly 0; earlier clamping makes any overkill reach 0. A
  /// kill counts the enemy, pays 2 coins outside detective mode plus 3 during a special, and starts
  /// slow motion, which ZoomBack later resets.
  /// </summary>
  private void DoEnemyDamage(Vector3 point)
  {
    if (enemy.life == 0)
    {
      enemyisDead = true;
      ResetEnemyTriggers();
      enemyCount++;
      enemyIsDead = true;
      enemy.animator.ResetTrigger("dizzy");

      // A technique kill keeps its own animation instead of the die trigger.
      if (specialKind != SpecialKinds.Technique) { enemy.animator.SetTrigger("die"); }

      enemy.die_Effect.transform.position = point;
      enemy.die_Effect.Play();
      attachments.coin.transform.position = point;
      if (!gameManager.isDetectiveMode)
      {
        ObscuredInt reward = 2;
        attachments.coin.Pool(reward);
        ObscuredInt savedReward = ObscuredPrefs.GetInt("HS_Coins");
        savedReward += reward;
        ObscuredPrefs.SetInt("HS_Coins", savedReward);
      }
      Sound.Play(SoundsKinds.EnemyDie);
      ResetEnemyTriggers();
      fighter.animator.SetTrigger("idle");
      fighter.animator.SetBool("haveToAct", false);
      attachments.camAnimator.SetTrigger("enemyDown");
      Time.timeScale = 0.3f;
      if (isSpecial)
      {
        specialNefleh++;
        ObscuredInt reward = 3;
        attachments.coin.Pool(reward);
        ObscuredInt savedReward = ObscuredPrefs.GetInt("HS_Coins");
        savedReward += reward;
        ObscuredPrefs.SetInt("HS_Coins", savedReward);
      }
    }
    else
    {
      attachments.camAnimator.SetTrigger("shake");
    }
  }

  /// <summary>
  /// Plays one of the SoundsKinds values 6, 7 or 8 at random.
  /// </summary>
  private void HeroDamageSound()
  {
    int soundIndex = UnityEngine.Random.Range(6, 9);
    Sound.Play((SoundsKinds)soundIndex);
  }

  public ObscuredInt EvidencePickedCount()
  {
    return gameEvidence;
  }

  /// <summary>
  /// Saves life as a fraction of 10 for GetHeroLife. Example: life 7 saves 0.7, which reloads as 70
  /// points plus the star bonus.
  /// </summary>
  private void SaveLife()
  {
    ObscuredFloat life = (fighter.life / 10f);
    ObscuredPrefs.SetFloat("heroLife", life);
  }

  public void GoHome()
  {
    ResetTimescale();
    SaveLife();
    ObscuredPrefs.SetString("targetLevel", "Home");
    Application.LoadLevel("Loading");
  }

  /// <summary>
  /// Resets saved life to full before reloading the level.
  /// </summary>
  public void RetryGame()
  {
    ResetTimescale();
    ObscuredPrefs.SetFloat("heroLife", 1f);
    Application.LoadLevel(Application.loadedLevel);
  }

  private void QuitGame()
  {
    SaveLife();
    Application.Quit();
  }

  public void GoStory()
  {
    ResetTimescale();
    ObscuredPrefs.SetString("targetLevel", "Home");
    SaveLife();
    Application.LoadLevel("Loading");
  }

  /// <summary>
  /// Two seconds after a hit, the enemy turns its guard toward the side it was hit from (1 after a
  /// Down hit, else 0), so repeat hits there get blocked.
  /// </summary>
  private void EnemyReaction()
  {
    CancelInvoke("EnemyReaction");

    int direction = 0;
    if (enemyBeatedDirection == Direction.Down) { direction = 1; }

    enemyDirectionTarget = direction;
    enemyDirectionState = (Direction)direction;
  }

  /// <summary>
  /// Called when a special ends. The next Combat frame applies end effects once, through
  /// oneTimeExitSpecial.
  /// </summary>
  public static void ExitSpecials()
  {
    isSpecial = false;
    oneTimeExitSpecial = true;
  }

  /// <summary>
  /// Applies a fighter hit to the enemy. Hits from the wrong body part, on a dead enemy or during a
  /// combo are ignored. Hits from the enemy's guard direction are blocked unless a special is
  /// running.
  /// </summary>
  public void Beat(Direction dir, Vector3 point, BeatingPart beatedPart)
  {
    if (beatedPart != fighterState) { return; }
    if (enemy.life <= 0) { return; }
    if (fighterDoingCombo) { return; }

    if (dir == enemyDirectionState && !isSpecial)
    {
      Sound.Play(SoundsKinds.Block);
      enemy.animator.SetTrigger("block");
      enemy.block_Effect.transform.position = point;
      enemy.block_Effect.Play();
    }
    else
    {
      // A hit during a special uses damage direction 2 in place of the hit's own direction.
      float damageDir = (int)dir;
      if (isSpecial) { damageDir = 2; }
      string MedalName = ObscuredPrefs.GetString("SuperPower");
      if (MedalName == MedalManager.SupePowerName(2))
      {
        enemy.life -= 2;
      }
      else
      {
        enemy.life -= 1;
      }
      // Hits landed after more than three hand states in a row charge Pekhe.
      if (comboTimer > 3)
      {
        specials.Pekhe++;
        ShowSpecial();
      }

      // Attacker items add floor(power × 10) and wear on each hit.
      if (gameManager.accessory != null && gameManager.accessory.itemLife > 0)
      {
        if (gameManager.accessory.effects == ItemEffects.Attacker)
        {
          ObscuredInt toolPower = Mathf.FloorToInt(gameManager.accessory.power * 10);
          enemy.life -= toolPower;
          ui_assets.accessoryText.text = toolPower + " " + Fa.faConvert("ابزار");
          ui_assets.accessoryAnimator.SetTrigger("show");
          Debug.Log("Accessory Power = " + gameManager.accessory.power + " ... Accessory Life = " + gameManager.accessory.itemLife);
          gameManager.accessory.Damage();
          if (gameManager.accessory.itemLife <= 0f)
          {
            foreach (GameObject g in attachments.accessory) { g.SetActive(false); }
          }
        }

        // Lucky items add floor(power × roll) for a roll in 0-10, and wear only on rolls above 7.
        // Example: power 0.5 with roll 8.3 adds 4 and wears the item.
        if (gameManager.accessory.effects == ItemEffects.LuckyItem)
        {
          float chance = UnityEngine.Random.Range(0f, 10f);
          ObscuredInt luckPower = Mathf.FloorToInt(gameManager.accessory.power * chance);
          enemy.life -= luckPower;
          ui_assets.accessoryText.text = luckPower + " " + Fa.faConvert("شانس");
          ui_assets.accessoryAnimator.SetTrigger("show");
          Debug.Log("Accessory Power = " + gameManager.accessory.power + " ... Accessory Life = " + gameManager.accessory.itemLife);
          if (chance > 7f) { gameManager.accessory.Damage(); }
          if (gameManager.accessory.itemLife <= 0f)
          {
            foreach (GameObject g in attachments.accessory) { g.SetActive(false); }
          }
        }
      }
      // Specials add 2, and 2 more with super power 3. Example: super power 3 in a special with no
      // item does 1 + 2 + 2 = 5.
      if (isSpecial)
      {
        enemy.life -= 2;
        if (MedalName == MedalManager.SupePowerName(3))
        {
          enemy.life -= 2;
        }
        enemy.slap_Effect.transform.position = point;
        enemy.slap_Effect.Play();
        Sound.Play(SoundsKinds.Slap);
      }
      else
      {
        enemy.blood_Effect.transform.position = point;
        enemy.blood_Effect.Play();
        Sound.Play(SoundsKinds.Enemy);
      }

      // Clamp before the bar update and the kill check, which tests for exactly 0.
      if (enemy.life < 0) { enemy.life = 0; }
      EnemyLifeBarDamage();
      DoEnemyDamage(point);

      if (enemy.life > 0 && !disableDamageAnimation)
      {
        enemy.animator.SetFloat("damageDir", damageDir);
        enemy.animator.SetTrigger("damage");
        enemyBeatedDirection = dir;
        // While dazed by Zaye, the enemy goes back to zayeBoodan after 1 s instead of turning its
        // guard.
        if (zayeTimer < 1) { Invoke("EnemyReaction", 2f); } else { Invoke("ToZayeBoodan", 1); }
      }
    }
  }

  private void ToZayeBoodan()
  {
    enemy.animator.SetBool("zayeBoodan", true);
  }

  /// <summary>
  /// The colour index counts lost life. Example: enemy life 6 uses lifeBar_color[4], and the bar
  /// shows 0.6.
  /// </summary>
  private void EnemyLifeBarDamage()
  {
    ObscuredInt enemyShowedLife = 10 - enemy.life;

    foreach (Image im in attachments.enemy_lifeBar_Star_effects) { im.color = attachments.lifeBar_color[enemyShowedLife]; }

    ObscuredFloat life = (enemy.life / 10f);

    enemy.life_Bar.SetTrigger("damage");
    enemy.life_Bar.SetFloat("life", life);
  }

  /// <summary>
  /// Display is capped at 10 life, so asset healing above 10 still shows a full bar. Example: life
  /// 7 uses lifeBar_color[3] and a bar of 0.7.
  /// </summary>
  private void FighterLifeBarDamage()
  {
    ObscuredInt firstHearts = Mathf.Min(fighter.life, 10);

    ObscuredInt actuallyFighterHearths = 10 - firstHearts;

    foreach (Image im in attachments.lifeBar_Star_effects) { im.color = attachments.lifeBar_color[actuallyFighterHearths]; }

    float life = (firstHearts / 10f);

    fighter.life_Bar.SetTrigger("damage");
    fighter.life_Bar.SetFloat("life", life);
  }

  /// <summary>
  /// Lets Update respawn the next enemy.
  /// </summary>
  public static void SlideDone()
  {
    canSpawnEnemy = true;
  }

  public static void ResetTimescale()
  {
    Time.timeScale = 1f;
  }

  /// <summary>
  /// Restores normal time after a kill's slow motion and moves on to the next enemy round.
  /// </summary>
  public static void ZoomBack()
  {
    ResetTimescale();
    me.Run();
  }

  /// <summary>
  /// Advances the round counter. In detective mode, when it reaches turnEnd, the fighter runs and
  /// the background slides, and respawning waits for SlideDone. Any other round restarts at once.
  /// </summary>
  void Run()
  {
    if (gameManager.GetOneTimeSuccess()) { return; }

    turn++;

    // Example: turnEnd starts at 4, so the fourth round slides, then turnEnd is drawn again from 3
    // to 5.
    if (turn == turnEnd && gameManager.isDetectiveMode)
    {
      fighter.animator.SetBool("run", true);
      attachments.background.SetTrigger("slide");
      coins.Slide();
      enemy.animator.transform.position = new Vector3(6, 0, 0);
      turn = 0;
      turnEnd = UnityEngine.Random.Range(3, 6);
    }
    else
    {
      Restart();
    }
  }

  private void ResetEnemyTriggers()
  {
    enemy.animator.ResetTrigger("damage");
    enemy.animator.ResetTrigger("attack");
    enemy.animator.ResetTrigger("kick");
  }

  public void GameOverTester()
  {
    fighter.life = 0;
    IsFighterDied();
  }

  /// <summary>
  /// Editor helper that fills one special's charge to its unupgraded threshold, or fills the
  /// technique timer.
  /// </summary>
  public void SpecialTester(int kind)
  {
    switch (kind)
    {
      case 0:
        specials.Chak = 4;
        break;
      case 1:
        specials.Pekhe = 4;
        break;
      case 2:
        specials.Zaye = 5;
        break;
      case 3:
        specials.Arbade = 5;
        break;
      case 4:
        Technique_Timer = Technique_periud;
        break;
    }

    ShowSpecial();
    ShowSpecialLights();
  }

  #region Film Burner

  /// <summary>
  /// Burning the film, saving life and flushing the prefs happen in this order so that both writes
  /// are saved.
  /// </summary>
  private void OnApplicationQuit()
  {
    BurnCurrentFilm();
    SaveLife();
    ObscuredPrefs.Save();
  }

  /// <summary>
  /// On quitting outside the editor, the current film part's stars are reset and the saved part
  /// index moves on by one, unless the level was completed and its part already saved.
  /// </summary>
  private void BurnCurrentFilm()
  {
    if (Application.isEditor || gameManager.levelIsComplete) { return; }
    ObscuredPrefs.SetInt("FilmBurned", 1);
    ObscuredInt currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart");
    ObscuredPrefs.SetInt("filmPartStars" + currentFilmPart, 0);
    ObscuredPrefs.SetInt("currentFilmPart", currentFilmPart + 1);
  }
  #endregion
}
