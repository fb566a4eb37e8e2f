/*
 * Tests the pigeon mini-game, reached from Home with 40 coins and a fixed random seed. The bird
 * starts kinematic behind an intro, flies after it, and steers toward the side of the screen that
 * is touched. Coin and heart triggers change the score and lives, and pole collisions end a run.
 * End pays the score and goes back home.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The pigeon mini-game (JOBS P1), reached from Home's pigeon button.</summary>
public class PigeonTests : GameTest
{
    static void Run(string command) => FightTests.Run(command);

    static PeigeonController Pigeon(int heartsTaken = 0)
    {
        Boot();
        ObscuredPrefs.SetInt("homeTutorial", 1);
        ObscuredPrefs.SetInt("money", 40);
        Run("load Home");
        Run("send HomeManager Button_LoadLevel Pigeon");
        // Written after Button_LoadLevel but before the two frames that load the scene, so the new
        // scene reads it. Seeding with 1 makes the coins and heart that show the same on every
        // visit.
        ObscuredPrefs.SetInt("homanyHeartPigeon", heartsTaken);
        Random.InitState(1);
        Run("frames 2");
        Assert.Equal("Pigeon", Application.loadedLevelName);
        return Get<PeigeonController>("Pigeon");
    }

    [Fact]
    public void The_bird_flies_in_steers_by_touch_picks_coins_and_a_heart_crashes_and_ends_paying_its_score_home()
    {
        var bird = Pigeon();
        // The life count of 3 comes from PigeonLife, which Button_LoadLevel sets.
        Assert.Equal("3", bird.life_Text.text);
        Assert.True(bird.introPage.activeSelf);
        Run("send Pigeon StartIntro");
        Assert.False(bird.introPage.activeSelf);
        Host.Seconds(1.1f);
        var body = bird.GetComponent<Rigidbody2D>();
        Assert.False(body.isKinematic);
        // A touch at x = 1000 pushes the bird right and one at x = 100 pushes it left.
        Run("touch 1000 300");
        Host.Seconds(0.5f);
        Assert.True(body.velocity.x > 1);
        Run("touch 100 300");
        Host.Seconds(1f);
        Assert.True(body.velocity.x < 0);
        Run("release");

        // Takes the first active coin of each zone. Two coins score "2+ " and a taken coin's
        // object is gone; a coin that is not showing adds nothing.
        var coins = bird.allCoins.Select(zone => zone.zone_coins.First(c => c.activeSelf).name).ToList();
        Run("trigger Pigeon " + coins[0]);
        Run("trigger Pigeon " + coins[1]);
        Assert.Equal("2+ ", bird.score_Text.text);
        Assert.Null(Host.Find(coins[0]));
        var hidden = bird.allCoins[0].zone_coins.First(c => !c.activeSelf).name;
        Run("trigger Pigeon " + hidden);
        Assert.Equal("2+ ", bird.score_Text.text);
        // The heart raises the count from 3 to 4 and counts the heart taken in homanyHeartPigeon.
        Run("trigger Pigeon " + bird.heartObjects.Single(h => h.activeSelf).name);
        Assert.Equal("4", bird.life_Text.text);
        Assert.Equal(1, ObscuredPrefs.GetInt("homanyHeartPigeon"));

        // Two pole hits end the run: the body turns kinematic, PigeonLife is stored as 3 and
        // repeat is offered because lives remain.
        Run("collide Pigeon Pole");
        Run("collide Pigeon Pole");
        Assert.True(bird.resultPage.activeSelf);
        Assert.True(body.isKinematic);
        Assert.Equal(3, ObscuredPrefs.GetInt("PigeonLife"));
        Assert.True(bird.repeatText.activeSelf);
        Assert.Equal("2+ ", bird.resultScoreText.text);

        // The restart reloads the scene, so the bird is fetched again. One coin and End add 1 to
        // 40, giving 41, empty the pigeon bar and go home a frame later.
        Run("send Pigeon Restart");
        Host.Frame();
        Assert.Equal(3, ObscuredPrefs.GetInt("PigeonLife"));
        bird = Get<PeigeonController>("Pigeon");
        Run("trigger Pigeon " + bird.allCoins[0].zone_coins.First(c => c.activeSelf).name);
        Run("send Pigeon End");
        Assert.Equal(41, ObscuredPrefs.GetInt("money"));
        Assert.Equal(0f, ObscuredPrefs.GetFloat("pigeon"));
        Assert.Equal("Home", ObscuredPrefs.GetString("targetLevel"));
        Host.Frame();
        Assert.Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void Each_zone_keeps_five_of_its_fifteen_coins_and_a_heart_shows_only_until_one_was_taken()
    {
        var bird = Pigeon();
        // Each zone shows 5 coins and at most one heart shows; once a heart was taken, none shows
        // on the same-seed visits that follow.
        Assert.All(bird.allCoins, zone => Assert.Equal(5, zone.zone_coins.Count(c => c.activeSelf)));
        Assert.InRange(bird.heartObjects.Count(h => h.activeSelf), 0, 1);
        for (int visit = 0; visit < 5; visit++)
        {
            bird = Pigeon(heartsTaken: 1);
            Assert.DoesNotContain(bird.heartObjects, h => h.activeSelf);
        }
    }

    [Fact]
    public void A_crash_with_no_life_left_offers_continue_instead_of_repeat()
    {
        var bird = Pigeon();
        // With no life left, one crash takes PigeonLife to -1 and offers continue in place of
        // repeat and the restart button.
        ObscuredPrefs.SetInt("PigeonLife", 0);
        Run("send Pigeon Restart");
        Host.Frame();
        bird = Get<PeigeonController>("Pigeon");
        Run("collide Pigeon Pole");
        Assert.Equal(-1, ObscuredPrefs.GetInt("PigeonLife"));
        Assert.True(bird.continueText.activeSelf);
        Assert.False(bird.repeatText.activeSelf);
        Assert.False(bird.restartButton.activeSelf);
    }
}
