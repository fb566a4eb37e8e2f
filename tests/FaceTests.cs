/*
 * Tests for the face-recognition minigame, run through the same text commands as the fight tests.
 * Case boots the game, writes the level and quest kind to the prefs, loads the Face scene and
 * returns its component. ToSuspects pages past the witness pages. Each test then sends messages by
 * object name, steps simulated time with Host.Seconds, and checks the UI and ObscuredPrefs. Case
 * must run before any send, because it is the step that loads the scene the sends reach.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The face-recognition case (JOBS R1–R3) on the Face scene with the cases of data/Face.json.</summary>
public class FaceTests : GameTest
{
    /// <summary>
    /// Goes through FightTests.Run, which splits the command into words for Program.Run, so both
    /// test classes share one command syntax.
    /// </summary>
    static void Run(string command) => FightTests.Run(command);

    /// <summary>The case of a film part on the given level, after the boot.</summary>
    static FaceRecognazation Case(int level = 1)
    {
        // The level and quest kind are written after the boot and before the scene loads, so the
        // loaded case can read them. Index 0 in questKind0 is film part 0, whose stars and part
        // counter the tests check later.
        Boot();
        ObscuredPrefs.SetInt("filmingLevel", level);
        ObscuredPrefs.SetInt("questKind0", (int)QuestKind.FaceRecognize);
        Run("load Face");
        return Get<FaceRecognazation>("FaceRecognazation");
    }

    /// <summary>Through the witness pages to the suspects.</summary>
    static void ToSuspects(FaceRecognazation game)
    {
        // Capped at ten sends so a scene that never shows section[1] still ends the loop; the
        // test's own asserts then fail. In the first test, three NextPage sends reach the
        // suspects.
        for (int i = 0; i < 10 && !game.section[1].activeSelf; i++) Run("send FaceRecognazation NextPage");
    }

    [Fact]
    public void A_case_hears_its_witness_shows_the_suspects_and_the_right_pick_pays_the_seconds_left_then_goes_home()
    {
        // Level 3 shows as "3" placed in front of the converted label. The witness is then read
        // from level[2], so the level number counts from one and the list index from zero.
        var game = Case(3);
        Assert.Equal("3" + Fa.faConvert("پرونده شماره "), game.filmingLevelText.text);
        Assert.True(game.dialogues[0].gameObject.activeSelf);
        Run("send FaceRecognazation NextPage");
        Assert.Equal(1, game.witness.Count(w => w.activeSelf));
        Run("send FaceRecognazation NextPage");
        Assert.True(game.baloon.activeSelf);
        // The witness drawing sits on face[8], with the hair variant the level data names.
        var witness = Get<FaceRecognazation>("FaceRecognazation").level[2].face1;
        Assert.True(game.face[8].hair[witness.hair].activeSelf);
        Run("send FaceRecognazation NextPage");
        Assert.True(game.section[1].activeSelf);
        Assert.True(game.clock.transform.parent.gameObject.activeSelf);
        // Faces 0, 5, 6 and 7 are the suspect cards. At this level only the first two are shown.
        Assert.Equal(new[] { true, true, false, false }, new[] { 0, 5, 6, 7 }.Select(f => game.face[f].card.activeSelf));

        // After 37.5 s the fill is 0.625, which is 1 − 37.5/100. The coin text reads 6 at that
        // moment, and 6 is what the correct pick pays.
        Host.Seconds(37.5f);
        Assert.Equal("6", game.coinText.text);
        Assert.Equal(0.625f, game.clock.fillAmount, 2);
        // The card is clicked twice, but money stays at 6, so a repeated click does not pay again.
        Run("send FaceRecognazation ClickOnCards 0");
        Run("send FaceRecognazation ClickOnCards 0");
        // The result page appears only after a delay, hence the one-second step.
        Host.Seconds(1f);
        Assert.True(game.SuccessPage.activeSelf);
        Assert.Equal(6, ObscuredPrefs.GetInt("money"));

        // A passed NextLevel records one star for part 0, moves currentFilmPart to 1 and sends the
        // game home.
        Run("send MiniGameManager NextLevel true");
        Assert.Equal(1, ObscuredPrefs.GetInt("filmPartStars0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("currentFilmPart"));
        Assert.Equal("Home", ObscuredPrefs.GetString("targetLevel"));
    }

    [Fact]
    public void A_wrong_pick_fails_pays_nothing_and_stores_no_star_and_a_card_is_highlighted_once()
    {
        var game = Case();
        ToSuspects(game);
        // Card5 is highlighted first and then Card0. Only Card5 turns yellow, so once a card is
        // highlighted, later highlights are ignored.
        Run("send Card5 Highlight");
        Run("send Card0 Highlight");
        Assert.Equal(Color.yellow, game.face[5].card.GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.white, game.face[0].card.GetComponent<UnityEngine.UI.Image>().color);
        // Click index 1 is the card of face[5], and here it is a decoy. The redraw test uses the
        // same index to pick face[5] once it is made the match.
        Run("send FaceRecognazation ClickOnCards 1");
        Host.Seconds(1f);
        Assert.True(game.FailedPage.activeSelf);
        Assert.Equal(0, ObscuredPrefs.GetInt("money"));
        // A failed NextLevel stores zero stars but still moves the part counter from 0 to 1.
        Run("send MiniGameManager NextLevel false");
        Assert.Equal(0, ObscuredPrefs.GetInt("filmPartStars0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("currentFilmPart"));
    }

    [Fact]
    public void Quitting_a_case_burns_only_the_part_being_played()
    {
        Case();
        ObscuredPrefs.SetInt("filmPartStars0", 2);
        ObscuredPrefs.SetInt("filmPartStars1", 3);
        // Quitting mid-case sets FilmBurned to 1 and clears only part 0's stars (2 becomes 0).
        // Part 1 keeps its 3, and the part counter moves to 1.
        Run("send MiniGameManager QuitGame");
        Assert.True(Host.QuitRequested);
        Assert.Equal((0, 3, 1, 1), (ObscuredPrefs.GetInt("filmPartStars0"), ObscuredPrefs.GetInt("filmPartStars1"), ObscuredPrefs.GetInt("currentFilmPart"), ObscuredPrefs.GetInt("FilmBurned")));

        // The next launch: a case solved and then quit is not burned.
        Host.Reset();
        // The prefs carry over to this second run: part 1 still holds 3 stars. After a solved
        // case, quitting leaves FilmBurned at 0.
        var game = Case();
        ToSuspects(game);
        Run("send FaceRecognazation ClickOnCards 0");
        Host.Seconds(1f);
        Run("send MiniGameManager QuitGame");
        Assert.Equal((3, 1, 0), (ObscuredPrefs.GetInt("filmPartStars1"), ObscuredPrefs.GetInt("currentFilmPart"), ObscuredPrefs.GetInt("FilmBurned")));
    }

    [Fact]
    public void The_suspect_who_matches_the_witnesses_best_is_the_culprit()
    {
        var game = Case();
        ToSuspects(game);
        // Redraw the first decoy as the witness's drawing: now the decoy is the one to pick.
        var witness = game.level[0].face1;
        // For each of the four features, only the variant matching the witness stays active, so
        // face[5] now matches the witness on hair, eye, nose and mouth.
        foreach (var (variants, v) in new[] { (game.face[5].hair, witness.hair), (game.face[5].eye, witness.eye), (game.face[5].nose, witness.nose), (game.face[5].mouth, witness.mouth) })
            for (int i = 0; i < 4; i++) variants[i].SetActive(i == v);
        // Setup rescores the cards. The "4" on face[5] counts its four matching features.
        Run("send FaceRecognazation Setup");
        Assert.Equal("4", game.face[5].infoText.text);
        Run("send FaceRecognazation ClickOnCards 1");
        Host.Seconds(1f);
        Assert.True(game.SuccessPage.activeSelf);
    }

    [Fact]
    public void Suspects_and_witnesses_grow_with_the_level()
    {
        var game = Case();
        // Each tuple is gameLevel, then shown suspects (faces 0, 5, 6, 7), then shown witnesses
        // (faces 1–4). For example, 29 gives three suspects and two witnesses.
        foreach (var (level, suspects, witnesses) in new[] { (19, 2, 1), (20, 2, 2), (29, 3, 2), (59, 4, 3), (80, 4, 4) })
        {
            game.gameLevel = level;
            Run("send FaceRecognazation ShowCards");
            Assert.Equal(suspects, new[] { 0, 5, 6, 7 }.Count(f => game.face[f].card.activeSelf));
            Assert.Equal(witnesses, new[] { 1, 2, 3, 4 }.Count(f => game.face[f].card.activeSelf));
        }

        // Stepping to a level with two witnesses scores the suspects with both: 3 + 4 matches.
        while (game.level.Count < 21) game.level.Add(game.level[0]);
        // The loop above pads the list to 21 entries by copying level[0], so stepping forward from
        // 19 reaches an entry that exists.
        game.gameLevel = 19;
        Run("send FaceRecognazation LoadLevel true");
        Assert.Equal("7", game.face[0].infoText.text);
    }

    [Fact]
    public void Hints_pause_the_clock_cost_fifty_coins_or_a_film_hide_the_runner_up_and_the_menu_reaches_the_video_and_shop()
    {
        var game = Case(3);
        ToSuspects(game);
        // Triggers are cleared so the later Contains checks only see events this test raises.
        Host.Triggers.Clear();
        Run("send MiniGameManager ShowHintMenu true");
        Assert.Contains("hintMenu: show=True", Host.Triggers);
        string coins = game.coinText.text;
        float fill = game.clock.fillAmount;
        // The fill is unchanged after two seconds, so the open menu freezes the clock.
        Host.Seconds(2f);
        Assert.Equal(fill, game.clock.fillAmount);
        // Closed with no hint, the menu lets the clock run again and hides the video button.
        Run("send MiniGameManager ShowHintMenu false");
        Assert.False(Get<MiniGameManager>("MiniGameManager").videoAds.activeSelf);
        Host.Seconds(1f);
        Assert.True(game.clock.fillAmount < fill);
        Run("send MiniGameManager ShowHintMenu true");
        fill = game.clock.fillAmount;

        // With the coins the boot leaves, this first Use_Money hides nothing. At 60 coins the
        // second call takes 50 (leaving 10), hides the runner-up on face[5] and lets the clock run
        // again.
        Run("send MiniGameManager Use_Money");
        Assert.True(game.face[5].card.activeSelf);
        ObscuredPrefs.SetInt("money", 60);
        Run("send MiniGameManager Use_Money");
        Assert.False(game.face[5].card.activeSelf);
        Assert.Equal(10, ObscuredPrefs.GetInt("money"));
        Assert.True(game.clock.fillAmount < fill);

        Run("send MiniGameManager Use_MOVIE");
        Assert.Equal(11, ObscuredPrefs.GetInt("movie"));
        // The video award raises money from 10 to 60, a gain of 50.
        Run("send MiniGameManager ShowVideoAds");
        Assert.Equal(60, ObscuredPrefs.GetInt("money"));
        Run("send MiniGameManager OpenShop");
        Assert.Contains("p_Shop: show=True", Host.Triggers);

        // Pause and Resume freeze and restart the clock in the same way the hint menu does.
        Run("send FaceRecognazation Pause");
        fill = game.clock.fillAmount;
        Host.Seconds(1f);
        Assert.Equal(fill, game.clock.fillAmount);
        Run("send FaceRecognazation Resume");
        Host.Seconds(1f);
        Assert.True(game.clock.fillAmount < fill);
    }

    [Fact]
    public void The_authoring_tools_step_levels_redraw_faces_until_one_suspect_leads_and_cycle_parts()
    {
        var game = Case();
        // Stepping back from the default case lands on 0. Ten steps forward then stop at 7, so the
        // level index does not go past 7.
        Run("send FaceRecognazation LoadLevel false");
        Assert.Equal(0, (int)game.gameLevel);
        for (int i = 0; i < 10; i++) Run("send FaceRecognazation LoadLevel true");
        Assert.Equal(7, (int)game.gameLevel);
        Assert.True(game.face[0].hair[game.level[7].quest.hair].activeSelf);

        // NotShuffled stays false after both redraw commands, so the suspects are left in the
        // mixed state the checks expect.
        Run("send FaceRecognazation AutoGameDesign");
        Assert.False(game.NotShuffled());
        Run("send FaceRecognazation ChangeFaces");
        Assert.False(game.NotShuffled());

        int hair = game.level[7].quest.hair;
        // ChangeQuest 1 moves the quest's hair to the next of four variants, wrapping around, so
        // hair 3 becomes 0. The card on face[0] then shows exactly that one variant.
        Run("send FaceRecognazation ChangeQuest 1 face[0] level[7].quest");
        Assert.Equal((hair + 1) % 4, game.level[7].quest.hair);
        Assert.True(game.face[0].hair[(hair + 1) % 4].activeSelf);
        Assert.Equal(1, game.face[0].hair.Count(h => h.activeSelf));

        // With the card reference cleared, FindFaces links face[3] back to the object named Card3.
        game.face[3].card = null;
        Run("send FaceRecognazation FindFaces");
        Assert.Same(Obj("Card3"), game.face[3].card);
    }
}
