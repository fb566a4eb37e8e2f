using UnityEngine;
using Xunit;

/// <summary>The first part's coin shop, click detector and sorting order (JOBS $4).</summary>
public class FirstPartTests : GameTest
{
    ShopManager Shop()
    {
        var shop = Scenes.Make<ShopManager>("CoinShop");
        shop.coins = Scenes.Make<TextMesh>("coins", shop.transform);
        shop.addedCoinTxt = Scenes.Make<TextMesh>("addedCoinTxt", shop.transform);
        shop.scoreMesh = Scenes.Make<TextMesh>("scoreMesh", shop.transform);
        shop.CoinAddedPage = new GameObject("CoinAddedPage");
        shop.CoinAddedPage.SetActive(false);
        Host.Frame();
        return shop;
    }

    [Fact]
    public void A_coin_pack_adds_its_coins_and_shows_the_added_page_for_two_and_a_half_seconds()
    {
        var shop = Shop();
        shop.SendMessage("Ok", "coin2");
        Assert.Equal(1600, PlayerPrefs.GetInt("moey"));
        Assert.Equal("1500", shop.addedCoinTxt.text);
        Assert.True(shop.CoinAddedPage.activeSelf);

        Host.Seconds(1f);
        shop.SendMessage("Ok", "coin5");
        Assert.Equal(1600, PlayerPrefs.GetInt("moey"));
        Assert.Equal("1600", shop.scoreMesh.text);

        Host.Seconds(1.6f);
        Assert.False(shop.CoinAddedPage.activeSelf);
        shop.SendMessage("Ok", "coin1");
        Assert.Equal(2100, PlayerPrefs.GetInt("moey"));
    }

    [Fact]
    public void An_unknown_pack_adds_nothing_and_a_video_award_adds_its_coins()
    {
        var shop = Shop();
        shop.SendMessage("Ok", "coin9");
        Assert.Equal(100, PlayerPrefs.GetInt("moey", 100));
        Assert.False(shop.CoinAddedPage.activeSelf);

        shop.SendMessage("AddCoinTapsel", 50);
        Assert.Equal(150, PlayerPrefs.GetInt("moey"));
        Assert.Equal("150", shop.coins.text);
        Assert.True(shop.CoinAddedPage.activeSelf);
    }

    [Fact]
    public void A_click_plays_sound_and_animation_then_sends_its_message_half_a_second_later()
    {
        var shop = Shop();
        var button = Scenes.Make<ClickDetect>("ExitButton");
        var animation = button.gameObject.AddComponent<Animation>();
        var audio = button.gameObject.AddComponent<AudioSource>();
        button.sounds = new[] { new AudioClip() };
        button.obj = shop.gameObject;
        button.func = "Exit";
        button.param = "";
        Host.Frame();

        Host.Tap(button.gameObject);
        Assert.Equal("click", animation.lastPlayed);
        Assert.True(audio.isPlaying);
        Assert.True(shop.gameObject.activeSelf);
        Host.Seconds(0.5f);
        Assert.False(shop.gameObject.activeSelf);
    }

    [Fact]
    public void Layer_order_sets_and_keeps_the_renderer_sorting_order()
    {
        var order = Scenes.Make<LayerOrder>("Sprite");
        var renderer = order.gameObject.AddComponent<SpriteRenderer>();
        order.layer = 5;
        Host.Frame();
        Assert.Equal(5, renderer.sortingOrder);
        renderer.sortingOrder = 1;
        Host.Frame();
        Assert.Equal(5, renderer.sortingOrder);
    }
}
