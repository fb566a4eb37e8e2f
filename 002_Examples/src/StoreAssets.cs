using UnityEngine;
using Soomla.Store;

/// <summary>
/// Catalog passed to SoomlaStore.Initialize. It has five currency packs and no currencies, goods or
/// categories.
/// </summary>
public class StoreAssets : IStoreAssets {
    /**
     * For Version 2+ of StoreAssets, we've added support for Non-Consumable items (by adding them to
     * the "non-consumable" category).
     * Now you can specify if your game supports non-consumables and an inventory will be created for them
     * in the virtual items DB.
     **/

    /**
     * For Version 3+ of StoreAssets, we've added support for Categories
     * Now you can specify the categories your game supports
     **/

    /** Virtual Currency Packs **/
    public static VirtualCurrencyPack
	Coin1 = new VirtualCurrencyPack(
		"1000 coins", // name
		"A pack of 1000 silver coins", // description
		"coin1", // item id
		1000, // the number of currency units in the pack
		"", // the currency associated with this pack
		new PurchaseWithMarket("coin1",10000) // purchase type
		),
		
    Coin2 = new VirtualCurrencyPack(
		"2000 coins", // name
		"A pack of 2000 silver coins", // description
		"coin2", // item id
		2000, // the number of currency units in the pack
		"", // the currency associated with this pack
		new PurchaseWithMarket("coin2",25000) // purchase type
		),
		
Coin3 = new VirtualCurrencyPack(
		"7000 Coins", // name
		"A pack of 7000 silver coins", // description
		"coin3", // item id
		7000, // the number of currency units in the pack
		"", // the currency associated with this pack
		new PurchaseWithMarket("coin3",50000) // purchase type
		),
	
	Coin4 = new VirtualCurrencyPack(
		"10000 Coins", // name
		"A pack of 10000 silver coins", // description
		"coin4", // item id
		10000, // the number of currency units in the pack
		"", // the currency associated with this pack
		new PurchaseWithMarket("coin4",100000) 
		),
	
	Coin5 = new VirtualCurrencyPack(
		"12000", // name
		"A pack of 12000 silver coins", // description
		"coin5", // item id
		12000, // the number of currency units in the pack
		"", // the currency associated with this pack
		new PurchaseWithMarket("coin5",100000) // purchase type
		)
	;
	
	
    /** Virtual Currency Packs **/

	
    /// <summary>
    /// Retrieves the associated game version with this StoreAssets schema (the "version" in the Economy schema).
    /// </summary>
    /// <returns>The associated game version with this StoreAssets schema.</returns>
    public int GetVersion() {
        // Schema version reported to Soomla for this catalog.
        return 3;
    }

    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[0];
    }

    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualGood[] GetGoods() {
        return new VirtualGood[0];
    }

    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        // These item ids are what ShopSystem.Ok switches on. The coins and movies granted come
        // from Ok, not from each pack's unit count, and Ok grants movies that the packs do not
        // list.
        return new VirtualCurrencyPack[]{Coin1,Coin2,Coin3,Coin4,Coin5};
    }

    /// <summary>
    /// see parent
    /// </summary>
    public VirtualCategory[] GetCategories() {
        // An empty array rather than null, so no categories are declared.
        return new VirtualCategory[] { };
    }
	
}
