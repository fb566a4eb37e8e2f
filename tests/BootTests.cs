/*
 * Drives the game's boot flow, loading screen and main menu through Host, then checks the results:
 * the loaded level name, ObscuredPrefs values, the triggers Host records, printed output and
 * Host.Errors. Time moves only when a test calls Host.Frame or Host.Seconds, so each assertion
 * between those calls fixes what must already have happened at that point. Menu actions go through
 * Send with a method name on the MainMenu object. A test that boots twice calls Host.Reset in
 * between.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Boot, loading screen and main menu (JOBS B1, B2, M1, M2), driven as the example drives them.</summary>
public class BootTests : GameTest
{
    [Fact]
    public void The_game_starts_at_loading_goes_through_intro_and_opens_the_main_menu()
    {
        // The checks between frames pin the timing. The game sits at Loading after the start,
        // reaches intro after one frame, and reaches MainMenu only after two more seconds.
        Scenes.Start();
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Frame();
        Assert.Equal("intro", Application.loadedLevelName);
        Host.Seconds(2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        var shop = GameObject.FindGameObjectWithTag("Shop");
        Assert.NotNull(shop.GetComponent<ShopSystem>());
        Assert.NotNull(shop.GetComponent<Tapseller>());
        var ads = Get<AdsManager>("AdsManager");
        Assert.Equal(1f, ads.bar.localScale.x);
        Assert.True(ads.Soomla.activeSelf);
        Assert.True(Obj("Music"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void The_loading_screen_shows_a_hint_and_the_caption_of_its_target_then_loads_it()
    {
        // The target is stored before the Loading scene opens. Start is then called by hand, so
        // the hint and caption can be read before the frame that loads MainMenu.
        ObscuredPrefs.SetString("targetLevel", "MainMenu");
        Host.LoadScene("Loading");
        var loading = Get<LoadingManager>("LoadingManager");
        Host.Call(loading, "Start");
        Assert.Contains(loading.hint.text, loading.hints);
        Assert.Equal("آماده سازی".faConvert(), loading.loadingText.text);
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void A_first_launch_makes_a_new_save_gives_twelve_films_and_shows_the_message_once_per_version()
    {
        Boot();
        Assert.Equal(1, ObscuredPrefs.GetInt("firsttimePlay"));
        Assert.Equal(12, ObscuredPrefs.GetInt("movie"));
        Assert.Equal(3, ObscuredPrefs.GetInt("Chack_Amount"));
        Assert.Equal(1, ObscuredPrefs.GetInt("NewMap0"));
        Assert.Equal("12", GameObject.FindGameObjectWithTag("Shop").GetComponent<ShopSystem>().addedMovieTxt.text);
        Assert.Contains("MovieAddedPage: show", Host.Triggers);

        // The persistent loader reopened the main menu after its bar; the saved version keeps the message off.
        Assert.False(Get<MainMenu>("MainMenu").setupMessage.activeSelf);
        // Setting the saved version to 15 makes the next HideSetupMessage show the message, and
        // the second call hides it. The last call after movie is set to 3 proves the twelve films
        // are not granted again.
        ObscuredPrefs.SetInt("setupVeresion", 15);
        Send("MainMenu", "HideSetupMessage");
        Host.Frame();
        Assert.True(Get<MainMenu>("MainMenu").setupMessage.activeSelf);
        Send("MainMenu", "HideSetupMessage");
        Host.Frame();
        Assert.False(Get<MainMenu>("MainMenu").setupMessage.activeSelf);
        ObscuredPrefs.SetInt("movie", 3);
        Send("MainMenu", "HideSetupMessage");
        Assert.Equal(3, ObscuredPrefs.GetInt("movie"));
    }

    [Fact]
    public void Start_fades_and_sends_the_player_home_through_the_loading_screen_once()
    {
        Boot();
        Host.Triggers.Clear();
        Send("MainMenu", "LoadGame");
        // LoadGame is sent twice and then Exit. Only one fade may be triggered, the player must
        // still land in Home, and no quit may be requested, so every call after the first is
        // ignored.
        Send("MainMenu", "LoadGame");
        Send("MainMenu", "Exit");
        Assert.Single(Host.Triggers, "fader: fade");
        Host.Seconds(1f);
        Assert.Equal("Home", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void Exit_quits_after_the_fade_and_escape_quits_at_once()
    {
        Boot();
        Send("MainMenu", "Exit");
        // The two waits bracket the quit between 0.9 and 1.1 seconds after Exit. An earlier quit
        // fails the first check and a later one fails the second.
        Host.Seconds(0.9f);
        Assert.False(Host.QuitRequested);
        Host.Seconds(0.2f);
        Assert.True(Host.QuitRequested);

        // Without the reset, the quit flag left over from the first half would make the Escape
        // check pass on its own.
        Host.Reset();
        Boot();
        // No Host.Seconds follows, so Escape must set the quit flag within this run, without
        // waiting for a fade.
        Program.Run(new[] { "key", "Escape" });
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void The_sound_button_toggles_mute_and_the_menu_button_shows_it()
    {
        Boot();
        var menu = Get<MainMenu>("MainMenu");
        var shop = GameObject.FindGameObjectWithTag("Shop").GetComponent<ShopSystem>();
        // A first boot leaves Mute at 1 with sound on. One press stores 0 and silences the
        // listener, and a second press restores volume 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("Mute"));
        Send("MainMenu", "SoundButton");
        Assert.Equal(0, ObscuredPrefs.GetInt("Mute"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(menu.muteSprites, menu.soundBotton.sprite);
        Assert.Equal("صدا قطع".faConvert(), shop.soundText.text);
        Send("MainMenu", "SoundButton");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(menu.playSprites, menu.soundBotton.sprite);
    }

    [Fact]
    public void The_links_clear_data_test_player_and_fake_level_do_their_part()
    {
        Boot();
        var output = Printed(() =>
        {
            Send("MainMenu", "Instagram");
            Send("MainMenu", "CafeBazar");
        });
        Assert.Contains("[OpenURL] http://Instagram.com/_u/quavotia", output);
        Assert.Contains("setPackage(com.farsitel.bazaar)", output);
        Assert.Contains("startActivity", output);

        ObscuredPrefs.SetInt("level", 4);
        Send("MainMenu", "SetFakeLevel");
        Assert.Equal(4, ObscuredPrefs.GetInt("level"));
        Send("MainMenu", "TestNewPlayer");
        // The default of 7 makes a result of 0 prove the key was written as 0, not left unset.
        Assert.Equal(0, ObscuredPrefs.GetInt("registeredB", 7));
        Send("MainMenu", "ClearData");
        // After ClearData empties the prefs, HideSetupMessage and one frame must set firsttimePlay
        // to 1 again, as on a first launch.
        Assert.Empty(Host.Prefs);
        Send("MainMenu", "HideSetupMessage");
        Host.Frame();
        Assert.Equal(1, ObscuredPrefs.GetInt("firsttimePlay"));
    }
}
