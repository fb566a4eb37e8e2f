/*
 * Drives the home hub scene through the test host. Each test boots a new player and enters Home
 * through the main menu. Most tests then write ObscuredPrefs and load Home again, so its managers
 * read those prefs when the scene starts. Input goes through Send and Program.Run, and time passes
 * only through Host.Seconds. Assertions read component fields, prefs, the loaded level name and
 * Host.Triggers, which collects animator calls as strings such as "fader: show". Tests clear
 * Triggers before the step they check, so earlier calls cannot satisfy a Contains.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The home hub (JOBS H1–H8), reached from the main menu's start button as the example reaches it.</summary>
public class HomeTests : GameTest
{
    /// <summary>
    /// Returns the HomeManager of a player still in the home tutorial, because a new player has no
    /// homeTutorial pref; the next test relies on this when page 0 of the tutorial is showing.
    /// </summary>
    static HomeManager GoHome()
    {
        // The 1.2 s wait after LoadGame covers the menu's transition; the scene check follows it
        // so a transition that did not finish fails here rather than as a null component later.
        Boot();
        Send("MainMenu", "LoadGame");
        Host.Seconds(1.2f);
        Assert.Equal("Home", Application.loadedLevelName);
        return Get<HomeManager>("HomeManager");
    }

    /// <summary>A player past the home tutorial, with the prefs a test gives as "key=value" ints.</summary>
    static HomeManager Home(params string[] prefs)
    {
        GoHome();
        // Each argument splits on '=' and its value goes through int.Parse, so "money=230" becomes
        // SetInt("money", 230); an argument without '=' or with a non-integer value throws before
        // Home is reloaded.
        foreach (var kv in prefs.Select(p => p.Split('='))) ObscuredPrefs.SetInt(kv[0], int.Parse(kv[1]));
        // Written after the test's own prefs, so homeTutorial ends at 1 even if an argument set
        // it.
        ObscuredPrefs.SetInt("homeTutorial", 1);
        // The reload builds a new scene, so the HomeManager returned by GoHome belongs to the old
        // one and the component is looked up again.
        Program.Run(new[] { "load", "Home" });
        return Get<HomeManager>("HomeManager");
    }

    [Fact]
    public void The_home_screen_shows_money_films_and_stars_opens_rooms_and_loads_scenes()
    {
        // The star count adds the per-level stars, 3 + 1 = 4, while the film count of 12 is what a
        // player with no "movie" pref sees; ShopTests also counts purchases from 12.
        var home = Home("money=230", "level=2", "LevelStar1=3", "LevelStar2=1");
        Assert.Equal("230", home.coinText.text);
        Assert.Equal("12", home.movieText.text);
        Assert.Equal("4", home.highScoreText.text);
        Assert.False(home.tutorialButton.activeSelf);

        // An open page hides layer 0's button, and Escape both closes the page and brings that
        // button back.
        Send("HomeManager", "Button_OpenPage", "1");
        Assert.True(home.layer[1].page.activeSelf);
        Assert.False(home.layer[0].button.activeSelf);
        Program.Run(new[] { "key", "Escape" });
        Assert.False(home.layer[1].page.activeSelf);
        Assert.True(home.layer[0].button.activeSelf);

        // Parallax: a button moves by the map's scroll over its layer's speed.
        float x = home.layer[3].button.transform.position.x;
        // A drag of -300 over layer 3 should move its button by -300 / 3 = -100; the comparison
        // allows 3 decimal places of float error.
        Program.Run(new[] { "drag", "scrolledBack", "-300" });
        Assert.Equal(x - 100f, home.layer[3].button.transform.position.x, 3);
        Host.Triggers.Clear();
        // The "true" argument makes the car carousel fire swipeback on cars0.
        Send("HomeManager", "Button_NextCar", "true");
        Assert.Contains("cars0: swipeback", Host.Triggers);

        // Loading the pigeon level gives it 3 lives and stores the target, and the player passes
        // through the Loading scene first.
        Send("HomeManager", "Button_LoadLevel", "Pigeon");
        Assert.Equal(3, ObscuredPrefs.GetInt("PigeonLife"));
        Assert.Equal("Pigeon", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    [Fact]
    public void The_first_visit_walks_the_tutorial_pages_with_the_map_drags_and_ends_on_the_map_page()
    {
        var home = GoHome();
        // Showing(page) holds only when that tutorial object is the one active object, so a step
        // that left the previous page on also fails.
        bool Showing(int page) => home.tutorialObjects[page].activeSelf && home.tutorialObjects.Count(o => o.activeSelf) == 1;
        Assert.True(Showing(0));
        // Page buttons are ignored while the tutorial runs.
        Send("HomeManager", "Button_OpenPage", "1");
        Assert.False(home.layer[1].page.activeSelf);
        Send("HomeManager", "NextTutorialPage");
        Assert.True(Showing(1));
        // Page 1 does not advance with time, which is why two seconds leave it showing; only the
        // map drag moves it on.
        Host.Seconds(2f);
        Assert.True(Showing(1));
        // The 500 drag opens page 2, and page 3 follows by itself within 1.1 s. The -1000 drag and
        // another 1.1 s reach page 5, so page 4 is never checked.
        Program.Run(new[] { "drag", "scrolledBack", "500" });
        Assert.True(Showing(2));
        Host.Seconds(1.1f);
        Assert.True(Showing(3));
        Program.Run(new[] { "drag", "scrolledBack", "-1000" });
        Host.Seconds(1.1f);
        Assert.True(Showing(5));
        Assert.True(home.allButtons[0].activeSelf);
        // After DoneTutorial no tutorial object is active and homeTutorial is stored as 1. From
        // then on page 0, the map, opens while page 2 still does not.
        Send("HomeManager", "DoneTutorial");
        Assert.DoesNotContain(home.tutorialObjects, o => o.activeSelf);
        Send("HomeManager", "Button_OpenPage", "2");
        Assert.False(home.layer[2].page.activeSelf);
        Send("HomeManager", "Button_OpenPage", "0");
        Assert.True(home.layer[0].page.activeSelf);
        Assert.Equal(1, ObscuredPrefs.GetInt("homeTutorial"));
    }

    [Fact]
    public void The_map_pages_its_tiles_by_twenty_with_stars_locks_gifts_and_markers()
    {
        // A player at level 2 with 2 stars on level 1 and level 3 being filmed.
        var home = Home("level=2", "LevelStar1=2", "filmingLevel=3");
        var map = Get<MapManager>("MapManager");
        // Tile numbers are 1-based within the current page, so tile n is mapItem[n - 1].
        MapItem Tile(int n) => map.mapItem[n - 1];
        // Two stars light the first two of the three star objects.
        Assert.Equal(new[] { true, true, false }, Tile(1).stars.Select(s => s.activeSelf));
        Assert.Equal("3", Tile(3).mapNumber.text);
        // The filmed level shows its filming marker and not the last-map marker.
        Assert.True(Tile(3).filming.activeSelf);
        Assert.False(Tile(3).lastMap.activeSelf);
        // Tile 4 is beyond reach, so it is locked. With this fixture gifts show on tiles 4 and 10
        // and not on tile 7.
        Assert.True(Tile(4).lockImage.activeSelf);
        Assert.True(Tile(4).gift.activeSelf);
        Assert.False(Tile(7).gift.activeSelf);
        Assert.True(Tile(10).gift.activeSelf);

        // Page 1 holds tiles 21–40, which for a level-2 player are all locked with blank numbers.
        // Stepping back twice stops at page 0 instead of going below it.
        Send("MapManager", "MapNextPage", "1");
        Assert.Equal(1, map.currentPage);
        Assert.Equal(string.Empty, Tile(1).mapNumber.text);
        Assert.True(Tile(1).lockImage.activeSelf);
        Send("MapManager", "MapNextPage", "-1");
        Send("MapManager", "MapNextPage", "-1");
        Assert.Equal(0, map.currentPage);
        Assert.Equal("1", Tile(1).mapNumber.text);

        // Limits pulls a position past the right end back to maxPose.
        map.scrollableObjects.localPosition = new Vector3(5000, 0, 0);
        Send("MapManager", "Limits");
        Assert.Equal(map.maxPose, map.scrollableObjects.localPosition.x);

        // A new map opens two seconds after the tap, once.
        Host.Triggers.Clear();
        // Two taps within the delay still open the fader once, two seconds after the tap.
        Send("MapManager", "ShowMaps");
        Send("MapManager", "ShowMaps");
        Assert.DoesNotContain("fader: show", Host.Triggers);
        Host.Seconds(2f);
        Assert.Single(Host.Triggers, "fader: show");
        Send("MapManager", "OpenMapPolici");
        Assert.True(map.mapsPoliciPanel.activeSelf);
        Send("MapManager", "CloseMapPage");
        Assert.False(map.mapsPoliciPanel.activeSelf);
        map.updateAlert.SetActive(true);
        Send("MapManager", "HideAlert");
        Assert.False(map.updateAlert.activeSelf);
        // The high-score button routes to Login after a two-second delay.
        Send("MapManager", "LoadHighScores");
        Host.Seconds(2f);
        Assert.Equal("Login", ObscuredPrefs.GetString("targetLevel"));
    }

    [Theory]
    [InlineData(GameLevelKind.Fight, 0, "TutorialGame")]
    [InlineData(GameLevelKind.Fight, 1, "Game")]
    [InlineData(GameLevelKind.Polici, 1, "Polici")]
    [InlineData(GameLevelKind.Stunt, 1, "CarStunt")]
    [InlineData(GameLevelKind.Face, 1, "Face")]
    public void Load_target_level_routes_a_film_part_by_its_game_level_kind(GameLevelKind kind, int tutorialPlayed, string scene)
    {
        // These prefs say film 2 is in progress at part 1, so LoadTargetLevel ignores its "Story"
        // argument and routes by gameLevelKind1. Fight goes to TutorialGame only while
        // TutorialPlayed is 0. The fade fires at once and the scene loads within 1.1 s.
        Home();
        ObscuredPrefs.SetInt("level", 1);
        ObscuredPrefs.SetInt("filmingLevel", 2);
        ObscuredPrefs.SetInt("currentFilmPart", 1);
        ObscuredPrefs.SetInt("gameLevelKind1", (int)kind);
        ObscuredPrefs.SetInt("TutorialPlayed", tutorialPlayed);
        Host.Triggers.Clear();
        Send("MapManager", "LoadTargetLevel", "Story");
        Assert.Equal(scene, ObscuredPrefs.GetString("targetLevel"));
        Assert.Contains("fader: fade", Host.Triggers);
        Host.Seconds(1.1f);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void Load_target_level_tells_the_story_first_and_coming_soon_stays()
    {
        Home();
        // With no film in progress the argument is used as given, NewMap0 stays 0 and the fader's
        // "show" bool is set.
        Send("MapManager", "LoadTargetLevel", "Story");
        Assert.Equal("Story", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal(0, ObscuredPrefs.GetInt("NewMap0"));
        Assert.True(Get<TransitionFader>("TransitionFader").animator.GetBool("show"));

        // Each call gets a freshly loaded Home so state from the previous call does not carry
        // over.
        Program.Run(new[] { "load", "Home" });
        Send("MapManager", "LoadTargetLevel", "Polici");
        // EnableExplore is stored as the string "true", not as an int.
        Assert.Equal("true", ObscuredPrefs.GetString("EnableExplore"));
        Program.Run(new[] { "load", "Home" });
        // ComingSoon shows the update alert without starting the fader, and 1.5 s later the player
        // is still in Home.
        Send("MapManager", "LoadTargetLevel", "ComingSoon");
        Assert.True(Get<MapManager>("MapManager").updateAlert.activeSelf);
        Assert.False(Get<TransitionFader>("TransitionFader").animator.GetBool("show"));
        Host.Seconds(1.5f);
        Assert.Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void A_tile_starts_continues_or_asks_before_cancelling_or_replaying_a_film()
    {
        // At level 2, tile 5 is out of reach, so no film starts and filmingLevel stays 0.
        var home = Home("level=2");
        Send("MapItem5", "LoadLevel");
        Assert.Equal(0, ObscuredPrefs.GetInt("filmingLevel"));

        // The current level starts a new film and writes its quests; the film page shows each part's mode.
        Send("MapItem3", "LoadLevel");
        // Tile 3 starts film 3. Its quests and the game kind of each part are written to prefs
        // before the film page shows them; part 0 shows only icon 1 of its five.
        Assert.Equal(3, ObscuredPrefs.GetInt("filmingLevel"));
        Assert.Equal((int)QuestKind.Pekhe, ObscuredPrefs.GetInt("questKind0"));
        Assert.Equal((int)GameLevelKind.Stunt, ObscuredPrefs.GetInt("gameLevelKind1"));
        Assert.True(home.layer[4].page.activeSelf);
        Assert.Equal("3", home.filmMenu.levelNumber.text);
        Assert.Equal(Fa.faConvert("کوچه"), home.filmMenu.filmName.text);
        Assert.Equal(new[] { false, true, false, false, false }, home.filmMenu.filmPart[0].gameKindIcons.Select(i => i.activeSelf));
        Assert.True(home.filmMenu.filmPart[1].gameKindIcons[(int)GameLevelKind.Stunt].activeSelf);

        // With that film started, another tile asks first; a played one asks to replay.
        Program.Run(new[] { "load", "Home" });
        // The reload replaces the scene, so the old HomeManager reference would point at the old
        // scene's objects.
        home = Get<HomeManager>("HomeManager");
        Send("MapItem3", "LoadLevel");
        Assert.True(home.layer[4].page.activeSelf);
        Send("HomeManager", "Button_ClosePages", "true");
        // A different tile while film 3 runs raises the cancel prompt and hides the continue
        // button. CloseAllRUSures restores the button, and Button_StartNewFilm replaces film 3
        // with film 1.
        Send("MapItem1", "LoadLevel");
        Assert.True(home.AreYouSureCancelHalfFilm.activeSelf);
        Assert.False(home.mapContinueButton.activeSelf);
        Send("HomeManager", "CloseAllRUSures");
        Assert.False(home.AreYouSureCancelHalfFilm.activeSelf);
        Assert.True(home.mapContinueButton.activeSelf);
        Send("HomeManager", "Button_StartNewFilm");
        Assert.Equal(1, ObscuredPrefs.GetInt("filmingLevel"));
        // The map page, opened again, sets its tiles up for the film just started.
        Send("HomeManager", "Button_ClosePages", "false");
        Send("HomeManager", "Button_OpenPage", "0");
        Send("MapItem1", "LoadLevel");
        Assert.True(home.layer[4].page.activeSelf);
        Assert.False(home.AreYouSureCancelHalfFilm.activeSelf);

        // With no film in progress, tile 2 is already played at level 2, so it asks to replay and
        // sets GameMode.
        ObscuredPrefs.SetInt("filmingLevel", 0);
        Program.Run(new[] { "load", "Home" });
        home = Get<HomeManager>("HomeManager");
        Send("MapItem2", "LoadLevel");
        Assert.True(home.AreYouSureReplayPlayedFilm.activeSelf);
        Assert.Equal("LootiwarReplay", ObscuredPrefs.GetString("GameMode"));
    }

    [Fact]
    public void A_finished_film_with_enough_stars_is_done_and_rolls_on_and_one_with_too_few_is_cancelled()
    {
        // Film 1's parts hold 1 + 3 + 3 + 3 = 10 stars. Level 1 records 3 stars, "movie" becomes
        // 12 + 1 = 13, all ten total-star objects light, and the result stars follow within 1.2 s.
        var home = Home("filmingLevel=1", "currentFilmPart=4", "filmPartStars0=1", "filmPartStars1=3", "filmPartStars2=3", "filmPartStars3=3");
        Assert.True(home.donePanel.activeSelf);
        Assert.Equal(3, ObscuredPrefs.GetInt("LevelStar1"));
        Assert.Equal(13, ObscuredPrefs.GetInt("movie"));
        Assert.True(home.FilmGift.activeSelf);
        Assert.Equal(Fa.faConvert("لوتی"), home.resultFilmText.text);
        Assert.Equal(10, home.ResultTotalStars.Count(s => s.activeSelf));
        Host.Seconds(1.2f);
        Assert.All(home.ResultStars, s => Assert.True(s.activeSelf));
        // Home opened again before the panel is closed shows it again but counts the film once.
        Program.Run(new[] { "load", "Home" });
        home = Get<HomeManager>("HomeManager");
        Assert.True(home.donePanel.activeSelf);
        Assert.Equal(13, ObscuredPrefs.GetInt("movie"));

        // Closing the panel raises level to 1, moves filming on to level 2 and resets the part to
        // 0; the star count then shows level 1's 3.
        Send("HomeManager", "Close_Done");
        Assert.Equal(1, ObscuredPrefs.GetInt("level"));
        Assert.Equal(2, ObscuredPrefs.GetInt("filmingLevel"));
        Assert.Equal(0, ObscuredPrefs.GetInt("currentFilmPart"));
        Assert.False(home.donePanel.activeSelf);
        Assert.Equal("3", home.highScoreText.text);

        ObscuredPrefs.SetInt("currentFilmPart", 4);
        // Parts 1–3 at one star each leave the film short of its stars, so Home opens the cancel
        // panel over the film page. Cancelling clears filmingLevel and the part stars.
        foreach (var part in new[] { 1, 2, 3 }) ObscuredPrefs.SetInt("filmPartStars" + part, 1);
        Program.Run(new[] { "load", "Home" });
        home = Get<HomeManager>("HomeManager");
        Assert.True(home.cancelPanel.activeSelf);
        Assert.True(home.layer[4].page.activeSelf);
        Send("HomeManager", "Button_Cancel_Film");
        Assert.Equal(0, ObscuredPrefs.GetInt("filmingLevel"));
        Assert.Equal(0, ObscuredPrefs.GetInt("filmPartStars1"));
        Assert.False(home.cancelPanel.activeSelf);

        // From level 6 a film needs five stars.
        home = Home("level=5", "filmingLevel=6", "currentFilmPart=4", "filmPartStars0=1", "filmPartStars1=1", "filmPartStars2=1", "filmPartStars3=1");
        // Four parts at one star each give 4, below the five needed from level 6.
        Assert.True(home.cancelPanel.activeSelf);

        // A level finished again leaves "level" as it is, and the next film is the one after it.
        Home("level=1", "filmingLevel=1", "currentFilmPart=4", "filmPartStars0=4", "filmPartStars1=4", "filmPartStars2=4", "filmPartStars3=4");
        // Replaying level 1 keeps level at 1 and moves filming to level 2.
        Send("HomeManager", "Close_Done");
        Assert.Equal((1, 2), (ObscuredPrefs.GetInt("level"), ObscuredPrefs.GetInt("filmingLevel")));
    }

    [Fact]
    public void Items_are_bought_with_enough_money_one_is_equipped_per_category_and_wear_takes_them_away()
    {
        var home = Home();
        var tea = Get<Item>("Item_Tea");
        // With no money the buy fails: tea stays unowned and its buy button stays.
        Send("Item_Tea", "BuyMe");
        Assert.False(tea.item.owned);
        Assert.True(tea.BuyButton.activeSelf);

        ObscuredPrefs.SetInt("money", 500);
        // These two calls take 500 down to 320 and give the jacket a full life of 1.
        Send("Item_Tea", "BuyMe");
        Send("Item_Jacket", "Selectme");
        Assert.Equal(320, ObscuredPrefs.GetInt("money"));
        Assert.True(tea.SelectButton.activeSelf && !tea.BuyButton.activeSelf);
        Assert.Equal(1f, ObscuredPrefs.GetFloat("Jacketlife"));

        ObscuredPrefs.SetInt("money", 500);
        Send("Item_Ring", "BuyMe");
        // Jacket and ring share a category, so selecting the ring deselects the jacket; the
        // selected item's border is white and the other black. The tea is in another category, so
        // selecting it leaves the ring selected.
        Send("Item_Jacket", "Selectme");
        Send("Item_Ring", "Selectme");
        Assert.Equal(0, ObscuredPrefs.GetInt("Jacketselected"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Ringselected"));
        Assert.Equal(Color.white, Get<Item>("Item_Ring").borders[0].color);
        Assert.Equal(Color.black, Get<Item>("Item_Jacket").borders[0].color);
        Send("Item_Tea", "Selectme");
        Assert.Equal(1, ObscuredPrefs.GetInt("Ringselected"));

        var ring = Get<Item>("Item_Ring").item;
        // One Damage takes life from 1 to 0.95 and saves it. At 0 life, DamageItem takes the ring
        // away, deselects it and shows its buy button again.
        ring.Damage();
        Assert.Equal(0.95f, ObscuredPrefs.GetFloat("Ringlife"), 3);
        ring.itemLife = 0f;
        Send("Item_Ring", "DamageItem");
        Assert.False(ring.owned);
        Assert.Equal(0, ObscuredPrefs.GetInt("Ringselected"));
        Assert.True(Get<Item>("Item_Ring").BuyButton.activeSelf);

        // Shop page 2 colours shopImages[1], so page numbers here start at 1.
        Send("HomeManager", "SetShopPage_Button", "2");
        Assert.Equal(Get<HomeManager>("HomeManager").OnButtonColor, Get<HomeManager>("HomeManager").shopImages[1].color);
    }

    [Fact]
    public void Bars_refill_each_second_the_first_refill_is_free_and_healing_costs_fifty_or_a_heal_item()
    {
        // A new player starts with full fighter life and FirstTimeHealFree at 0.
        var home = GoHome();
        Assert.Equal(1f, (float)home.fighterLife.present);
        Assert.Equal(0, ObscuredPrefs.GetInt("FirstTimeHealFree"));

        ObscuredPrefs.SetFloat("heroLife", 0.2f);
        ObscuredPrefs.SetFloat("pigeon", 0.5f);
        // Set by hand because GoHome leaves a new player in the tutorial.
        ObscuredPrefs.SetInt("homeTutorial", 1);
        Program.Run(new[] { "load", "Home" });
        home = Get<HomeManager>("HomeManager");
        Host.Seconds(2f);
        // Over two seconds heroLife goes from 0.2 to 0.21 and the pigeon bar from 0.5 to 0.52,
        // which is +0.005 and +0.01 each second. Layer 5's button stays hidden until heroLife is
        // back at 1.
        Assert.Equal(0.21f, ObscuredPrefs.GetFloat("heroLife"), 3);
        Assert.Equal(0.52f, ObscuredPrefs.GetFloat("pigeon"), 3);
        Assert.Equal("21%", Get<UnityEngine.UI.Text>("heroLife_text").text);
        Assert.False(home.layer[5].button.activeSelf);

        // Low life: the film page offers healing instead; an owned tea heals by its power.
        Send("HomeManager", "Button_OpenPage", "0");
        // At this low life, opening page 0 shows the heal options instead. With no tea owned the
        // tea option is hidden and a shop link is offered.
        Assert.True(home.healOptionsAnimator.activeSelf);
        Assert.False(home.layer[0].page.activeSelf);
        Assert.False(home.tea_healObject.activeSelf);
        Assert.True(home.goShopFromHeal.activeSelf);
        // The tea is made owned with full life and saved, so the page shows the tea option on the
        // next open. Using it raises life from about 0.21 into 0.40–0.42, uses the tea up and
        // closes the options.
        home.tea_asset.SetOwned(true);
        home.tea_asset.itemLife = 1f;
        home.tea_asset.SaveLife();
        Send("HomeManager", "Button_OpenPage", "0");
        Assert.True(home.tea_healObject.activeSelf);
        Send("HomeManager", "UseHealAsset", "Tea");
        Assert.InRange((float)home.fighterLife.present, 0.4f, 0.42f);
        Assert.Equal(0, ObscuredPrefs.GetInt("Teaowned"));
        Assert.False(home.healOptionsAnimator.activeSelf);

        // Healing with no money leaves life unchanged. With 70 it fills life to 1 for 50, leaving
        // 20, and within a second heroLife is stored as 1.
        Send("ActivityManager", "Heal");
        Assert.InRange((float)home.fighterLife.present, 0.4f, 0.42f);
        ObscuredPrefs.SetInt("money", 70);
        Send("ActivityManager", "Heal");
        Assert.Equal(1f, (float)home.fighterLife.present);
        Assert.Equal(20, ObscuredPrefs.GetInt("money"));
        Host.Seconds(1f);
        Assert.Equal(1f, ObscuredPrefs.GetFloat("heroLife"));
        Assert.True(home.layer[5].button.activeSelf);
    }

    [Fact]
    public void The_upgrade_page_opens_with_its_help_panels_closed()
    {
        var home = Home();
        var upgrade = Get<UpgradeManager>("UpgradeManager");
        // Both help panels are active before the page opens and closed after.
        Assert.True(upgrade.helpLife.activeSelf && upgrade.helpLight.activeSelf);
        Send("HomeManager", "Button_OpenPage", "2");
        Assert.True(home.layer[2].page.activeSelf);
        Assert.False(upgrade.helpLife.activeSelf);
        Assert.False(upgrade.helpLight.activeSelf);
    }
}
