/*
 * Asset for one shop item, created from the Items asset menu, together with its saved state in
 * ObscuredPrefs under the keys id+"owned", id+"selected" and id+"life". LoadData reads these into
 * owned, selected and itemLife; SetOwned, SaveSelected and SaveLife write them back. Price,
 * categoryName and powerName derive display values from the fields. Items in the Techninques
 * category never store or load life.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[CreateAssetMenu(menuName = "Items")]
public class ScriptableItems : ScriptableObject {
    [Space(10)]
	[Header("هﺪﺑ ﺮﻴﻴﻐﺗ لﻭﺍ اﺭ id :ﻪﺟﻮﺗ")]
    public string id = "id";

    [Space(10)]
    public string name = "Item Name";

    public int sub_id = 0;

    public string feature  = "Item feature";

    public ItemCategory category;

    public ItemEffects effects;

    public ObscuredInt    price = 10,offer = 0,itemBaseFee = 5;

    [Space(5)]
    [Header("Final Price")] public ObscuredInt priceAfterOffer = 0;

    public bool owned;
    public bool selected;
    public bool unlocked;

    [Range(0f, 1f)]
    public float power = .5f, itemLife = .5f;

    [Space(10)]
    public Sprite itemSprite;

	void OnEnable()	{
        // Refreshes priceAfterOffer whenever the asset is enabled.
        Price();
	}

	public void ShowTests()
	{
        LoadData();
        MatchPrice();
	}

    public void MatchPrice()
    {
        // For example, itemBaseFee 5 and power 0.5 give floor(5 × 0.5 × 10) = 25.
        price = Mathf.FloorToInt(itemBaseFee * power*10);
        Price();
    }

    public int Price()
    {
        // The discount is offer percent of price: price 10 with offer 20 gives 10 − 20 × 0.1 = 8,
        // stored in priceAfterOffer, while the method still returns price, 10.
        ObscuredFloat disPrice = 1f * (price - offer * (price / 100f));
        priceAfterOffer = Mathf.FloorToInt(disPrice);
        return price;
    }

    public void SetOwned(bool isOwned)
    {
        if (isOwned)
            ObscuredPrefs.SetInt(id + "owned", 1);
        else
            ObscuredPrefs.SetInt(id + "owned", 0);

        owned = isOwned;
    }

    public void SaveSelected(bool isSelected)
    {
        if (isSelected)
        {
            ObscuredPrefs.SetInt(id + "selected", 1);
        }
        else
        {
            ObscuredPrefs.SetInt(id + "selected", 0);
        }

        selected = isSelected;
        Debug.Log("[ScriptableItems] SaveSelected() " + selected +"   >> id: " + id);
    }

    public void LoadData()
    {
        // A stored 1 reads as true; any other value reads as false.
        owned = (ObscuredPrefs.GetInt(id + "owned") == 1);
        selected = (ObscuredPrefs.GetInt(id + "selected") == 1);

        if(category != ItemCategory.Techninques)
        {
            itemLife = ObscuredPrefs.GetFloat(id + "life");
            if (itemLife < 0f)
            {
                itemLife = 0f;
            }

            // An empty life clears both flags and saves them, so an item worn out during play
            // shows as unowned on the next load.
            if (itemLife <= 0)
            {
                SaveSelected(false);
                SetOwned(false);
            }
        }
    }

	public void Damage()
    {
        // Takes a fixed step of 0.05, so about ten calls bring 0.5 to 0. Unlike LoadData, reaching
        // 0 here only deselects and leaves owned unchanged.
        itemLife-=.05f;
        if (itemLife <= 0)
		{
            itemLife = 0;
            SaveSelected(false);
		}
        SaveLife();
    }

    public void SaveLife()
    {
        // Clamps values below zero and deselects; Techninques skip the write, so their life is
        // never saved.
        if (itemLife<0f)
        {
            itemLife = 0f;
            SaveSelected(false);
        }
        
        if(category != ItemCategory.Techninques)
        {
            ObscuredPrefs.SetFloat(id + "life", itemLife);
        }
    }

    public string categoryName()
    {
        string label = string.Empty;

        // The label follows effects, and any effects value without a case leaves it empty.
        switch(effects)
        {
            case ItemEffects.Attacker:
                label = "سلاح".faConvert();
                break;
            case ItemEffects.Defender:
                label = "زره".faConvert();
                break;
            case ItemEffects.LuckyItem:
                label = "انگشتر".faConvert();
                break;
            case ItemEffects.Healer:
                label = "درمان کننده".faConvert();
                break;
        }

        // The Techninques category overrides whatever label effects chose.
        if(category == ItemCategory.Techninques)
        {
            label = "فن".faConvert();
        }

        return label;

    }

    public string powerName()
    {
        string label = string.Empty;

        // Healer has no case here, so it returns an empty label.
        switch(effects)
        {
            case ItemEffects.Attacker:
                label = "ضربه".faConvert();
                break;
            case ItemEffects.Defender:
                label = "دفاع".faConvert();
                break;
            case ItemEffects.LuckyItem:
                label = "شانس".faConvert();
                break;
        }
        return label;
    }
}
