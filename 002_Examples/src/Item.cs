/*
 * Shop card for one ScriptableItems asset. It registers with the HomeManager on the
 * GameController-tagged object, fills texts, sprite, power bar and life bar from the asset, and
 * keeps the buy, select and offer controls in step with the owned and selected flags. Selectme,
 * BuyMe and DamageItem change the asset's stored state, then rerun the same refresh steps:
 * DamageStatus, ChangeSelectionBorders and OwnedStatus. Money lives in ObscuredPrefs under
 * "money".
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Item : MonoBehaviour
{

    [Header("Database : Scriptable Items")]
    public ScriptableItems item;


    [Space(15)]
	[Header("Text")]
    public Text nameText;
    public Text categoryNameText;
    public Text offerText;
    public Text featureText;
    public Text powerNameText;
    public Text priceText;

	[Space(15)]
	[Header("Image")]
    public Image ItemImage;
    public Image powerImage;
    public Image damageImage;
    public Image[] borders;


	[Space(15)]
	[Header("GameObject")]
    public GameObject BuyButton;
    public GameObject SelectButton;
    public GameObject OfferObject;
    HomeManager home;

    void Awake()
    {
        // Registering in Awake means HomeManager knows every scene card before any card's Start
        // runs; each category goes to its own Add_ method.
        home = GameObject.FindWithTag("GameController").GetComponent<HomeManager>();
        // ** give me to manager 
        if(home)
        {
            switch (item.category)
            {
                case ItemCategory.Assets:
                    home.Add_Assets(this);
                    break;
                case ItemCategory.Accessories:
                    home.Add_Accessories(this);
                    break;
                case ItemCategory.Techninques:
                    home.Add_Techniques(this);
                    break;
            }
        }
    }

    void Start()
	{
		// Loading first means owned, selected and itemLife come from saved prefs before the UI
		// reads them; Price also refreshes priceAfterOffer as a side effect.
		item.LoadData();

		priceText.text = "" + item.Price();
        // The bars scale on x only, so power 0.5 draws a half-width bar.
        Vector3 power = new Vector3(item.power, 1, 1);
        powerImage.transform.localScale = power;
        nameText.text = item.name;
        powerNameText.text = item.powerName();
        offerText.text = item.offer + "%";
		featureText.text = item.feature;
        ItemImage.sprite = item.itemSprite;
        categoryNameText.text = item.categoryName();
        DamageStatus();
        ChangeSelectionBorders();
        OwnedStatus();      
    }

    void DamageStatus()
    {
        Vector3 damage = new Vector3(item.itemLife, 1, 1);
        damageImage.transform.localScale = damage;

        // A life of 0 also clears selected and owned and saves both, so a worn-out item must be
        // bought again.
        if (item.itemLife <= 0)
        {
            item.itemLife = 0;
            item.SaveSelected(false);
            item.SetOwned(false);
        }        
    }

    void OwnedStatus()
    {
        BuyButton.SetActive(!item.owned);
        // Select shows only for owned, unselected items, and Offer only for unowned items with a
        // discount above 0.
        SelectButton.SetActive(!item.selected && item.owned);
        OfferObject.SetActive(!item.owned && item.offer > 0);
    }
	

    void ChangeSelectionBorders()
    {
        // The selected item gets a white border; all others get black.
        Color borderColor = Color.black;
        if (item.selected)
            borderColor = Color.white;

        foreach (Image border in borders)
        {
            border.color = borderColor;
        }
    }

    public void Selectme()
	{
        // Clicking an unowned card tries to buy it instead; a successful purchase does not select
        // it.
        if (!item.owned)
        {
            BuyMe();
            return;
        }

        // ** 1st : deselect every atems
        if(home)
        {
            switch (item.category)
            {
                case ItemCategory.Assets:
                    home.Deselect_Assets();
                    break;
                case ItemCategory.Accessories:
                    home.Deselect_Accessories();
                    break;
                case ItemCategory.Techninques:
                    home.Deselect_Techniques();
                    break;
            }
        }

        // save status
        item.SaveSelected(!item.selected);

        ChangeSelectionBorders();
        OwnedStatus();
    }


    public void Deselect_Me()
    {
        Debug.Log(item.name);
        item.SaveSelected(false);
        ChangeSelectionBorders();
        OwnedStatus();
    }

    public void BuyMe()
    {
        ObscuredInt money;
        money = ObscuredPrefs.GetInt("money");

        // Compares money against Price(), which returns the undiscounted price; for example, money
        // 30 and price 25 leave 5.
        if (item.Price() <= money)
        {
            money -= item.Price();
            ObscuredPrefs.SetInt("money", money);
            home.MinusMoney();
            HomeManager.click_sound_static.Play();
        }
        else
        {
            Debug.Log("[Item] Not enought money");
            // If money is short, nothing changes except the shop button being shown and the block
            // sound playing.
            ShopSystem.ShowDownLeftShopButton(true);
            HomeManager.block_sound_static.Play();
            return;
        }

        Debug.Log("[Item] BuyMe ()");
        item.SetOwned(true);
        // A new purchase starts at full life 1 and saves it, so LoadData won't clear ownership on
        // the next load.
        item.itemLife = 1f;
        item.SaveLife();
        
        DamageStatus();
        OwnedStatus();
    }


    public void DamageItem()
    {
        // Removes a random 0 to 0.2 of life per call, so from 0.5 it takes at least three calls to
        // reach 0.
        item.itemLife -= Random.Range(0f, 0.2f);

		if (item.itemLife<0f)
		{
			item.itemLife = 0f;
		}

        item.SaveLife();
            
        DamageStatus();
        ChangeSelectionBorders();        
        OwnedStatus();
    }

}
