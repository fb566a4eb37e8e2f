// Scene builder for the first part (001_part): its coin shop (ShopManager with its TextMeshes and
// added page) with a ClickDetect button per coin pack and one to close it. The code loads no scene
// by name for it, so the example opens it with `load CoinShop`.
using UnityEngine;

public static partial class Scenes
{
    static void CoinShop()
    {
        var shop = Make<ShopManager>("CoinShop");
        shop.CoinAddedPage = Child("CoinAddedPage", shop.transform);
        shop.CoinAddedPage.AddComponent<SpriteRenderer>();
        shop.CoinAddedPage.AddComponent<LayerOrder>().layer = 5;
        shop.CoinAddedPage.SetActive(false);
        Fill(shop, shop.transform);
        for (int pack = 1; pack <= 5; pack++) ClickButton("Buy_coin" + pack, shop.gameObject, "Ok", "coin" + pack);
        ClickButton("Exit", shop.gameObject, "Exit", "");
    }

    static ClickDetect ClickButton(string name, GameObject target, string func, string param)
    {
        var button = Make<ClickDetect>(name);
        button.gameObject.AddComponent<Animation>();
        button.gameObject.AddComponent<AudioSource>();
        button.sounds = new[] { new AudioClip() };
        button.obj = target;
        button.func = func;
        button.param = param;
        return button;
    }
}
