/*
 * Tests for the fight level, driven only by scripted input: screen touches, the animator state
 * each actor enters, trigger contacts between named colliders, and steps in frames or seconds.
 * LevelIn boots the game, sets a kill quest of two and full hero life, applies any key=value int
 * prefs and loads the scene. It then taps the intro and, in the Game scene, waits three seconds
 * for the first enemy. The helpers build punches, knockouts, specials and enemy hits from these
 * steps. Tests read the Fighter, the GameManager and ObscuredPrefs. Run is also used by the face
 * tests.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The fight level (JOBS L1–L3, F1–F6), driven through the Game scene as the example drives it:
/// touches, the animator states the animation system would enter and the hits the physics would report.</summary>
public class FightTests : GameTest
{
    /// <summary>A film part of the fight kind after the boot, with the prefs a test gives ("key=value"
    /// ints); the intro is tapped and the first enemy has walked up.</summary>
    internal static Fighter Level(params string[] prefs) => LevelIn("Game", prefs);

    /// <summary>
    /// Only the Game scene gets the three-second wait for the enemy to walk up; any other scene
    /// returns as soon as play starts.
    /// </summary>
    internal static Fighter LevelIn(string scene, params string[] prefs)
    {
        Boot();
        ObscuredPrefs.SetInt("questKind0", (int)QuestKind.Kill);
        ObscuredPrefs.SetInt("questCount0", 2);
        ObscuredPrefs.SetFloat("heroLife", 1f);
        // Each pref is split at '=' and its value parsed as an int. An entry with no '=' or with a
        // non-integer value throws before the scene loads.
        foreach (var kv in prefs.Select(p => p.Split('='))) ObscuredPrefs.SetInt(kv[0], int.Parse(kv[1]));
        Run("load " + scene);
        Run("send Player StartGame");
        if (scene == "Game") Host.Seconds(3f);
        return Get<Fighter>("Player");
    }

    /// <summary>
    /// Program.Words splits the command into words, and Program.Run carries it out.
    /// </summary>
    internal static void Run(string command) => Program.Run(Program.Words(command));

    /// <summary>A tap on the enemy's half, high or low, and the punch it plays, hitting the enemy's head or body.</summary>
    static void Punch(bool high, string enemy = "Jahel")
    {
        // x = 1500 is on the enemy's half of the screen. y = 600 aims high and y = 200 aims low.
        // Touches at x = 300 in other tests hold the block.
        Run($"touch 1500 {(high ? 600 : 200)}");
        Run("anim Hero PunchRight");
        // The contact names are built from the enemy's name, so the same helper hits Jahel, OO7 or
        // any other named enemy.
        Run($"trigger Hero_RightHand {enemy}_{(high ? "Head" : "Body")}");
        Run("anim Hero Guard");
        Run("release");
        // The 0.8 s gap is longer than the 0.7 s that counts punches as quick, so this helper
        // never charges Pekhe by itself.
        Host.Seconds(0.8f);
    }

    /// <summary>Punches high and low in turn until the enemy is down.</summary>
    static void Knockout(Fighter fighter)
    {
        // Alternates high and low so punches reach whichever side is unguarded. The 60-punch cap
        // keeps a fight that never ends from looping forever, and the assert then fails.
        for (int i = 0; i < 60 && fighter.enemy.life > 0; i++) Punch(i % 2 == 0);
        Assert.Equal(0, (int)fighter.enemy.life);
    }

    /// <summary>A special's button, started on the next frame, and its animation played out.</summary>
    static void FireSpecial(int kind)
    {
        // The special starts one frame after the button press, so a single frame runs before its
        // animation is played out.
        Run("send Player Special_Button " + kind);
        Run("frames 1");
        Run("anim Hero Special");
        Run("anim Hero Guard");
    }

    /// <summary>The enemy's punch landing on the hero's head or body while the player holds (or not) the block.</summary>
    static void EnemyPunch(bool high, string enemy = "Jahel")
    {
        // The extra word marks this state as an attack, which turns off the enemy's body collider
        // for the length of the punch.
        Run($"anim {enemy} PunchRight attacking");
        Run($"trigger {enemy}_RightHand Hero_{(high ? "Head" : "Body")}");
        Run($"anim {enemy} Idle");
    }

    [Fact]
    public void The_level_starts_with_its_quest_panels_the_selected_items_and_no_run_coins()
    {
        // Built by hand rather than with Level, so the assertions see the scene just after
        // loading, before the intro is tapped.
        Boot();
        ObscuredPrefs.SetInt("questKind0", (int)QuestKind.Chack);
        ObscuredPrefs.SetInt("questCount0", 3);
        ObscuredPrefs.SetInt("HS_Coins", 40);
        foreach (var id in new[] { "Lock", "Ring" })
        {
            ObscuredPrefs.SetInt(id + "owned", 1);
            ObscuredPrefs.SetInt(id + "selected", 1);
            ObscuredPrefs.SetFloat(id + "life", 1f);
        }
        Run("load Game");
        var manager = Get<GameManager>("GameController");
        var fighter = manager.fighter;
        // Loading the level sets HS_Coins from 40 to 0, so each run counts its coins from zero.
        Assert.Equal(0, ObscuredPrefs.GetInt("HS_Coins"));
        Assert.Equal(StoryManager.ChangeTitle(QuestKind.Chack, 3), manager.questText[2].mainQuest.text);
        Assert.False(manager.questText[2].mainQuest.gameObject.activeSelf);
        Assert.Equal(StoryManager.ChangeHint(QuestKind.Chack), manager.questText[0].questHint.text);
        Assert.True(manager.activeQuest[0].activeSelf);
        // Lock is taken as the technique, with a 50 s period. Of the two accessories on the hero,
        // index 1 is shown and index 0 is not.
        Assert.Equal("Lock", manager.technique.id);
        Assert.Equal(50f, (float)fighter.Technique_periud);
        Assert.True(fighter.attachments.accessory[1].activeSelf);
        Assert.False(fighter.attachments.accessory[0].activeSelf);
        Assert.True(fighter.ui_assets.introClapper.activeSelf);
        Assert.Equal("+ 0", manager.scoreBoard.text);
    }

    [Fact]
    public void The_intro_starts_the_fight_the_hero_gets_life_from_his_bar_and_stars_and_enemies_follow_the_pattern()
    {
        // Pattern value 1 puts Boos1 first in place of Jahel. The other tests show that value 2
        // brings OO7.
        var fighter = Level("EnemyPattern_0=1", "EnemyPattern_1=2", "level=2", "LevelStar1=3", "LevelStar2=3");
        Assert.False(fighter.attachments.introPanel.activeSelf);
        Assert.Equal(10, (int)fighter.fighter.life);
        Assert.True(Obj("Boos1").activeSelf);
        Assert.False(Obj("Jahel").activeSelf);
        // During the three-second wait the boss walked in to below x = 2.1.
        Assert.True(Obj("Boos1").transform.position.x < 2.1f);
    }

    [Fact]
    public void Punches_land_on_the_unguarded_side_a_kill_pays_two_coins_and_the_camera_brings_the_next_enemy()
    {
        var fighter = Level("EnemyPattern_1=2");
        Punch(true);
        Punch(false);
        // Of the high and low punches, one lands on the unguarded side, taking the enemy from 10
        // to 9.
        Assert.Equal(9, (int)fighter.enemy.life);
        // While the enemy punches, his body's collider is off and a punch passes through.
        Run("touch 1500 200");
        Run("anim Hero PunchRight");
        Run("anim Jahel PunchRight attacking");
        Run("trigger Hero_RightHand Jahel_Body");
        Run("anim Jahel Idle");
        Run("anim Hero Guard");
        Run("release");
        Assert.Equal(9, (int)fighter.enemy.life);
        Knockout(fighter);
        // One kill pays two coins: coin objects 0 and 1 are shown, object 2 is not, and HS_Coins
        // reads 2.
        Assert.Equal(1, (int)fighter.enemyCount);
        Assert.Equal(2, ObscuredPrefs.GetInt("HS_Coins"));
        Assert.True(fighter.coins.coins[1].gameObject.activeSelf);
        Assert.False(fighter.coins.coins[2].gameObject.activeSelf);
        Run("collide Coin0 CoinPool");
        Assert.True(fighter.coins.coins[0].GetComponent<Coins>().sound.isPlaying);
        // A kill slows time to 0.3. The camera's EnemyDown-to-Idle sequence brings it back to 1
        // and brings on OO7 at life 10.
        Assert.Equal(0.3f, Time.timeScale);

        Run("anim Camera EnemyDown");
        Run("anim Camera Idle");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10, (int)fighter.enemy.life);
        Assert.True(Obj("OO7").activeSelf);
        // Two seconds later the scoreboard shows the run's two coins and coin 0 is hidden again.
        Host.Seconds(2f);
        Assert.Equal("+ 2", Get<GameManager>("GameController").scoreBoard.text);
        Assert.False(fighter.coins.coins[0].gameObject.activeSelf);
    }

    [Fact]
    public void After_a_kill_the_background_slide_lets_the_next_enemy_come()
    {
        var fighter = Level();
        Knockout(fighter);
        Host.Seconds(1f);
        Assert.Equal(0, (int)fighter.enemy.life);
        // The camera's Slide-to-Idle sequence brings the next enemy in the same way EnemyDown
        // does.
        Run("anim Camera Slide");
        Run("anim Camera Idle");
        Assert.Equal(10, (int)fighter.enemy.life);
    }

    [Fact]
    public void An_enemy_hit_costs_three_a_matching_block_stops_it_and_charges_chak_and_a_defender_takes_some()
    {
        var fighter = Level();
        EnemyPunch(true);
        // Each unguarded enemy hit costs three: 10, then 7, then 4.
        Assert.Equal(7, (int)fighter.fighter.life);
        EnemyPunch(true);
        Assert.Equal(4, (int)fighter.fighter.life);

        // A touch at (300, 600) holds a high block. It stops the head punch, but a body punch
        // still costs three, taking life from 4 to 1.
        Run("touch 300 600");
        EnemyPunch(true);
        Assert.Equal(4, (int)fighter.fighter.life);
        EnemyPunch(false);
        Assert.Equal(1, (int)fighter.fighter.life);
        Run("release");

        ObscuredPrefs.SetInt("Jacketowned", 1);
        ObscuredPrefs.SetInt("Jacketselected", 1);
        ObscuredPrefs.SetFloat("Jacketlife", 1f);
        // With the Jacket worn, a body hit costs two (10 to 8), and the jacket's own life drops
        // from 1 to 0.95.
        fighter = Level();
        EnemyPunch(false);
        Assert.Equal(8, (int)fighter.fighter.life);
        Assert.Equal(0.95f, ObscuredPrefs.GetFloat("Jacketlife"), 3);
    }

    [Fact]
    public void The_boss_kick_costs_four_and_two_even_blocked_and_the_gunmans_drawn_pistol_kills()
    {
        var fighter = Level("EnemyPattern_0=1");
        // The boss's decision loop picks a kick now and then; the animator plays it.
        void Kick(string hit)
        {
            Host.Triggers.Clear();
            // Waits up to 40 simulated seconds for the boss to choose a kick, so the test does not
            // depend on the exact tick it comes on.
            for (int tick = 0; tick < 40 && !Host.Triggers.Contains("Boos1: kick"); tick++) Host.Seconds(1f);
            Run("anim Boos1 Kick");
            if (hit != null) Run($"trigger Boos1_{hit} Hero_Head");
            Run("anim Boos1 Idle");
        }
        Kick(null);
        // A kick that touches nothing costs no life and adds one to the kick count. A kick that
        // lands leaves the count at 1.
        Assert.Equal(10, (int)fighter.fighter.life);
        Assert.Equal(1, fighter.quest.kick.count);
        Kick("RightFoot");
        // A landed kick costs four (10 to 6). Under the high block it still costs two (6 to 4).
        Assert.Equal(6, (int)fighter.fighter.life);
        Assert.Equal(1, fighter.quest.kick.count);
        Run("touch 300 600");
        Kick("LeftFoot");
        Assert.Equal(4, (int)fighter.fighter.life);

        // A draw cut short by the hero's hit holsters the gun; a draw that goes on to the shot kills.
        fighter = Level("EnemyPattern_0=2");
        Run("anim OO7 PistolDraw");
        Punch(true, "OO7");
        Punch(false, "OO7");
        Run("anim OO7 Idle");
        // Hitting OO7 during the draw counts one pistol event, and the state goes back to Idle
        // without a shot.
        Assert.Equal(1, fighter.quest.pistol.count);
        Run("anim OO7 PistolDraw");
        Run("anim OO7 PistolShoot");
        // The shot is not instant: life is still 10 at PistolShoot and reaches 0 0.4 s later.
        Assert.Equal(10, (int)fighter.fighter.life);
        Host.Seconds(0.4f);
        Assert.Equal(0, (int)fighter.fighter.life);
    }

    [Fact]
    public void Swipes_jump_sit_flee_back_and_call_the_enemy_on_and_a_held_back_drag_makes_him_mock()
    {
        var fighter = Level();
        void Swipe(float x, float y)
        {
            // Every swipe starts at (900, 400). Up is a jump, down a sit, left a flee back, and
            // right calls the enemy on, which raises "Jahel: attack".
            Run("touch 900 400");
            Run($"touch {x} {y}");
            Run("release");
            Run("anim Hero Guard");
        }
        Swipe(900, 700);
        Swipe(900, 100);
        Swipe(500, 400);
        Host.Triggers.Clear();
        Swipe(1300, 400);
        Assert.Equal(1, (int)fighter.JumpCount());
        Assert.Equal(1, (int)fighter.sitCount);
        Assert.Equal(1, (int)fighter.FleeBackCount());
        Assert.Equal(1, (int)fighter.ComeOnCount());
        Assert.Contains("Jahel: attack", Host.Triggers);

        // A drag to the left held for 6.5 s lets the enemy land a hit (10 to 8), and afterwards
        // DoNotGetHeated is false.
        Run("touch 900 400");
        Run("touch 500 400");
        Host.Seconds(6.5f);
        Assert.Equal(8, (int)fighter.fighter.life);
        Assert.False(fighter.DoNotGetHeated());
    }

    [Fact]
    public void Specials_charge_from_play_fire_from_their_buttons_and_feed_each_other()
    {
        var fighter = Level();
        Run("touch 300 600");
        // Four blocked head punches light the Chack button.
        for (int i = 0; i < 4; i++) EnemyPunch(true);
        Run("release");
        Assert.True(fighter.attachments.SpecialButton_Chack.activeSelf);
        Run("send Player Special_Button 0");
        Run("frames 1");
        Assert.Equal(1, (int)fighter.ChackCount());
        // isSpecial is static. It is true while the special plays and false again once the hero is
        // back in Guard.
        Assert.True(Fighter.isSpecial);
        Assert.False(fighter.attachments.SpecialButton_Chack.activeSelf);
        Run("anim Hero Special");
        Run("anim Hero Guard");
        Assert.False(Fighter.isSpecial);
        // The finished Chack lights the first Zaye light, so one special charges another.
        Assert.True(fighter.attachments.SpecialLights_Zaye[0].activeSelf);

        // Quick punches (under 0.7 s apart) charge Pekhe from the fourth on.
        for (int i = 0; i < 6; i++)
        {
            // These six punches skip Punch's 0.8 s wait, so they fall within the quick-punch
            // window.
            Run("touch 1500 600");
            Run("anim Hero PunchRight");
            Run($"trigger Hero_RightHand Jahel_{(i % 2 == 0 ? "Head" : "Body")}");
            Run("anim Hero Guard");
            Run("release");
        }
        Assert.True(fighter.attachments.SpecialLights_Pekhe[0].activeSelf);
    }

    [Fact]
    public void Special_thresholds_drop_with_upgrades_and_the_technique_and_asset_come_with_their_timers()
    {
        ObscuredPrefs.SetFloat("Tealife", 1f);
        var fighter = Level("upgrade_chack=1700", "Lockowned=1", "Lockselected=1", "Teaowned=1", "Teaselected=1");
        Run("touch 300 600");
        EnemyPunch(true);
        // With upgrade_chack at 1700, the Chack button is lit after the second blocked punch.
        Assert.False(fighter.attachments.SpecialButton_Chack.activeSelf);
        EnemyPunch(true);
        Assert.True(fighter.attachments.SpecialButton_Chack.activeSelf);
        Run("release");

        // The asset is ready after 10 s and heals by its power; the technique after its period, and
        // strikes by its power when it ends.
        Assert.False(fighter.attachments.SpecialButton_Assets.activeSelf);
        // Together with the three seconds spent in LevelIn, this makes the ten seconds the asset
        // needs.
        Host.Seconds(7f);
        Assert.True(fighter.attachments.SpecialButton_Assets.activeSelf);
        FireSpecial(5);
        // Button 5 is the asset. Tea raises life from 10 to 12 and its stored life drops from 1 to
        // 0.
        Assert.Equal(12, (int)fighter.fighter.life);
        Assert.Equal(0f, ObscuredPrefs.GetFloat("Tealife"));
        Assert.True(fighter.UseAsset());
        Assert.False(fighter.attachments.SpecialButton_Technique.activeSelf);
        // 3 + 7 + 40 = 50 s, which is Lock's technique period. Button 4 fires the technique, which
        // takes the enemy to 4.
        Host.Seconds(40f);
        Assert.True(fighter.attachments.SpecialButton_Technique.activeSelf);
        FireSpecial(4);
        Assert.Equal(4, (int)fighter.enemy.life);
        Assert.Equal(1, (int)fighter.TechniqueCount());
    }

    [Fact]
    public void Dying_shows_the_game_over_page_and_a_film_revives_the_hero()
    {
        var fighter = Level();
        for (int i = 0; i < 4; i++) EnemyPunch(true);
        // Four unblocked head hits go 10, 7, 4, 1, and the last one stops at 0 rather than going
        // below it.
        Assert.Equal(0, (int)fighter.fighter.life);
        Assert.Equal(0.3f, Time.timeScale);
        Host.Triggers.Clear();
        Host.Seconds(1f);
        // One second after death the game-over page shows and normal time speed returns.
        Assert.Contains("p_GameOver: show=True", Host.Triggers);
        Assert.Equal(1f, Time.timeScale);

        // With films available, Use_MOVIE leaves movie at 11 and revives the hero at 10. With
        // movie at 0, the second call leaves life at 3.
        Run("send GameController Use_MOVIE");
        Assert.Equal(11, ObscuredPrefs.GetInt("movie"));
        Assert.Equal(10, (int)fighter.fighter.life);
        ObscuredPrefs.SetInt("movie", 0);
        fighter.fighter.life = 3;
        Run("send GameController Use_MOVIE");
        Assert.Equal(3, (int)fighter.fighter.life);
    }

    [Fact]
    public void A_rewarded_video_reloads_the_level_once_and_done_level_goes_home()
    {
        Level();
        Run("send GameController FreeCoin");
        Assert.Equal(1f, ObscuredPrefs.GetFloat("heroLife"));
        // FreeCoin keeps the stored heroLife at 1, and the Game scene reloads on the next frame
        // with the hero at 10.
        Host.Frame();
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(10, (int)Get<Fighter>("Player").fighter.life);
        Assert.True(GameManager.OneTimeDead == false);

        // DoneLevel sets the target to Home and goes through the Loading scene.
        Run("send GameController DoneLevel");
        Assert.Equal("Home", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    [Fact]
    public void Pause_stops_the_fight_and_resume_counts_down_before_play_goes_on()
    {
        var fighter = Level();
        Host.Triggers.Clear();
        Run("send Player Pause");
        Assert.Contains("p_Pause: show=True", Host.Triggers);
        Assert.True(fighter.attachments.clapper[1].activeSelf);
        Run("send Shop Resume");
        Assert.Contains("p_Pause: show=False", Host.Triggers);
        // Resume starts a countdown from 3. About two seconds later it reads 2, and once it ends
        // the text hides and clapper[0] is shown.
        Assert.Equal("3", fighter.attachments.ResumeText.text);
        Host.Seconds(2.1f);
        Assert.Equal("2", fighter.attachments.ResumeText.text);
        Host.Seconds(4.1f);
        Assert.False(fighter.attachments.ResumeText.gameObject.activeSelf);
        Assert.True(fighter.attachments.clapper[0].activeSelf);
    }

    [Fact]
    public void Going_home_keeps_the_life_and_quitting_burns_the_film_part()
    {
        var fighter = Level("currentFilmPart=1", "filmPartStars1=2", "questKind1=1", "questCount1=5");
        EnemyPunch(false);
        Run("send Player GoHome");
        // One body hit (10 to 7) is saved as 0.7 when going home, and the part counter stays at 1.
        Assert.Equal(0.7f, ObscuredPrefs.GetFloat("heroLife"), 3);
        Assert.Equal("Home", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal(1, ObscuredPrefs.GetInt("currentFilmPart"));

        Level("currentFilmPart=1", "filmPartStars1=2", "questKind1=1", "questCount1=5");
        // Exiting mid-part sets FilmBurned, clears part 1's stars and moves the counter on to 2.
        Run("send Shop ExitGame");
        Assert.True(Host.QuitRequested);
        Assert.Equal(1, ObscuredPrefs.GetInt("FilmBurned"));
        Assert.Equal(0, ObscuredPrefs.GetInt("filmPartStars1"));
        Assert.Equal(2, ObscuredPrefs.GetInt("currentFilmPart"));
    }

    [Fact]
    public void The_main_quest_met_pays_the_run_stores_the_parts_stars_and_moves_to_the_next_part()
    {
        var fighter = Level("SuperPower=0");
        ObscuredPrefs.SetString("SuperPower", "Intelligence");
        Knockout(fighter);
        Run("anim Camera EnemyDown");
        Run("anim Camera Idle");
        Host.Seconds(3f);
        // The second knockout meets the two-kill quest. The money of 4 is two coins for each kill.
        Knockout(fighter);
        Host.Seconds(4f);
        var manager = Get<GameManager>("GameController");
        Assert.True(manager.levelIsComplete);
        Assert.True(manager.Success.activeSelf);
        Assert.Equal(4, ObscuredPrefs.GetInt("money"));
        Assert.Equal(1, ObscuredPrefs.GetInt("filmPartStars0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("currentFilmPart"));
        Assert.Equal(StoryManager.ChangeMagNews(QuestKind.Kill, 2), fighter.ui_assets.questDoneMessage.text);
        Assert.Equal(Attributes.My_Attitude_Message(1, 1, 1, 1), fighter.ui_assets.criticalMessage.text);
        Assert.True(manager.questText[1].mainQuest_Star.activeSelf);

        // Quitting on the success page keeps the part the level saved.
        Run("send Shop ExitGame");
        Assert.Equal((1, 1, 0), (ObscuredPrefs.GetInt("filmPartStars0"), ObscuredPrefs.GetInt("currentFilmPart"), ObscuredPrefs.GetInt("FilmBurned")));
    }

    [Fact]
    public void From_part_one_a_random_goal_once_met_stays_lit_and_adds_a_star()
    {
        // From part 1 a random goal is used. It is set here to kind F with count 1, which one
        // downward swipe (a sit) meets.
        var fighter = Level("currentFilmPart=1", "questKind1=1", "questCount1=9");
        var manager = Get<GameManager>("GameController");
        manager.randomQuest[0].kind = RandomQuestKind.F;
        manager.randomQuest[0].count = 1;
        Run("touch 900 400");
        Run("touch 900 100");
        Run("release");
        Assert.True(manager.randomQuest[0].done);
        Assert.True(manager.questText[2].secondQuest_Star.activeSelf);
        // Resetting sitCount does not clear a goal already met.
        fighter.sitCount = 0;
        Host.Frame();
        Assert.True(manager.randomQuest[0].done);
        // The met random goal adds a second star to part 1.
        manager.SetOneTimeSuccess();
        Assert.Equal(2, ObscuredPrefs.GetInt("filmPartStars1"));
    }
}
