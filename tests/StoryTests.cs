/*
 * Drives the Story scene through its messages and prefs to check how a level's story plays, what
 * it writes to prefs before the level loads, and what the StoryManager's authoring helpers compute
 * and edit. Story() boots, writes the "level" and "storyTutorial" prefs, loads the scene and hands
 * back its StoryManager. Advance() stands in for a player turning one page at a time. Results are
 * read from ObscuredPrefs, UI text fields, Host.Triggers and the loaded level name.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The story scene and the story tools (JOBS S1–S3), with the levels' stories of data/Stories.json.</summary>
public class StoryTests : GameTest
{
    /// <summary>A new save whose last finished level is given, in the Story scene with the tutorial seen.</summary>
    static StoryManager Story(int level, bool tutorialSeen = true)
    {
        // Boot comes first so the two prefs land on a fresh save, and they are written before the
        // load because every assertion after Story() depends on the scene having started from
        // them.
        Boot();
        ObscuredPrefs.SetInt("level", level);
        ObscuredPrefs.SetInt("storyTutorial", tutorialSeen ? 1 : 0);
        Program.Run(new[] { "load", "Story" });
        return Get<StoryManager>("StoryManager");
    }

    /// <summary>What the player does on a page: picks the first answer on the answer page, else taps
    /// Next (twice while the text is still being typed).</summary>
    static void Advance(StoryManager story)
    {
        // Page 1 is the answer page: Next is hidden there (see the first test), so answer 0 is
        // sent and the method returns without a NextPage.
        if (story.page == 1) { Send("StoryManager", "Answer", "0"); return; }
        // While the text is still typing, the first NextPage only completes it; the second one
        // turns the page.
        if (!story.typingDone) Send("StoryManager", "NextPage");
        Send("StoryManager", "NextPage");
    }

    [Fact]
    public void A_story_shows_its_tutorial_once_types_the_quest_word_by_word_and_an_answer_adds_its_trait_then_loads_the_part()
    {
        // With the tutorial unseen the panel is up and the quest text stays empty until
        // TutorialDone starts the typing.
        var story = Story(0, tutorialSeen: false);
        Assert.True(story.tutorial.activeSelf);
        Assert.Equal(string.Empty, story.mainQuestFirst_Text.text);
        Send("StoryManager", "TutorialDone");
        Assert.False(story.tutorial.activeSelf);
        // Each typed word brings its own leading space. After 0.2 s the second word sits in front
        // of the first, so the words are laid right to left.
        Assert.Equal(" " + Fa.faConvert("سلام"), story.mainQuestFirst_Text.text);
        Host.Seconds(0.2f);
        Assert.Equal(" " + Fa.faConvert("لوتی") + " " + Fa.faConvert("سلام"), story.mainQuestFirst_Text.text);
        // A NextPage during typing finishes the text but leaves page at 0; only the next one moves
        // to page 1.
        Send("StoryManager", "NextPage");
        Assert.True(story.typingDone);
        Assert.Equal(0, story.page);
        Send("StoryManager", "NextPage");
        Assert.Equal(1, story.page);
        Assert.False(story.NextButton.activeSelf);

        // On level 0, answer 2 adds 2 to the intelligence pref, shows that trait after " + " and
        // moves on to page 2.
        Send("StoryManager", "Answer", "2");
        Assert.Equal(2, ObscuredPrefs.GetInt("intelligence"));
        Assert.Equal(" + " + Fa.faConvert("هوش"), story.plusText_text.text);
        Assert.Equal(2, story.page);
        // Two more Advance calls reach page 4. A second later the first part's target level, quest
        // kind and count and the storyPlayed flag are in prefs, and Game is loaded.
        Advance(story);
        Advance(story);
        Assert.Equal(4, story.page);
        Host.Seconds(1f);
        Assert.Equal("Game", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal((int)QuestKind.Kill, ObscuredPrefs.GetInt("questKind0"));
        Assert.Equal(2, ObscuredPrefs.GetInt("questCount0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("storyPlayed"));
        Assert.Equal("Game", Application.loadedLevelName);

        // A fresh load with storyTutorial at 1 keeps the panel hidden.
        story = Story(0);
        Assert.False(story.tutorial.activeSelf);
    }

    [Fact]
    public void Relationship_answers_move_each_actors_points()
    {
        // On level 2, one Advance (finish typing, then turn) reaches the answer page. One answer
        // can move several actors at once: here Director by 1 and Esi by 2.
        var story = Story(2);
        Advance(story);
        Send("StoryManager", "Answer", "0");
        Assert.Equal(1, ObscuredPrefs.GetInt("Director"));
        Assert.Equal(2, ObscuredPrefs.GetInt("Esi"));
        Assert.Equal(" + " + Fa.faConvert("رفاقت"), story.plusText_text.text);

        // Each answer is checked from a freshly loaded story. Answer 3 can lower a score (Leyla to
        // -1), and answer 1 raises respect.
        story = Story(2);
        Advance(story);
        Send("StoryManager", "Answer", "3");
        Assert.Equal(1, ObscuredPrefs.GetInt("Esi"));
        Assert.Equal(-1, ObscuredPrefs.GetInt("Leyla"));
        story = Story(2);
        Advance(story);
        Send("StoryManager", "Answer", "1");
        Assert.Equal(1, ObscuredPrefs.GetInt("respect"));
    }

    [Theory]
    [InlineData(0, "0:0 0:1 0:2 0:3")]
    [InlineData(2, "0:0 0:1 0:2 0:3")]
    [InlineData(3, "0:0 0:2")]
    [InlineData(5, "0:0 0:2")]
    [InlineData(1, "0:0 0:2 1:0 1:2")]
    [InlineData(6, "0:0 0:2 1:0 1:2 2:0 2:2")]
    [InlineData(7, "0:0 0:2 1:0 1:2 2:0 2:2 3:0 3:2")]
    public void Each_telling_kind_walks_its_planes_and_pages_then_fades_out_to_the_level(int level, string pages)
    {
        // Each entry is plane:page recorded before an Advance. Levels 3 and 5 go from page 0
        // straight to page 2, and levels 1, 6 and 7 repeat that pair on 2, 3 and 4 planes.
        var story = Story(level);
        var seen = new List<string>();
        // Triggers are cleared so a fade left over from loading cannot end the loop at once. The
        // cap of 20 pages stops a story that never fades.
        Host.Triggers.Clear();
        while (!Host.Triggers.Contains("fader: fade") && seen.Count < 20)
        {
            seen.Add($"{story.plane}:{story.page}");
            Advance(story);
        }
        Assert.Equal(pages, string.Join(" ", seen));
        // After the fade, the level named in the targetLevel pref is the one loaded.
        Host.Seconds(1.1f);
        Assert.Equal(ObscuredPrefs.GetString("targetLevel"), Application.loadedLevelName);
    }

    [Fact]
    public void A_no_story_film_goes_straight_to_its_level()
    {
        // Level 4 has no story to play. The load passes through Loading with the Face part's main
        // quest and side quest kinds already in prefs.
        Boot();
        ObscuredPrefs.SetInt("level", 4);
        Program.Run(new[] { "load", "Story" });
        Assert.Equal("Face", ObscuredPrefs.GetString("targetLevel"));
        Assert.Equal((int)QuestKind.FaceRecognize, ObscuredPrefs.GetInt("questKind0"));
        Assert.Equal((int)QuestKind.Arbade, ObscuredPrefs.GetInt("sideQuestKind0"));
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    [Fact]
    public void The_quest_wording_and_figures_follow_the_kind_and_count()
    {
        // ChangeTitle puts the count after the wording. Chack uses one phrase for 1 and another
        // for 2. For St_TopSpeed with count 2 the figure 80 comes before the wording. Null gives
        // an empty string.
        Assert.Equal(Fa.faConvert(" نفر رو نفله کن") + 3, StoryManager.ChangeTitle(QuestKind.Kill, 3));
        Assert.Equal(Fa.faConvert(" چک بزن") + 1, StoryManager.ChangeTitle(QuestKind.Chack, 1));
        Assert.Equal(Fa.faConvert(" تا چک بزن") + 2, StoryManager.ChangeTitle(QuestKind.Chack, 2));
        Assert.Equal(80 + Fa.faConvert("سرعتت باید برسه به "), StoryManager.ChangeTitle(QuestKind.St_TopSpeed, 2));
        Assert.Equal(string.Empty, StoryManager.ChangeTitle(QuestKind.Null, 5));
        Assert.Equal(Fa.faConvert("به حرف های شاهد ها گوش کن"), StoryManager.ChangeHint(QuestKind.FaceRecognize));
        Assert.StartsWith(Fa.faConvert(" سر نخ پیدا کرد") + 2, StoryManager.ChangeMagNews(QuestKind.Po_Evidence, 2));
        Assert.Equal(95, StoryManager.NeedForSpeed(3));
        // The four power names map to 0–3, "Null" maps to -1, and any other name falls back to 0.
        Assert.Equal(new[] { 0, 1, 2, 3, -1, 0 }, new[] { "Courage", "SenceOfHumor", "Intelligence", "Artistic", "Null", "Other" }.Select(StoryManager.SuperPowerToInt));

        var story = Story(0);
        // The routine difficulty is looked up per movie index (0→25, 1→20, 9→50, 23→40, 69→80).
        // The suspect count grows with the level: 0→2, 29→3, 59→4.
        Assert.Equal(new[] { 25, 20, 50, 40, 80 }, new[] { 0, 1, 9, 23, 69 }.Select(story.RutineDifficultyLevel));
        Assert.Equal(new[] { 2, 3, 4 }, new[] { 0, 29, 59 }.Select(story.GetFaceRecognizationSuspects));
        Assert.Equal(4, story.GetFaceRecognizationLevelDifficulty(20));
        // Movie 0's film 1 holds Po_Evidence with count 2, so its title equals ChangeTitle for
        // that kind and count.
        Assert.Equal(StoryManager.ChangeTitle(QuestKind.Po_Evidence, 2), story.GetQuestTitle(0, 1));
    }

    [Fact]
    public void The_authoring_tools_copy_films_fix_counts_add_films_set_actors_and_count_difficulty()
    {
        var story = Story(0);
        // Movie 0's figures: quests Kill 2, Po_Evidence 2, St_EndLine 1, Face (level 0: 2 + 1), Chack 1 × 7,
        // and a pattern of seven Jahel (7) plus four mixed patterns (1+1+5+1+3+1+5 = 17 each).
        Assert.Equal(2 + 2 + 3 + 3 + 7, story.AllFilmsDifficulty(0));
        Assert.Equal(7 + 4 * 17, story.AllFilmsPatternDifficulty(0));
        // The 17 is AllFilmsDifficulty(0) (2+2+3+3+7). MovieDifficulty adds it to the pattern
        // total: 17 + 75 = 92.
        Assert.Equal(17 + 7 + 4 * 17, story.MovieDifficulty(0));

        // The arguments are target first, then source: movie 0's films are copied into movie 2,
        // including film 1's level kind and film 0's enemy pattern.
        Send("StoryManager", "CopyFromPreviousLevel", "2", "0");
        Assert.Equal(QuestKind.Kill, story.story[2].films[0].questKind);
        Assert.Equal(GameLevelKind.Polici, story.story[2].films[1].gameLevelKind);
        Assert.Equal(EnemyKind.Jahel, story.story[2].films[0].enemyPattern[2]);
        // Copying movie 1 back into movie 0 leaves film 0's quest kind at Kill.
        Send("StoryManager", "CopyFromPreviousLevel", "0", "1");
        Assert.Equal(QuestKind.Kill, story.story[0].films[0].questKind);

        story.story[1].films[2].questKind = QuestKind.St_StopAtEnd;
        story.story[1].films[2].quest_Count = 4;
        // For St_StopAtEnd, SetQuestCount brings the count of 4 back to 1.
        Send("StoryManager", "SetQuestCount", "1", "2");
        Assert.Equal(1, story.story[1].films[2].quest_Count);
        Send("StoryManager", "AddOneFilmToStory");
        Assert.Equal(6, story.story[4].films.Count);
        Assert.Equal(5, story.story[5].films.Count);

        // SetActor writes the actor into every plane of movie 0. ChangeActors then turns on that
        // actor's object alone, and ChangeBackground turns on the Studio backdrop and fills both
        // info texts.
        Send("StoryManager", "SetActor", "Leyla");
        Assert.All(story.story[0].plane, p => Assert.Equal(ActorKind.Leyla, p.supportActor));
        Send("StoryManager", "ChangeActors");
        Assert.True(story.supportingActors[(int)ActorKind.Leyla].activeSelf);
        Assert.Equal(1, story.supportingActors.Count(a => a.activeSelf));
        Send("StoryManager", "ChangeBackground");
        Assert.True(story.Backgrounds[(int)BackgroundKind.Studio].activeSelf);
        Assert.StartsWith("0  " + Fa.faConvert("کارگردان"), story.supportingActor_info.text);
        Assert.Contains("Studio  1", story.backgroundKind_info.text);

        bool was = story.finalizeAssets[0].activeSelf;
        // Finalizin flips the first finalize asset, whatever its state was. The two editor modes
        // show their own canvas and hide the other.
        Send("StoryManager", "Finalizin");
        Assert.Equal(!was, story.finalizeAssets[0].activeSelf);
        Send("StoryManager", "ShowEditorQuestMode", "true");
        Assert.True(story.questCanvas.activeSelf && !story.testerCanvas.activeSelf);
        Send("StoryManager", "ShowEditorPaperMode", "true");
        Assert.True(story.testerCanvas.activeSelf && !story.questCanvas.activeSelf);

        // ShowQuestFurmula fills one amar row per movie. Row numbers are 1-based ("2" for index
        // 1), row 0's routine bar takes the highlight colour, and each movie bar's height is
        // MovieDifficulty divided by amarScaleFactor.
        Send("StoryManager", "ShowQuestFurmula");
        Assert.Equal("2", story.amar[1].MovieNumber.text);
        Assert.Equal(story.amarHighlight, story.amar[0].RutineDifficultyImage.color);
        Assert.Equal(story.MovieDifficulty(1) / story.amarScaleFactor, story.amar[1].MovieDifficultyImage.transform.localScale.y, 4);

        // Printed captures the console output, so the sequence and plane where the searched word
        // was found can be checked.
        var output = Printed(() => Send("StoryManager", "SearchForWord", "کافه"));
        Assert.Contains("in seq 2 / plane 0", output);

        // Movie 6 shares its routine difficulty (25) with movies 0 and 2; the later one is kept.
        story.story[2].films[0].questKind = QuestKind.Zaye;
        Send("StoryManager", "AutoLevel", "6");
        Assert.Equal(QuestKind.Zaye, story.story[6].films[0].questKind);
        // Movie 6 ends with exactly the first five films of movie 2.
        Assert.Equal(story.story[2].films.Take(5).Select(f => f.questKind), story.story[6].films.Select(f => f.questKind));
        Send("StoryManager", "AutoLevelRandom", "3");
        // After the random auto level, film 0 of movie 3 is expected to hold St_StopAtEnd.
        Assert.Equal(QuestKind.St_StopAtEnd, story.story[3].films[0].questKind);
    }
}
