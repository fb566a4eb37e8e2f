/*
 * Tests the medal screen, which Medal() reaches by writing the four trait prefs, loading Home and
 * sending Button_LoadLevel with "Medal". The traits decide which gift index each of the three gift
 * slots holds. One pick stores the super power and later picks keep it. LoadLevel moves on to the
 * Map scene.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The medal screen (JOBS E1), reached from a scene button as the home hub's Button_LoadLevel reaches it.</summary>
public class MedalTests : GameTest
{
    /// <summary>
    /// Uses FightTests' runner, which takes a whole command as one space-separated string.
    /// </summary>
    static void Run(string command) => FightTests.Run(command);

    static MedalManager Medal(int courage, int humor, int intelligence, int artistic)
    {
        Boot();
        ObscuredPrefs.SetInt("homeTutorial", 1);
        // Keys are written with the spellings the game reads, in the order courage, humor,
        // intelligence, artistic, which is also the gift index order 0–3.
        foreach (var (trait, points) in new[] { ("courae", courage), ("sensofhumor", humor), ("intelligence", intelligence), ("artistic", artistic) })
            ObscuredPrefs.SetInt(trait, points);
        Run("load Home");
        Run("send HomeManager Button_LoadLevel Medal");
        Assert.Equal("Medal", Application.loadedLevelName);
        return Get<MedalManager>("MedalManager");
    }

    [Fact]
    public void The_traits_give_three_gifts_one_pick_names_the_super_power_once_and_the_screen_goes_on_to_the_map()
    {
        // Humor leads, and opening gift slot 2 stores SenceOfHumor as the super power. Humor's
        // name and medal at index 1 show, slot 2 hides, and Explode moves to it.
        var medals = Medal(1, 5, 1, 1);
        Assert.Equal(new[] { 1, 1, 1 }, medals.chances);
        Assert.True(medals.OpenedIcon_2[1].activeSelf);
        Run("send MedalManager SelectGift 2");
        Assert.Equal("SenceOfHumor", ObscuredPrefs.GetString("SuperPower"));
        Assert.Equal("Yes", ObscuredPrefs.GetString("SuperPower_Selected"));
        Assert.True(medals.Names[1].activeSelf && medals.MedalImages[1].activeSelf);
        Assert.False(medals.gifts[2].activeSelf);
        Assert.Equal(medals.gifts[2].transform.position, medals.Explode.transform.position);

        // A second pick, even with Gift0 set to artistic's 3, keeps the stored power and leaves
        // slot 0 showing.
        ObscuredPrefs.SetInt("Gift0", 3);
        Run("send MedalManager SelectGift 0");
        Assert.Equal("SenceOfHumor", ObscuredPrefs.GetString("SuperPower"));
        Assert.True(medals.gifts[0].activeSelf);

        // LoadLevel marks NewMap1, and two frames later the Map scene shows medal 1.
        Run("send MedalManager LoadLevel");
        Assert.Equal(1, ObscuredPrefs.GetInt("NewMap1"));
        Run("frames 2");
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.True(Get<MapManager>("MapManager").MedalImages[1].activeSelf);
    }

    [Theory]
    [InlineData(4, 1, 1, 1, new[] { 0, 0, 0 })]
    [InlineData(1, 1, 1, 4, new[] { 3, 3, 3 })]
    [InlineData(3, 3, 1, 1, new[] { 0, 1, 1 })]
    [InlineData(1, 3, 3, 1, new[] { 1, 2, 2 })]
    [InlineData(2, 2, 2, 2, new[] { 0, 1, 2 })]
    [InlineData(3, 1, 3, 3, new[] { 0, 2, 3 })]
    public void The_highest_traits_choose_the_gifts(int courage, int humor, int intelligence, int artistic, int[] gifts)
    {
        Medal(courage, humor, intelligence, artistic);
        Assert.Equal(gifts, new[] { 0, 1, 2 }.Select(i => ObscuredPrefs.GetInt("Gift" + i)).ToArray());
    }

    [Fact]
    public void The_critic_writes_of_the_leading_trait_and_a_newcomer_when_none_leads()
    {
        Medal(1, 1, 1, 1);
        // All-zero traits give the newcomer text, while 1 6 2 2 gives humor's text.
        Run("send Attributes Show 0 0 0 0");
        Assert.Contains(Fa.faConvert("تازه واردی"), Get<Attributes>("Attributes").dText.text);
        Run("send Attributes Show 1 6 2 2");
        Assert.Contains(Fa.faConvert("بزله گویی"), Get<Attributes>("Attributes").dText.text);
    }
}
