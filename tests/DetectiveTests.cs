/*
 * Plays the detective level on the Polici street through the host's text commands and frames,
 * checking walking and stealth knockouts, a fist fight, pickups and the evidence quest, the locked
 * door, stairs and elevator, the gun-fight set piece, guard beats, the car and the share buttons.
 * Each test builds the level with Polici and moves the hero with WalkTo, which holds a touch on
 * one screen half and steps frames. Run feeds the scene the collisions, triggers and animation
 * states a physics and animation system would send. GunFight chains the elevator ride and the walk
 * onto the set piece, so its checks hold before a test goes on.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The detective level (JOBS D1–D5) on the Polici scene's street (data/Polici.json): evidence
/// at x 8, 16 and 24, the key at 30, a guard facing away at 40 and one facing the street at 55, the
/// locked door at 70; to the left stairs at -8 and the elevator at -15 up to the set piece's floor
/// (-40 to -14), the car at -50.</summary>
public class DetectiveTests : GameTest
{
    /// <summary>
    /// The default prefs come first and the caller's after them, so a caller's questKind0 follows
    /// the default one in the array.
    /// </summary>
    static Fighter Polici(params string[] prefs) =>
        FightTests.LevelIn("Polici", new[] { "questKind0=15", "questCount0=2" }.Concat(prefs).ToArray());

    static void Run(string command) => FightTests.Run(command);

    /// <summary>Holds the screen half toward x until the hero gets there, or something stops him.</summary>
    static void WalkTo(Fighter hero, float x)
    {
        // The direction is fixed once; passing x therefore ends the loop instead of turning back.
        bool right = x > hero.transform.position.x;
        Run($"touch {(right ? 1100 : 100)} 300");
        // The state at the start is kept so the walk also stops when a fight or gun fight begins.
        var state = hero.gameManager.gameState;
        // At most 1000 frames. The hero may overshoot x by one frame's step: from x 0 to x 5 the
        // loop ends on the first frame at or past 5.
        for (int i = 0; i < 1000 && (right ? hero.transform.position.x < x : hero.transform.position.x > x)
                        && hero.exploreSetting.canWalk && hero.gameManager.gameState == state; i++) Host.Frame();
        // Without the release the held touch would keep him walking into the next command.
        Run("release");
    }

    [Fact]
    public void Holding_a_screen_half_walks_the_hero_a_guard_facing_away_is_knocked_out_and_one_facing_him_starts_a_fight()
    {
        var hero = Polici();
        Assert.Equal(GameState.Explore, hero.gameManager.gameState);
        // Walking right turns him to 90 degrees on y; the walk back to 3 turns him to 270.
        WalkTo(hero, 5);
        Assert.Equal(90f, hero.transform.eulerAngles.y, 1);
        WalkTo(hero, 3);
        Assert.Equal(270f, hero.transform.eulerAngles.y, 1);

        // At 36 he is near the guard facing away at 40, which sets sneaking.
        WalkTo(hero, 36);
        Assert.True(hero.exploreSetting.sneaking);
        // Cleared so the Contains check below sees only this approach.
        Host.Triggers.Clear();
        WalkTo(hero, 39.5f);
        Assert.Equal(1, (int)hero.stealth);
        Assert.Contains("Hero: punchFromBehind", Host.Triggers);
        // The knockout stops walking; a second later he can walk again.
        Assert.False(hero.exploreSetting.canWalk);
        Host.Seconds(1f);
        Assert.True(hero.exploreSetting.canWalk);

        // The guard at 55 faces the street; WalkTo returns as soon as the state turns to combat.
        WalkTo(hero, 50.5f);
        Assert.Equal(GameState.Combat, hero.gameManager.gameState);
        Assert.True(Obj("Jahel").activeSelf);
        Host.Seconds(3f);
        // Up to 40 rounds; even rounds touch the upper right (600) and hit the head, odd rounds
        // the lower right (200) and hit the body.
        for (int i = 0; i < 40 && hero.gameManager.gameState == GameState.Combat; i++)
        {
            Run($"touch 1200 {(i % 2 == 0 ? 600 : 200)}");
            Run("anim Hero PunchRight");
            // This trigger stands for the right hand reaching the enemy during the punch state.
            Run($"trigger Hero_RightHand Jahel_{(i % 2 == 0 ? "Head" : "Body")}");
            Run("anim Hero Guard");
            Run("release");
            Host.Seconds(0.8f);
        }
        Assert.Equal(GameState.Explore, hero.gameManager.gameState);
        Assert.Equal(0, ObscuredPrefs.GetInt("HS_Coins"));
        Assert.True(hero.dieEnemyPolice.activeSelf);
    }

    [Fact]
    public void Evidence_and_the_key_are_picked_up_only_within_reach_and_the_evidence_quest_pays_five_each()
    {
        var hero = Polici();
        // Tapped from the start, far from x 8, nothing is picked up.
        Run("tap Evidence1");
        Host.Seconds(1f);
        Assert.Equal(0, (int)hero.EvidencePickedCount());
        Assert.False(Fighter.clickedOnEvidence);

        // At 6, two units short of the evidence, the tap reaches it.
        WalkTo(hero, 6);
        Run("tap Evidence1");
        Host.Seconds(0.6f);
        Assert.Equal(1, (int)hero.EvidencePickedCount());
        Assert.Null(Host.Find("Evidence1"));
        Assert.Contains("starsUi0: show=True", Host.Triggers);
        WalkTo(hero, 29);
        Run("tap Key");
        Host.Seconds(0.6f);
        Assert.Equal(1, (int)hero.GetGameKeys());

        // Back to 15 for the second evidence at 16; with questCount0=2 it completes the quest.
        WalkTo(hero, 15);
        Run("tap Evidence2");
        Host.Seconds(0.6f);
        var manager = hero.gameManager;
        Assert.True(manager.levelIsComplete);
        // Two pieces at 5 each give 10, shown as "+ 10".
        Assert.Equal(10, ObscuredPrefs.GetInt("money"));
        Assert.Equal("+ 10", manager.scoreBoardFinal.text);
        Assert.Equal(1, ObscuredPrefs.GetInt("filmPartStars0"));
    }

    [Fact]
    public void The_door_is_locked_without_the_key_and_opens_to_the_hidden_house_with_it()
    {
        var hero = Polici("questKind0=17");
        // Entering the door without the key plays the lock animation and the house stays closed.
        Run("trigger Player Door");
        Assert.True(hero.isNearDoor);
        Assert.Contains("lockAnim: show", Host.Triggers);
        Assert.False(hero.HiddenHouseEntered());
        // Leaving the trigger lets the next enter count as a new entry.
        Run("trigger Player Door exit");

        WalkTo(hero, 29);
        Run("tap Key");
        Host.Seconds(0.6f);
        Host.Triggers.Clear();
        Run("trigger Player Door");
        Assert.True(hero.HiddenHouseEntered());
        Assert.Contains("overFade: show", Host.Triggers);
        // The door's collider goes off once the house is entered; 1.1 seconds later the level is
        // complete.
        Assert.False(Obj("Door").GetComponent<BoxCollider>().enabled);
        Host.Seconds(1.1f);
        Assert.True(hero.gameManager.levelIsComplete);
    }

    [Fact]
    public void Stairs_show_their_icons_near_and_the_elevator_carries_the_hero_up_where_the_ground_holds_him()
    {
        var hero = Polici();
        var stairs = Obj("Stairs").GetComponent<StairSelector>();
        // At -7 he is near the stairs at -8, so their buttons show.
        WalkTo(hero, -7);
        Assert.True(stairs.buttons[0].activeSelf);
        // A touch on the lower half chooses down: the up icon goes off and the stair icon turns
        // gray.
        Run("touch 100 200");
        Assert.False(stairs.stairUp.enabled);
        Assert.Equal(stairs.grayColor, stairs.stairs[0].color);
        Run("touch 100 600");
        Assert.True(stairs.stairUp.enabled);
        Run("release");

        // Down chosen (a touch on the lower half), he walks on along the ground under the stairs.
        WalkTo(hero, -14.9f);
        Assert.Equal(0f, hero.transform.position.y, 1);
        // Two frames let the elevator notice the hero before its arrow is checked.
        Run("frames 2");
        Assert.True(Obj("Elevator").GetComponent<Elevator>().upArrow.activeSelf);
        Run("tap Elevator");
        // The host enters the ElevatorUp state; a second later he is near the top, and another
        // second brings him to 6.
        Run("anim Hero ElevatorUp");
        Host.Seconds(1f);
        Run("anim Hero Guard");
        Assert.InRange(hero.transform.position.y, 5.5f, 6.1f);
        Host.Seconds(1f);
        Assert.Equal(6f, hero.transform.position.y, 1);

        // Down chosen at the floor's end, the ground is six units lower: the hero jumps down and lands.
        WalkTo(hero, -12);
        Assert.True(hero.fighter.animator.GetBool("falling"));
        Host.Seconds(3f);
        Assert.False(hero.fighter.animator.GetBool("falling"));
        Assert.Equal(0f, hero.transform.position.y, 1);

        // Up chosen (the upper half) at the stairs' foot, he climbs them to the upper floor.
        WalkTo(hero, -6);
        Run("touch 100 600");
        // Up to 200 frames, until he has climbed past x -17.
        for (int i = 0; i < 200 && hero.transform.position.x > -17; i++) Host.Frame();
        Run("release");
        Assert.Equal(6f, hero.transform.position.y, 1);
    }

    /// <summary>Up the elevator and on to the set piece, where the gun fight starts.</summary>
    static SetPieceTtrigger GunFight(Fighter hero)
    {
        WalkTo(hero, -14.9f);
        Run("tap Elevator");
        Run("anim Hero ElevatorUp");
        Host.Seconds(1f);
        Run("anim Hero Guard");
        // The half second lets the ride settle before he walks onto the set piece at -20.2.
        Host.Seconds(0.5f);
        WalkTo(hero, -20.2f);
        Assert.Equal(GameState.GunFight, hero.gameManager.gameState);
        return Obj("SetPiece").GetComponent<SetPieceTtrigger>();
    }

    [Fact]
    public void A_set_piece_fights_with_guns_until_its_last_enemy_is_down_then_the_hero_explores_again()
    {
        var hero = Polici("filmingLevel=11");
        var setPiece = GunFight(hero);
        var (first, second) = (setPiece.enemyMembers[0], setPiece.enemyMembers[1]);
        Assert.Equal(AiState.GunFight, first.state);
        Assert.True(hero.exploreSetting.generadeUI.activeSelf);

        // The enemy's aimed shot flies at the hero and costs him 3.
        Run("frames 1");
        Run("anim Enemy1 Fire shooting");
        Assert.NotEqual(Vector3.zero, first.bullet.velocity);
        Run("collide Enemy1_Bullet Player");
        // The shot costs 3, so 7 left means he started at 10.
        Assert.Equal(7, (int)hero.fighter.life);

        // The hero aims ahead (more than 5 units on his side) and fires: three hits drop an enemy.
        Run("touch 50 400");
        Assert.True(hero.CanShoot);
        Assert.True(hero.fighter.animator.GetBool("Shoot"));
        // Each shot enters GunShoot then Guard, and its bullet then hits Enemy1; three hits drop
        // him.
        for (int shot = 0; shot < 3; shot++)
        {
            Run("anim Hero GunShoot");
            Run("anim Hero Guard");
            Run("collide Bullet1 Enemy1");
        }
        Run("release");
        Assert.Equal(AiState.Dead, first.state);
        // The second enemy still stands, so the set piece is not done.
        Assert.False(setPiece.isDone);

        // The grenade bursts where it lands; an enemy within its reach goes down.
        Run("send Player GeneradButton");
        // After 0.7 seconds the grenade is out and its button hidden.
        Host.Seconds(0.7f);
        Assert.False(hero.exploreSetting.generadeUI.activeSelf);
        // Up to 100 frames, until the grenade is within 3.5 units of the second enemy; the
        // collision then bursts it.
        for (int i = 0; i < 100 && Vector3.Distance(hero.generade.transform.position, second.transform.position) > 3.5f; i++) Host.Frame();
        Run("collide Grenade UpperFloor");
        Assert.Equal(AiState.Dead, second.state);
        Assert.True(setPiece.isDone);
        // One frame for the state to return to exploring.
        Run("frames 1");
        Assert.Equal(GameState.Explore, hero.gameManager.gameState);

        // A set piece with an empty slot links its enemies and is done when they are down.
        var piece = Scenes.Make<SetPieceTtrigger>("SetPiece2");
        // The null slot checks that an empty slot is skipped when enemies are linked and counted.
        piece.enemyMembers = new[] { first, null };
        // One frame lets the new set piece link its enemies.
        Run("frames 1");
        Assert.Same(piece, first.setPieceTrigger);
        piece.EnemyDied();
        Assert.True(piece.isDone);
    }

    [Fact]
    public void Near_a_set_piece_its_guards_walk_their_beat_and_turn_at_its_ends()
    {
        var hero = Polici();
        WalkTo(hero, -14.9f);
        Run("tap Elevator");
        Run("anim Hero ElevatorUp");
        Host.Seconds(1f);
        Run("anim Hero Guard");
        var guard = Obj("Enemy1").GetComponent<EnemyAi>();
        float x = guard.transform.position.x;
        // Half a second on, the guard has walked right; three seconds later he has turned left at
        // the beat's end.
        Host.Seconds(0.5f);
        Assert.True(guard.transform.position.x > x);
        Host.Seconds(3f);
        Assert.Equal(WalkingDirection.Left, guard.walkingDirection);
    }

    [Fact]
    public void The_hero_walks_to_the_car_gets_in_drives_changes_lane_turns_and_gets_out()
    {
        var hero = Polici();
        var car = Obj("Car").GetComponent<CarScript>();
        Run("tap Car");
        // Up to 800 frames for him to walk over and get in, which disables his script.
        for (int i = 0; i < 800 && hero.enabled; i++) Host.Frame();
        Assert.False(hero.enabled);
        Host.Seconds(1.5f);
        float x = car.transform.position.x;
        // The upper right drives on and changes lane to z above 0.5; the hero rides in the seat.
        Run("touch 1100 600");
        Host.Seconds(2f);
        Assert.True(car.transform.position.x > x + 1);
        Assert.True(car.transform.position.z > 0.5f);
        Assert.InRange(hero.transform.position.x, car.seatPose.position.x - 0.5f, car.seatPose.position.x + 0.5f);
        // The lower right changes lane back below z 0.
        Run("touch 1100 100");
        Host.Seconds(2f);
        Assert.True(car.transform.position.z < 0);
        Run("release");

        Run("send Car PressTurn");
        Host.Seconds(1.5f);
        Assert.Equal(CarDir.Left, car.carDir);
        Run("send Car GetOfTheCar");
        Assert.True(hero.enabled);
        // Out of the car he faces 270 degrees, to the left.
        Assert.Equal(270f, hero.transform.eulerAngles.y, 1);
        Run("send Car PressRestart");
        Assert.Equal("Polici", Application.loadedLevelName);
        // The restart reloads the level, so the car is a new object.
        Assert.NotSame(car, Obj("Car").GetComponent<CarScript>());
        // The reloaded level's scripts start before the next button reaches them, so the hero walks.
        Run("send Player StartGame");
        Run("touch 1100 300");
        Host.Seconds(1f);
        Assert.True(Obj("Player").transform.position.x > 1);

        // Got in as the level starts, the car stays free to drive once its settling time is over.
        Run("release");
        Run("send Car PressRestart");
        car = Obj("Car").GetComponent<CarScript>();
        Run("send Player StartGame");
        Assert.Equal(-0.05f, car.rigidBody.centerOfMass.y);
        // Dragged right to the car before tapping it, so he gets in as the level starts; 2.5
        // seconds later the car still turns.
        Run($"drag Player {car.transform.position.x - Obj("Player").transform.position.x}");
        Run("tap Car");
        Host.Seconds(2.5f);
        Run("send Car PressTurn");
        Host.Seconds(1.5f);
        Assert.Equal(CarDir.Left, car.carDir);
    }

    [Fact]
    public void The_instagram_prompt_shows_near_the_hero_the_share_capture_and_detail_buttons_work()
    {
        Polici();
        Assert.True(Obj("Instagram").GetComponent<InGameIntegration>().textAnimator.GetBool("show"));
        // The console is captured so the URL, share and capture lines can be checked.
        var output = Printed(() =>
        {
            Run("send Instagram GoInstagram");
            Run("send Share shareScreenShot");
            Run("send Player CaptureScreenShot");
        });
        Assert.Contains("[OpenURL] http://Instagram.com/_u/examplestudio", output);
        Assert.Contains("[Share]", output);
        Assert.Contains("[CaptureScreenshot] LootiWar", output);
        Assert.True(Obj("Details").activeSelf);
        Run("send Shop ToggleGraphicDetail true");
        Assert.False(Host.Find("Details").activeSelf);
        var share = Obj("Share").GetComponent<Share>();
        Assert.False(share.shareButton.activeSelf);
        // Pausing shows the share button but keeps its assets hidden.
        Run("pause on");
        Assert.True(share.shareButton.activeSelf);
        Assert.False(share.shareAssets.activeSelf);
    }
}
