/*
 * Tests for the coin shop scene, driven by taps and sent messages. Coins are stored in PlayerPrefs
 * under "moey". A purchase plays the button's click animation and sound and pays 0.5 s after the
 * tap. The added-coins page then stays up for 2.5 s, and a second purchase made inside the 2 s
 * guard pays nothing. The tests only step time forward, so each one depends on the order of its
 * taps.
 */
using UnityEngine;
using Xunit;

/// <summary>The first part's coin shop, click detector and sorting order (JOBS $4), in its scene.</summary>
public class FirstPartTests : GameTest
{
    static ShopManager Shop()
    {
        Program.Run(new[] { "load", "CoinShop" });
        return Get<ShopManager>("CoinShop");
    }

    [Fact]
    public void A_pack_button_adds_its_coins_half_a_second_after_the_tap_and_shows_the_page_for_two_and_a_half()
    {
        // Right after the tap nothing is stored yet. Half a second later the pack's 1500 is added,
        // for a total of 1600.
        var shop = Shop();
        Program.Run(new[] { "tap", "Buy_coin2" });
        Assert.Equal("click", Get<Animation>("Buy_coin2").lastPlayed);
        Assert.True(Get<AudioSource>("Buy_coin2").isPlaying);
        Assert.Equal(100, PlayerPrefs.GetInt("moey", 100));
        Host.Seconds(0.5f);
        Assert.Equal(1600, PlayerPrefs.GetInt("moey"));
        Assert.Equal("1500", shop.addedCoinTxt.text);
        Assert.True(shop.CoinAddedPage.activeSelf);
        Assert.Equal(5, shop.CoinAddedPage.GetComponent<SpriteRenderer>().sortingOrder);

        // Inside the 2 s guard a second purchase pays nothing.
        Program.Run(new[] { "tap", "Buy_coin5" });
        Host.Seconds(0.5f);
        Assert.Equal(1600, PlayerPrefs.GetInt("moey"));
        Assert.Equal("1600", shop.scoreMesh.text);

        // Two more seconds close the page, 2.5 s after it opened. Buy_coin1 then adds 500, making
        // 2100.
        Host.Seconds(2f);
        Assert.False(shop.CoinAddedPage.activeSelf);
        Program.Run(new[] { "tap", "Buy_coin1" });
        Host.Seconds(0.5f);
        Assert.Equal(2100, PlayerPrefs.GetInt("moey"));
    }

    [Fact]
    public void An_unknown_pack_adds_nothing_a_video_award_and_add_coin_add_theirs_and_exit_closes()
    {
        var shop = Shop();
        // Ok with an unknown pack name changes nothing and does not open the page.
        Send("CoinShop", "Ok", "coin9");
        Assert.Equal(100, PlayerPrefs.GetInt("moey", 100));
        Assert.False(shop.CoinAddedPage.activeSelf);

        // AddCoinTapsel adds 50 (100 to 150) and opens the page. AddCoin then adds 0 and 500,
        // making 650.
        Send("CoinShop", "AddCoinTapsel", "50");
        Assert.Equal(150, PlayerPrefs.GetInt("moey"));
        Assert.Equal("150", shop.coins.text);
        Assert.True(shop.CoinAddedPage.activeSelf);
        Send("CoinShop", "AddCoin", "0");
        Send("CoinShop", "AddCoin", "500");
        Assert.Equal(650, PlayerPrefs.GetInt("moey"));

        // Exit closes the shop only after half a second.
        Program.Run(new[] { "tap", "Exit" });
        Assert.True(shop.gameObject.activeSelf);
        Host.Seconds(0.5f);
        Assert.False(shop.gameObject.activeSelf);
    }
}
