/*
 * Plays the CarStunt road and the CarAnim lane car through FightTests' command runner and checks
 * the CarEngine's inputs, lanes, pickups, damage, clock, hazard icons, pause menu and prefs.
 * Stunt() boots, writes a St_EndLine goal with count 1, applies any "key=value" prefs the test
 * passes, loads the scene, taps start and fakes road contact on both lower side sensors. Press()
 * holds a touch before sending a pedal message. Time is moved on with Host.Seconds or Host.Frame,
 * and outcomes are read from fields, stuntUi widgets, prefs and Host.Triggers. Host.Reset comes
 * between runs that end in a quit.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The stunt-car level (JOBS C1–C6) on the CarStunt scene's road (data/CarStunt.json): 30 coins
/// at x 20 to 78, nitro at 90, grip at 140, a set piece at 180, a wall at 260, a bomb at 320 and the
/// end at 400; and the animator-lane car of the CarAnim scene.</summary>
public class StuntTests : GameTest
{
    /// <summary>
    /// Forwards to FightTests.Run, so the same command text drives both test classes.
    /// </summary>
    static void Run(string command) => FightTests.Run(command);

    /// <summary>A stunt part after the boot (St_EndLine unless the test gives its prefs), the start tapped
    /// and the side sensors told the car is on the road, as the physics would.</summary>
    static CarEngine Stunt(params string[] prefs)
    {
        Boot();
        ObscuredPrefs.SetInt("questKind0", (int)QuestKind.St_EndLine);
        ObscuredPrefs.SetInt("questCount0", 1);
        // Each pref is split on '=' and parsed as an int. They are written after the defaults, so
        // "questKind0=12" replaces St_EndLine; a string without '=' or a non-number throws.
        foreach (var kv in prefs.Select(p => p.Split('='))) ObscuredPrefs.SetInt(kv[0], int.Parse(kv[1]));
        Run("load CarStunt");
        Run("send Player StartGame");
        // These "stay" triggers stand in for the physics contact. Without them the car counts as
        // off the road, where lane changes and U-turns are ignored (see the U-turn test).
        Run("trigger SideDownLeft Road stay");
        Run("trigger SideDownRight Road stay");
        return Get<CarEngine>("Player");
    }

    /// <summary>A finger on a pedal: the button's press is a touch held on the screen.</summary>
    static void Press(string pedal)
    {
        // The touch comes first because the pedal needs a finger held: after "release", TouchGas
        // leaves the car in Stop.
        Run("touch 1100 300");
        Run("send Player " + pedal);
    }

    [Fact]
    public void Gas_takes_off_then_cruises_lanes_follow_the_touch_brake_stops_and_the_speedometer_keeps_the_top()
    {
        var car = Stunt();
        Assert.True(car.stuntUi.ingameUIPanel.activeSelf);
        Run("send Player ShowTutorial true");
        Assert.True(car.stuntUi.tutorialPanel.activeSelf);
        Assert.False(car.stuntUi.startPanel.activeSelf);
        Press("TouchGas");
        // Gas starts with TakeOff and hides the start gas guide. About a second later the car
        // cruises in Go.
        Assert.Equal(CarInput.TakeOff, car.carInput);
        Assert.False(car.stuntUi.stargGasGuide.activeSelf);
        Host.Seconds(1.1f);
        Assert.Equal(CarInput.Go, car.carInput);
        Host.Seconds(2f);
        Assert.True(car.transform.position.x > 20);
        Assert.True(car.topSpeed > 30);
        // The speedometer shows topSpeed as plain ToString text, so it keeps the highest speed
        // reached.
        Assert.Equal(car.topSpeed.ToString(), car.stuntUi.topSpeed.text);

        // TouchUp steers to the lane at positive z and TouchDown to negative z.
        Run("send Player TouchUp false");
        Host.Seconds(1f);
        Assert.True(car.transform.position.z > 1);
        Run("send Player TouchDown false");
        Host.Seconds(2f);
        Assert.True(car.transform.position.z < 0);

        // The brake sets Stop and counts as one brake however long it is held. Once the finger is
        // lifted, gas alone does not restart the car.
        Run("send Player TouchBrake");
        Assert.Equal(CarInput.Stop, car.carInput);
        Host.Seconds(5f);
        Assert.Equal(1, (int)car.brakeCount);
        Run("release");
        Run("send Player TouchGas");
        Assert.Equal(CarInput.Stop, car.carInput);
    }

    [Fact]
    public void Off_the_road_the_lane_does_not_change_and_a_u_turn_reverses_the_car_with_a_hand_brake()
    {
        var car = Stunt();
        Press("TouchGas");
        Host.Seconds(2f);
        Run("send Player TouchDown false");
        Host.Seconds(1f);
        Assert.True(car.transform.position.z < -0.5f);
        // With the left sensor off the road, TouchUp and ChangeDirection do nothing: the
        // destination is not Up and no hand brake is counted.
        Run("trigger SideDownLeft Road exit");
        Run("send Player TouchUp false");
        Run("send Player ChangeDirection");
        Assert.NotEqual(SteerDestination.Up, car.destination);
        Assert.Equal(0, (int)car.handBrakeCount);

        // Back on the road, ChangeDirection enters Turn and uses one hand brake. The car ends up
        // facing Right at yaw 270, with x decreasing.
        Run("trigger SideDownLeft Road stay");
        Run("send Player ChangeDirection");
        Assert.Equal(CarInput.Turn, car.carInput);
        Assert.Equal(1, (int)car.handBrakeCount);
        Host.Seconds(1f);
        Assert.Equal(CarDirection.Right, car.carDirection);
        Host.Seconds(8f);
        float x = car.transform.position.x;
        Host.Seconds(1f);
        Assert.True(car.transform.position.x < x);
        Assert.Equal(270f, car.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Five_screws_make_a_point_nitro_boosts_grip_slows_and_the_end_line_is_crossed_then_stopped_at()
    {
        // Five screws make a point: six coins give score 1 with one screw left over, so the filler
        // shows 1/5 = 0.2.
        var car = Stunt("questKind0=12", "questCount0=1");
        Press("TouchGas");
        for (int i = 1; i <= 6; i++) Run($"trigger Player Coin{i}");
        Assert.Equal(1, (int)car.score);
        Assert.Equal(6, (int)car.allScrews);
        Assert.Equal("+ 1", car.stuntUi.coinsText.text);
        Assert.Equal(0.2f, car.stuntUi.coinFiller.fillAmount, 3);

        // The nitro pickup shows the button. Pressing it adds more than 5 to the speed and hides
        // the button.
        Run("trigger Player Nitro");
        Assert.True(car.stuntUi.nitroButton.activeSelf);
        float v = car.GetComponent<Rigidbody>().velocity.magnitude;
        Run("send Player NitroButton");
        Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude > v + 5);
        Assert.False(car.stuntUi.nitroButton.activeSelf);
        Host.Seconds(2.5f);
        // After 2.5 s the level is complete and 1 is in the money pref.
        Assert.True(Get<GameManager>("GameController").levelIsComplete);
        Assert.Equal(1, ObscuredPrefs.GetInt("money"));
        // Quitting on the success page keeps the part the level saved.
        Run("send Shop ExitGame");
        Assert.Equal((1, 0), (ObscuredPrefs.GetInt("currentFilmPart"), ObscuredPrefs.GetInt("FilmBurned")));
        // Host.Reset clears the quit request before the next run.
        Host.Reset();

        car = Stunt("questKind0=15");
        Press("TouchGas");
        Host.Seconds(2f);
        // Grip slows the car for under a second before it returns to Go.
        Run("trigger Player Grip");
        Assert.Equal(CarInput.Grip, car.carInput);
        Host.Seconds(1f);
        Assert.Equal(CarInput.Go, car.carInput);
        // The End trigger counts one crossing. After four one-second stays at the line, stopAtEnd
        // is set.
        Run("trigger Player End");
        Assert.Equal(1, (int)car.crossedEndLine);
        for (int tick = 0; tick < 4; tick++) { Run("trigger Player End stay"); Host.Seconds(1f); }
        Assert.True(car.stopAtEnd);
    }

    [Fact]
    public void A_bomb_or_a_hard_crash_explodes_the_car_into_game_over_and_a_set_piece_breaks_up()
    {
        var car = Stunt();
        Host.Triggers.Clear();
        // The set piece breaks: its debris rigidbodies turn dynamic and the dust shows. About 3.5
        // s after the hit the SetPiece object is gone.
        Run("trigger Player SetPiece");
        Host.Seconds(1f);
        Assert.False(Get<Rigidbody>("Debris0").isKinematic);
        Assert.False(Get<Rigidbody>("Debris1").isKinematic);
        Assert.True(Obj("Dust").activeSelf);
        Host.Seconds(2.5f);
        Assert.Null(Host.Find("SetPiece"));

        // A bomb drops health below zero, plays effect 4 and brings up game over about a second
        // later.
        Run("trigger Player Bomb");
        Assert.True(car.carHealth < 0);
        Assert.True(car.effects[4].isPlaying);
        Host.Seconds(1.1f);
        Assert.Contains("p_GameOver: show=True", Host.Triggers);

        car = Stunt();
        Press("TouchGas");
        Host.Seconds(5f);
        // Hitting an Obstacle costs nothing, while a Wall costs 20. The health filler reads 80/100
        // = 0.8.
        Run("collide Player Obstacle");
        Assert.Equal(100f, (float)car.carHealth);
        Run("collide Player Wall");
        Assert.Equal(80f, (float)car.carHealth);
        Assert.Equal(0.8f, car.stuntUi.carHealtFiller.fillAmount, 3);

        // Wrecked below zero health, the car explodes once however long it stays in contact.
        car.carHealth = 0;
        Run("collide Player Wall");
        // The upward velocity left by the first contact is the baseline. Later stay contacts must
        // not push the car again.
        float lift = car.GetComponent<Rigidbody>().velocity.y;
        Run("collide Player Wall stay");
        Run("collide Player Wall stay");
        Assert.Equal(lift, car.GetComponent<Rigidbody>().velocity.y);

        // Landing or lying rolled past 90 degrees either way explodes it.
        foreach (var contact in new[] { "enter", "stay" })
        {
            car = Stunt();
            // A roll of -120 is past 90 degrees. Each contact kind is checked from a fresh run
            // with four contacts.
            car.transform.eulerAngles = new Vector3(0, 90, -120);
            Host.Triggers.Clear();
            for (int i = 0; i < 4; i++) Run("collide Player Wall " + contact);
            Host.Seconds(1.1f);
            Assert.Contains("p_GameOver: show=True", Host.Triggers);
        }
    }

    [Fact]
    public void Hazard_icons_show_once_as_each_item_comes_within_fifty()
    {
        var car = Stunt();
        Host.Triggers.Clear();
        Press("TouchGas");
        // Each item's icon should show once the car is 50 short of it: nitro at 90 by x 45, and
        // grip at 140 by x 95. The 1500-frame cap ends a car that stalls. Assert.Single checks
        // that the gas icon is not shown a second time.
        for (int i = 0; i < 1500 && car.transform.position.x < 45; i++) Host.Frame();
        Assert.Single(Host.Triggers, "gasIcon: show");
        Assert.DoesNotContain("dangerIcon: down", Host.Triggers);
        for (int i = 0; i < 1500 && car.transform.position.x < 95; i++) Host.Frame();
        Assert.Single(Host.Triggers, "dangerIcon: down");
        Assert.Single(Host.Triggers, "gasIcon: show");
    }

    [Fact]
    public void The_clock_counts_a_hundred_ticks_from_the_first_gas_warns_in_the_last_ten_and_ends_the_run()
    {
        var car = Stunt();
        // The clock reads "0" for the first 5 s without gas and only starts on the first gas. It
        // reads "90" roughly 90 s after that, about 95 s into the level.
        Host.Seconds(5f);
        Assert.Equal("0", car.stuntUi.countDownText.text);
        Press("TouchGas");
        Run("send Player TouchBrake");
        Run("release");
        Host.Triggers.Clear();
        for (int i = 0; i < 6000 && car.stuntUi.countDownText.text != "90"; i++) Host.Frame();
        Assert.InRange(Time.timeSinceLevelLoad, 94f, 96f);
        // The warning animation does not show at 90 and does show a second later, as the last ten
        // ticks begin. After 12 s more the clock shows its final word and game over is up.
        Assert.DoesNotContain("chronometerAnimator: show", Host.Triggers);
        Host.Seconds(1.05f);
        Assert.Contains("chronometerAnimator: show", Host.Triggers);
        Host.Seconds(12f);
        Assert.Equal(Fa.faConvert("تمام"), car.stuntUi.countDownText.text);
        Assert.Contains("p_GameOver: show=True", Host.Triggers);
    }

    [Fact]
    public void Pause_freezes_the_car_resume_lets_it_go_and_the_menu_restarts_goes_home_or_quits()
    {
        var car = Stunt("currentFilmPart=1", "questKind1=11");
        Press("TouchGas");
        Host.Seconds(2f);
        Run("release");
        Host.Triggers.Clear();
        // Pause shows its panel and holds x to two decimals for a second. After Resume the car
        // moves on by more than 1.
        Run("send Player Pause");
        Assert.Contains("p_Pause: show=True", Host.Triggers);
        float x = car.transform.position.x;
        Host.Seconds(1f);
        Assert.Equal(x, car.transform.position.x, 2);
        Run("send Shop Resume");
        Host.Seconds(1f);
        Assert.True(car.transform.position.x > x + 1);

        Assert.True(Obj("Details").activeSelf);
        // ToggleGraphicDetail hides the Details object and turns shadows off; a second call brings
        // back both, with Hard shadows. Host.Find is used while Details is inactive.
        Run("send Shop ToggleGraphicDetail true");
        Assert.False(Host.Find("Details").activeSelf);
        Assert.Equal(LightShadows.None, car.mainLight.shadows);
        Run("send Shop ToggleGraphicDetail true");
        Assert.True(Host.Find("Details").activeSelf);
        Assert.Equal(LightShadows.Hard, car.mainLight.shadows);
        // RestartGame puts a new CarEngine in place of the old one.
        Run("send Player RestartGame");
        Assert.NotSame(car, Get<CarEngine>("Player"));
        // Quitting mid-run here moves currentFilmPart from 1 to 2, while quitting after the
        // completed level left it at 1.
        Run("send Shop ExitGame");
        Assert.True(Host.QuitRequested);
        Assert.Equal(2, ObscuredPrefs.GetInt("currentFilmPart"));
        Host.Reset();
        Stunt();
        // GoHome loads Home by the next frame.
        Run("send Player GoHome");
        Host.Frame();
        Assert.Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void The_roads_coins_meet_the_most_points_and_screws_a_random_goal_can_ask()
    {
        // The two random goals are written onto the manager by hand: kind A with count 6 and kind
        // D with count 30. Collecting every Coin-tagged object on the road must finish both.
        Stunt("currentFilmPart=2", "questKind2=11", "questCount2=1");
        var manager = Get<GameManager>("GameController");
        (manager.randomQuest[0].kind, manager.randomQuest[0].count) = (RandomQuestKind.A, 6);
        (manager.randomQuest[1].kind, manager.randomQuest[1].count) = (RandomQuestKind.D, 30);
        Press("TouchGas");
        foreach (var coin in GameObject.FindGameObjectsWithTag("Coin")) Run("trigger Player " + coin.name);
        Assert.True(manager.randomQuest[0].done);
        Assert.True(manager.randomQuest[1].done);
    }

    [Fact]
    public void The_animator_lane_car_takes_its_speed_and_lane_from_the_touch()
    {
        // Touching at 1200,600 gives TopGear and destination 1, and touching at 100,100 gives Stop
        // and destination -1. After release, the Lane Middle animation event sets destination 0
        // and the car stays in Stop.
        Run("load CarAnim");
        var car = Get<CarAnim>("CarAnim");
        Run("touch 1200 600");
        Host.Seconds(2f);
        Assert.Equal(CarInput.TopGear, car.carInput);
        Assert.True(car.transform.position.x > 2);
        Assert.Equal(1, car.animator.GetInteger("destination"));
        Assert.True(car.animator.GetFloat("speed") > 0);
        Run("touch 100 100");
        Assert.Equal(CarInput.Stop, car.carInput);
        Assert.Equal(-1, car.animator.GetInteger("destination"));
        Run("release");
        Run("anim Lane Middle");
        Run("frames 1");
        Assert.Equal(0, car.animator.GetInteger("destination"));
        Assert.Equal(CarInput.Stop, car.carInput);
    }
}
