/*
 * Declares plain [Serializable] data holders that Unity can show and save as nested fields of
 * other components: a character's parts and stats, exploration and camera settings, UI references,
 * quest counters, shop UI references and move values. None of these types has behaviour of its
 * own; other scripts read and write their public fields. Most numeric values use ObscuredInt and
 * ObscuredFloat from the Anti-Cheat Toolkit, which keep the value obscured in memory while reading
 * like int and float. Field initializers only give defaults to new instances; values saved in a
 * scene or prefab replace them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Has no members, and none of the serializable classes below depend on it.
/// </summary>
public class Classes : MonoBehaviour
{

}


// Life
[Serializable]
public class Life
{
	/// <summary>
	/// Groups one character's animator, hit colliders, hand and foot reference objects, life bar,
	/// effect particles and numbers, so one instance describes that character in the inspector.
	/// </summary>
	public Animator animator;
	public BoxCollider body_Col;
	public SphereCollider head_Col;
	public GameObject EnemyLeftHandRef, EnemyRightHandRef;
	public GameObject EnemyLeftFootCol, EnemyRightFootCol;
	public Animator life_Bar;
	public ParticleSystem blood_Effect;
	public ParticleSystem slap_Effect, die_Effect, block_Effect;
	/// <summary>
	/// Each array lists alternative appearance objects of one kind; this class only stores the
	/// candidates.
	/// </summary>
	public GameObject[] mustash, hair, hat, head;
	public ObscuredInt life = 10, WalkSpeed = 2, ChangeStateSmooth = 7;
}

// ExploreSetting
[Serializable]
public class ExploreSetting
{
    /// <summary>
    /// Exploration settings: stair, lock, elevator and fight-spot objects, candidate spawn
    /// positions and camera values for each mode.
    /// </summary>
    public StairSelector[] stairSelector;
	public Animator lockAnim;
    public SpriteRenderer lockRenderer;
    public Sprite lockSprite, keySprite;
	public GameObject[] fightSpot;
    public Transform EndGame;
    /// <summary>
    /// Starts true, so a new instance allows walking until some code clears it.
    /// </summary>
    public bool canWalk = true;
    /// <summary>
    /// Candidate world positions for keys and for three separate groups of evidence.
    /// </summary>
    public Vector3[] keySpots, evidenceSpots1, evidenceSpots2, evidenceSpots3;
    public ObscuredInt[] evidenceRandomPose;
    public BoxCollider wallDetector;
    public GameObject[] DetailsGraphic;
    public Elevator[] elevators;
	public ObscuredFloat exploringCamPose = 5.5f, gunFightCamPose = 1f, lockAnimPose = 2f;
    [Header("***************A***************")]
	public ParticleSystem punchFromBehindEffect;
    public bool sneaking;
    public GameObject generadeUI;
    public bool goToCar;
    public Vector3 carPose;
    public ObscuredFloat elevatorUpSpeed = 5,elevatorDownSpeed= 7;

}


[Serializable]
public class Settings
{
	/// <summary>
	/// The combat reset and reverse defaults differ in x (0.24 and -0.4), but the two gun-fight
	/// defaults are identical, so only inspector values can make those two differ.
	/// </summary>
	public Vector3 combatCamResetPose = new Vector3(0.24f, 0.37f, 0f);
    public Vector3 combatCamPoseReverse = new Vector3(-0.4f, 0.37f, 0f);
    public Vector3 targetCamHolderPose = new Vector3(0f, 0f, 0f);
	public Vector3 gunFightCamResetPose = new Vector3(0.7f, 0.37f, 0f), gunFightCamReversePose = new Vector3(0.7f, 0.37f, 0f);
	/// <summary>
	/// ObscuredInt converts implicitly to int wherever these are read.
	/// </summary>
	public ObscuredInt exploreRunSpeed = 10, exploreSmooth = 5, exploreWalkSpeed = 3, cameraSmooth = 10;
	public ObscuredFloat targetSpeed = 0f, currentSpeed;
}

[Serializable]
public class UiSets
{
	/// <summary>
	/// UI roots for each mode, plus one Animator per star slot and per key slot.
	/// </summary>
	public GameObject specials, fighterLifeBar, enemyLifeBar, horizontalCenterArrows;
    public GameObject[] BackGrounds;
    public GameObject exploreUi;
    public Animator[] starsUi, keysUi;
}

[Serializable]
public class Attitude
{
	/// <summary>
	/// A name paired with one obscured integer.
	/// </summary>
	public string name;
	public ObscuredInt values;
}

[Serializable]
public class Attachments
{
    /// <summary>
    /// Scene references shared by game scripts: UI, camera, touch guides, particles, special
    /// buttons and lights, and gun objects.
    /// </summary>
    public GameObject[] TestTools;
    public GameObject[] accessory;
    /// <summary>
    /// The CoinPooler below, which scatters coin bodies and credits their count to the score after
    /// a delay.
    /// </summary>
    public CoinPooler coin;
	public RectTransform horizontalLine,mouseLine;
	public Text ResumeText;
	public CanvasScaler canvasScaler;
    public Image[] lifeBar_Star_effects, enemy_lifeBar_Star_effects;
    public Color[] lifeBar_color;
    public Transform camHolder;
    public Animator camAnimator;
    public Animator notEnoughMoneyAlert;

    public Animator touchGuideUpRight;
    public Animator touchGuideDownRight;
    public Animator touchGuideUpLeft;
    public Animator touchGuideDownLeft;

    public Animator fader;
    public Animator introClapper;
    public Animator background;

	// Particles
	public ParticleSystem reborn_effects;
	public ParticleSystem pekheEffect, arbadeEffect, zayeEffect,screamEffect,jokerEffect,shameEffect,filmNoise,fireGun;

    public GameObject[] clapper;
    public GameObject SpecialDeck,introPanel;
    public AudioSource introMusic;

    /// <summary>
    /// One button, image and light set for each special; the suffixes match the fields of Specials.
    /// </summary>
    public GameObject   SpecialButton_Chack,
                        SpecialButton_Pekhe,
                        SpecialButton_Zaye,
                        SpecialButton_Arbade,
                        SpecialButton_Technique,
						SpecialButton_Assets;

    public Image SpecialImage_Chack, 
                SpecialImage_Pekhe,
                SpecialImage_Zaye,
                SpecialImage_Arbade,
                SpecialImage_Technique,
				SpecialImage_TechniqueBack,
                SpecialImage_Assets,
				SpecialImage_AssetsBack;
	              
	public GameObject[]     SpecialLights_Chack,
							SpecialLights_Pekhe,
							SpecialLights_Zaye,
							SpecialLights_Arbade;

	/// <summary>
	/// A second light set, parallel to the arrays above.
	/// </summary>
	public GameObject[]     SpecialLights_Chack_P,
							SpecialLights_Pekhe_P,
							SpecialLights_Zaye_P,
							SpecialLights_Arbade_P;

	public GameObject[] FreeCoinsIcon;
    public Text moviesCount_Text;
    public Text introLevelText;
    public ObscuredFloat screenTouchMid = 1.7f;

    public Transform rightHandPose;

    // guns
    public Transform fighter;
    public Rigidbody[] bullete;
    public ParticleSystem gunEffect, enemygunEffect;
    public SetPieceTtrigger[] setPieces;
    public GameObject gun;
}

[Serializable]
public class QuestTester
{
	/// <summary>
	/// Both fields are created inline, so they are non-null in a new instance even before the
	/// inspector assigns values.
	/// </summary>
	public QuestItem kick = new QuestItem();
	public QuestItem pistol = new QuestItem();
}

[Serializable]
public class QuestItem
{
	/// <summary>
	/// Plain bool and int, unlike most numbers in this file, so these are kept without obscuring.
	/// </summary>
	public bool inProgress;
	public int count;
	public int storedFighterLife;
}

[Serializable]
public class UI_Assets
{
    // *************** Main
    public Image chack,
                pekhe,
                zaye,
                arbade,
                Technique,
                TechniqueFill,
                assetFill;

    /// <summary>
    /// Every object of each shop category, so code can toggle a whole category at once.
    /// </summary>
    public GameObject[] assetAllObjects;
    public GameObject[] techniqueAllObjects;

	public Sprite frame_On, frame_Off;
	public Text chach_text,pekhe_text,zaye_text,arbade_text,technique_text,asset_Text,accessoryText;
	public Animator accessoryAnimator;
    /// <summary>
    /// Text colours for the on and off states, matching frame_On and frame_Off.
    /// </summary>
    public Color text_on, text_off;
	public GameObject introButton, introClapper;

	public Text criticalMessage;
	public Text questDoneMessage;
    public Text gameLevelMessage;

    // Medals
    public GameObject[] medals,medals_GameOver;
    public GameObject medalHolder,medalHolder_GameOver;

	public RectTransform enemyLifeRect, fighterLifeRect, firstEnemyLifeRect, firstFighterLifeRect;
}

[Serializable]
public class Specials
{
    /// <summary>
    /// One obscured counter per special.
    /// </summary>
    public ObscuredInt Chak, Pekhe, Zaye, Arbade;
}

[Serializable]
public class MovesBuffer
{
    /// <summary>
    /// Damage and block values for up moves and down moves.
    /// </summary>
    public ObscuredInt Up_damage;
    public ObscuredInt Up_Block;
    public ObscuredInt Down_damage;
    public ObscuredInt Down_Block;
}
