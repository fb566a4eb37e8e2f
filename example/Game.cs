// Scene builders for the levels played by the fighter: Game (the melee fight level) and
// TutorialGame (the map sends a first fight there; the code has no other tutorial level, so it is
// the same level). The animator controllers' state machine behaviours and the life-bar colours are
// the scene's data in 002_Examples/data/Game.json; the states themselves come from the host's
// `anim` command, as Unity's animation system would enter them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    class LevelData { public Dictionary<string, JsonElement> animators; public JsonElement lifeBar_color; }

    static void Game() => FightLevel();

    /// <summary>The fight level: GameManager, the fighter tagged Player with its hero, an enemy per
    /// EnemyKind, their hit colliders, the coin pool, the camera and the sounds.</summary>
    static Fighter FightLevel()
    {
        var data = Data<LevelData>("Game");
        var camera = Make<Camera>("Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 1, -10);
        var camAnimator = camera.gameObject.AddComponent<Animator>();
        Controller(camAnimator, data.animators["Camera"]);

        var manager = Make<GameManager>("GameController");
        manager.sceneCamera = camera;
        var fighter = Make<Fighter>("Player", null, "Player");
        manager.fighter = fighter;
        manager.items = Items().ToArray();
        manager.activeQuest = new GameObject[4];
        QuestPanels(manager);

        fighter.gameManager = manager;
        var hero = Child("Hero", fighter.transform).AddComponent<Animator>();
        Controller(hero, data.animators["Hero"]);
        fighter.fighter.animator = hero;
        fighter.fighter.head_Col = Collider<SphereCollider>("Hero_Head", hero.transform, "MyHead");
        fighter.fighter.body_Col = Collider<BoxCollider>("Hero_Body", hero.transform, "MyMid");
        fighter.fighterColliders = new Collider[] { fighter.fighter.head_Col, fighter.fighter.body_Col };
        foreach (var (name, part) in new[] { ("Hero_RightHand", BeatingPart.RightHand), ("Hero_LeftHand", BeatingPart.LeftHand) })
            Hand(name, hero.transform, fighter, part, false);

        fighter.enemyParts = System.Enum.GetNames(typeof(EnemyKind)).Select(kind =>
        {
            var body = Child(kind, null).AddComponent<Animator>();
            body.transform.position = new Vector3(7, 0, 0);
            Controller(body, data.animators["Enemy"]);
            return new EnemyParts
            {
                animator = body,
                head_Col = Collider<SphereCollider>(kind + "_Head", body.transform, "Head"),
                body_Col = Collider<BoxCollider>(kind + "_Body", body.transform, "Mid"),
                EnemyRightHandRef = Hand(kind + "_RightHand", body.transform, fighter, BeatingPart.RightHand, true),
                EnemyLeftHandRef = Hand(kind + "_LeftHand", body.transform, fighter, BeatingPart.LeftHand, true),
                EnemyRightFootRef = Hand(kind + "_RightFoot", body.transform, fighter, BeatingPart.BossKick, true),
                EnemyLeftFootRef = Hand(kind + "_LeftFoot", body.transform, fighter, BeatingPart.BossKick, true),
            };
        }).ToArray();
        fighter.enemy.animator = fighter.enemyParts[0].animator;
        fighter.enemy.life_Bar = Child("EnemyLifeBar", fighter.transform).AddComponent<Animator>();
        fighter.fighter.life_Bar = Child("HeroLifeBar", fighter.transform).AddComponent<Animator>();
        fighter.enemy.head = new GameObject[1];
        fighter.enemy.mustash = fighter.enemy.hair = fighter.enemy.hat = new GameObject[2];

        var a = fighter.attachments;
        a.camAnimator = camAnimator;
        a.camHolder = camera.transform;
        a.accessory = new GameObject[2];
        a.clapper = new GameObject[2];
        a.lifeBar_color = (Color[])Value(typeof(Color[]), data.lifeBar_color, null);
        a.lifeBar_Star_effects = new Image[1];
        a.enemy_lifeBar_Star_effects = new Image[1];
        a.SpecialLights_Chack = new GameObject[4];
        a.SpecialLights_Pekhe = new GameObject[4];
        a.SpecialLights_Zaye = new GameObject[5];
        a.SpecialLights_Arbade = new GameObject[5];
        a.SpecialLights_Chack_P = new GameObject[4];
        a.SpecialLights_Pekhe_P = new GameObject[4];
        a.SpecialLights_Zaye_P = new GameObject[5];
        a.SpecialLights_Arbade_P = new GameObject[5];
        a.canvasScaler = Make<CanvasScaler>("Canvas");
        a.canvasScaler.referenceResolution = new Vector2(1920, 1080);
        fighter.ui_assets.medals = new GameObject[4];
        fighter.ui_assets.medals_GameOver = new GameObject[4];
        fighter.ui_assets.assetAllObjects = new GameObject[1];
        fighter.ui_assets.techniqueAllObjects = new GameObject[1];
        fighter.uiSets.BackGrounds = new GameObject[2];
        fighter.uiSets.starsUi = new Animator[3];
        fighter.uiSets.keysUi = new Animator[1];
        fighter.startGameExtras = new GameObject[1];

        var pool = a.coin = fighter.coins = Make<CoinPooler>("CoinPool");
        pool.gameManager = manager;
        pool.coins = Enumerable.Range(0, 5).Select(i =>
        {
            var coin = Make<Coins>("Coin" + i, pool.transform);
            coin.rigid = coin.gameObject.AddComponent<Rigidbody2D>();
            coin.gameObject.AddComponent<Collider2D>();
            Fill(coin, coin.transform);
            return coin.rigid;
        }).ToArray();
        fighter.groundTest = Make<GroundTest>("GroundTest");
        fighter.groundTest.character = fighter.transform;
        fighter.groundTest.gameManager = manager;

        Sounds();
        var gunSound = Make<SoundGun>("SoundGun");
        gunSound.clips = new AudioSource[3];
        Fill(gunSound, gunSound.transform);

        Fill(fighter, fighter.transform);
        Fill(manager, manager.transform);
        return fighter;
    }

    /// <summary>The level's sound player: a source for each of the 32 clips Sound.Play indexes.</summary>
    static void Sounds()
    {
        var sound = Make<Sound>("Sound");
        sound.clips = new AudioSource[32];
        Fill(sound, sound.transform);
    }

    /// <summary>GameManager's quest panels, each an object of its own: the clapper, the success panel
    /// (GameManager's Success object), the in-game goals and the pause panel.</summary>
    static void QuestPanels(GameManager manager)
    {
        manager.questText = new[] { "Clapper", "Success", "Ingame", "Pause" }.Select(name =>
        {
            var quest = new QuestTexts { name = name };
            Fill(quest, Child(name, manager.transform).transform);
            return quest;
        }).ToList();
        manager.Success = manager.questText[1].mainQuest_Star.transform.parent.gameObject;
    }

    /// <summary>A hit collider of the scene, tagged as the fight scripts look for it.</summary>
    static T Collider<T>(string name, Transform parent, string tag) where T : Collider, new()
    {
        var collider = Make<T>(name, parent, tag);
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>A hand or foot: its trigger collider and the PartCollider that reports its hits.</summary>
    static GameObject Hand(string name, Transform parent, Fighter fighter, BeatingPart part, bool isEnemy)
    {
        var hand = Make<PartCollider>(name, parent);
        hand.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        hand.fighter = fighter;
        hand.part = part;
        hand.isEnemy = isEnemy;
        return hand.gameObject;
    }

    /// <summary>An animator controller's state machine behaviours: per state, each behaviour by its
    /// type name with the values set on it in the Inspector.</summary>
    static void Controller(Animator animator, JsonElement states)
    {
        foreach (var state in states.EnumerateObject())
            foreach (var entry in state.Value.EnumerateArray())
                foreach (var behaviour in entry.EnumerateObject())
                    animator.AddBehaviour((StateMachineBehaviour)Apply(System.Activator.CreateInstance(typeof(Fighter).Assembly.GetType(behaviour.Name)), behaviour.Value), state.Name);
    }
}
