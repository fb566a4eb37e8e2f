// Scene builders for the boot: Loading (the loading screen, and the first scene), intro (the
// persistent shop, ads and store objects) and MainMenu.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The fields read from the Loading scene's data: the text shown while loading and the hints,
    /// stored as typed.
    /// </summary>
    class LoadingData { public string loadingText; public string[] hints; }
    class MainMenuData { public string setupMessage; }

    static void Loading()
    {
        var data = Data<LoadingData>("Loading");
        var loading = Make<LoadingManager>("LoadingManager");
        // firstScene is shared by the builders, so only the first build of Loading hands the
        // manager true, and every later build gets false.
        loading.firstScene = firstScene;
        firstScene = false;
        // The hints were typed into the Inspector ready for the left-to-right text renderer.
        loading.hints = System.Array.ConvertAll(data.hints, Fa.faConvert);
        // The loading text is set as it stands; only the hints go through faConvert.
        loading.loadingText = Make<Text>("loadingText", loading.transform);
        loading.loadingText.text = data.loadingText;
        Fill(loading, loading.transform);
    }

    static void Intro()
    {
        var shop = Make<ShopSystem>("Shop", null, "Shop");
        shop.tapseller = shop.gameObject.AddComponent<Tapseller>();
        shop.gameObject.AddComponent<UIGroup_Shop_Buying>();
        shop.moneyCountTexts = new Text[1];
        shop.movieCountTexts = new Text[1];
        shop.videoAds = new GameObject[1];
        shop.graphicDetailIcon = new Image[1];
        shop.assets = new ShopAssets { GameOverEffects = new GameObject[1], PauseEffects = new GameObject[1] };
        Fill(shop, shop.transform);

        var ads = Make<AdsManager>("AdsManager");
        ads.Soomla = Child("Soomla", ads.transform);
        // The Soomla child is made inactive as soon as it is made.
        ads.Soomla.SetActive(false);
        Fill(ads, ads.transform);

        // The music object gets DoNotDestroy and its own AudioSource.
        Make<DoNotDestroy>("Music").gameObject.AddComponent<AudioSource>();
        Make<LoadLevel>("LoadLevel");
    }

    static void MainMenu()
    {
        var data = Data<MainMenuData>("MainMenu");
        var menu = Make<MainMenu>("MainMenu");
        // The menu gets two particle slots.
        menu.particles = new GameObject[2];
        menu.setupMessage = Child("setupMessage", menu.transform);
        // The setup message is converted like the loading hints before it is shown.
        Make<Text>("setupMessageText", menu.setupMessage.transform).text = Fa.faConvert(data.setupMessage);
        Fill(menu, menu.transform);
    }
}
