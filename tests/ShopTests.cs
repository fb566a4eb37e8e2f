/*
 * Tests the Shop object that the boot keeps across scenes: counters, the shop panel, coin packs,
 * rewarded video, settings toggles, and pause, restart and exit inside a level. Purchases go
 * through StoreInventory, and a purchase is paid only after PayNextPurchaseForTest. Level tests
 * start from FightTests.Level.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The shop overlay, coin packs, rewarded video and ads (JOBS $1–$3), on the Shop object the boot keeps.</summary>
public class ShopTests : GameTest
{
    static ShopSystem Shop()
    {
        Boot();
        return Get<ShopSystem>("Shop");
    }

    [Fact]
    public void The_counters_follow_the_prefs_and_show_opens_and_closes_the_shop_panel()
    {
        var shop = Shop();
        ObscuredPrefs.SetInt("money", 120);
        ObscuredPrefs.SetInt("movie", 7);
        // The counters pick up the new prefs on the next frame.
        Host.Frame();
        Assert.Equal("120", shop.moneyCountTexts[0].text);
        Assert.Equal("7", shop.movieCountTexts[0].text);

        Host.Triggers.Clear();
        // Showing the shop hides the game-over effect, and hiding it shows the pause effect.
        Send("Shop", "Show", "true");
        Assert.Contains("p_Shop: show=True", Host.Triggers);
        Assert.False(shop.assets.GameOverEffects[0].activeSelf);
        Send("Shop", "Show", "false");
        Assert.Contains("p_Shop: show=False", Host.Triggers);
        Assert.True(shop.assets.PauseEffects[0].activeSelf);
    }

    [Theory]
    [InlineData("coin1", 1000, 0)]
    [InlineData("coin2", 2000, 10)]
    [InlineData("coin3", 7000, 60)]
    [InlineData("coin4", 10000, 100)]
    [InlineData("coin5", 12000, 100)]
    public void A_paid_pack_grants_its_money_and_films(string pack, int money, int films)
    {
        var shop = Shop();
        // Films are counted from the new player's 12. coin1 adds none, so its film text is not
        // checked.
        StoreInventory.PayNextPurchaseForTest();
        Send("Shop", "Purchase", pack);
        Assert.Equal(money, ObscuredPrefs.GetInt("money"));
        Assert.Equal(12 + films, ObscuredPrefs.GetInt("movie"));
        Assert.Equal(money.ToString(), shop.addedCoinTxt.text);
        if (films > 0) Assert.Equal((12 + films).ToString(), shop.movies_added_text.text);
    }

    [Fact]
    public void An_unpaid_purchase_is_cancelled_and_a_paid_one_inside_two_seconds_of_the_last_pays_nothing()
    {
        Shop();
        // Without PayNextPurchaseForTest the purchase is cancelled and prints so.
        var output = Printed(() => Send("Shop", "Purchase", "coin1"));
        Assert.Contains("purchase of coin1 cancelled", output);
        Assert.Equal(0, ObscuredPrefs.GetInt("money"));

        StoreInventory.PayNextPurchaseForTest();
        Send("Shop", "Purchase", "coin1");
        // The purchase 1.5 s after the paid one pays nothing. At 2.0 s after the paid one it pays,
        // giving 2000, even though only 0.5 s have passed since the ignored one, so the window
        // runs from the last paying purchase.
        Host.Seconds(1.5f);
        StoreInventory.PayNextPurchaseForTest();
        Send("Shop", "Purchase", "coin1");
        Assert.Equal(1000, ObscuredPrefs.GetInt("money"));
        Host.Seconds(0.5f);
        StoreInventory.PayNextPurchaseForTest();
        Send("Shop", "Purchase", "coin1");
        Assert.Equal(2000, ObscuredPrefs.GetInt("money"));
    }

    [Fact]
    public void A_rewarded_video_pays_fifty_coins_and_the_ads_helpers_report_the_network()
    {
        var shop = Shop();
        Host.Triggers.Clear();
        // The video adds 50, shows the coin-added page and hides the video offer.
        Send("Shop", "ShowVideo");
        Assert.Equal(50, ObscuredPrefs.GetInt("money"));
        Assert.Equal("50", shop.addedCoinTxt.text);
        Assert.Contains("CoinAddedPage: show", Host.Triggers);
        Assert.False(shop.videoAds[0].activeSelf);

        Assert.True(AdsManager.GetTapselAvailableSkippable());
        Assert.True(AdsManager.TapselShow());
        Assert.True(AdsManager.TapselShowNonSkipable());
        Assert.True(AdsManager.TapselConnected);
    }

    [Fact]
    public void Audio_and_graphic_toggles_flip_their_prefs_and_buttons()
    {
        var shop = Shop();
        Send("Shop", "AudioToggle", "true");
        Assert.Equal(0, ObscuredPrefs.GetInt("Mute"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("صدا قطع".faConvert(), shop.soundText.text);

        ObscuredPrefs.SetString("ShowDetails", "false");
        // Two presses turn ShowDetails from "false" to "true" and back, and the icon goes from
        // white to offColor.
        Send("Shop", "ToggleGraphicDetail", "true");
        Assert.Equal("true", ObscuredPrefs.GetString("ShowDetails"));
        Assert.Equal("گرافیک بالا".faConvert(), shop.graphicText.text);
        Assert.Equal(Color.white, shop.graphicDetailIcon[0].color);
        Send("Shop", "ToggleGraphicDetail", "true");
        Assert.Equal("false", ObscuredPrefs.GetString("ShowDetails"));
        Assert.Equal(shop.offColor, shop.graphicDetailIcon[0].color);
    }

    [Fact]
    public void In_a_level_escape_pauses_and_resumes_and_a_restart_after_game_over_costs_fifty_coins_or_a_film()
    {
        var fighter = FightTests.Level();
        Host.Triggers.Clear();
        // Escape opens pause and a second Escape closes it.
        Program.Run(new[] { "key", "Escape" });
        Assert.Contains("p_Pause: show=True", Host.Triggers);
        Program.Run(new[] { "key", "Escape" });
        Assert.Contains("p_Pause: show=False", Host.Triggers);

        fighter.GameOverTester();
        Host.Seconds(1f);
        Assert.Contains("p_GameOver: show=True", Host.Triggers);
        ObscuredPrefs.SetInt("money", 30);
        // With 30 coins the coin restart leaves life at 0. With 80 it takes 50, leaving 30,
        // restores life 10 and hides game over.
        Send("Shop", "RestartGame", "Coin");
        Assert.Equal(0, (int)fighter.fighter.life);
        Assert.Equal(30, ObscuredPrefs.GetInt("money"));
        ObscuredPrefs.SetInt("money", 80);
        Send("Shop", "RestartGame", "Coin");
        Assert.Equal(30, ObscuredPrefs.GetInt("money"));
        Assert.Equal(10, (int)fighter.fighter.life);
        Assert.Contains("p_GameOver: show=False", Host.Triggers);

        fighter.GameOverTester();
        ObscuredPrefs.SetInt("movie", 0);
        // The film restart fails with 0 films and takes one of 2.
        Send("Shop", "RestartGame", "Film");
        Assert.Equal(0, (int)fighter.fighter.life);
        ObscuredPrefs.SetInt("movie", 2);
        Send("Shop", "RestartGame", "Film");
        Assert.Equal(1, ObscuredPrefs.GetInt("movie"));
        Assert.Equal(10, (int)fighter.fighter.life);
    }

    [Fact]
    public void Exit_to_home_burns_the_film_part_and_a_burned_film_is_told_on_the_next_launch()
    {
        // Leaving mid-film zeroes part 2's stars and moves on to part 3. The player goes through
        // Loading to Home within a second, where the burned notice shows.
        FightTests.Level("currentFilmPart=2", "filmPartStars2=3", "questKind2=1", "questCount2=5");
        Host.Triggers.Clear();
        Send("Shop", "ExitToHome");
        Assert.Equal(0, ObscuredPrefs.GetInt("filmPartStars2"));
        Assert.Equal(3, ObscuredPrefs.GetInt("currentFilmPart"));
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Seconds(1f);
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.Contains("filmBurnedNotification: show", Host.Triggers);

        Host.Reset();
        // After a reset, FilmBurned = 1 shows the notice on launch and clears the flag.
        ObscuredPrefs.SetInt("FilmBurned", 1);
        Scenes.Start();
        Host.Seconds(1.2f);
        Assert.Contains("filmBurnedNotification: show", Host.Triggers);
        Assert.Equal(0, ObscuredPrefs.GetInt("FilmBurned"));
    }
}
