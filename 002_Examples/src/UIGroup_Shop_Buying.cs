/*
 * Creates the store event handler before initializing SOOMLA, then passes shop button item ids to
 * the store.
 */
using UnityEngine;

public class UIGroup_Shop_Buying : MonoBehaviour {
	
	private StoreEventHandler handler;
	
	private void Start() {
		handler=new StoreEventHandler();
		Soomla.Store.SoomlaStore.Initialize(new StoreAssets());
	}
	
	
public void Purchase(string s){		
Soomla.Store.StoreInventory.BuyItem(s);
}

public void OnBazarPurchaseComplete(string token, int coins){		
SendMessage("Ok",coins);
}

public void OnConsume(){			
}

public void OnBazarPurchaseFailed(string result){			
}
}
