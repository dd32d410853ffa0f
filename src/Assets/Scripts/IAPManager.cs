/*
 * Connects SOOMLA store events to ad removal. Awake subscribes the handlers, initializes the store
 * with the IAPItems catalog, and picks a display currency and price from the device language.
 * Purchases, market purchases and successful restores all end in CheckIAPStatus. Once the
 * remove-ads balance reaches one, it hides the banner and saves RemoveAds as 1. Restore reports
 * its outcome in restoreText.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Soomla.Store;

public class IAPManager : MonoBehaviour {
	public static string currencyCode;
	public static double unitPrice;
	
	public Animator restoreTextAnim;
	public Text restoreText;
	
	void Awake () {
		StoreEvents.OnItemPurchased += PurchaseCallback;
		StoreEvents.OnRestoreTransactionsFinished += RestoreTransactionsCallback;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		
		// The handlers are attached before this call so that events raised while the store
		// initializes reach them.
		SoomlaStore.Initialize (new IAPItems());
		// For example, a French device gets EUR 2.29, a Vietnamese one gets VND 45000, and any
		// other language gets USD 1.99.
		switch(Application.systemLanguage){
		case SystemLanguage.French:
			currencyCode = "EUR";
			unitPrice = 2.29;
			break;
		case SystemLanguage.Vietnamese:
			currencyCode = "VND";
			unitPrice = 45000;
			break;
		default:
			currencyCode = "USD";
			unitPrice = 1.99;
			break;
		}
	}
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		CheckIAPStatus ();
	}
	
	void RestoreTransactionsCallback (bool result) {
		if(result) 
		{
			CheckIAPStatus ();
			
			restoreText.text = "PURCHASES RESTORED";
			restoreTextAnim.SetTrigger ("Success");
		}
		else
		{
			restoreText.text = "RESTORE FAILED";
			restoreTextAnim.SetTrigger ("Success");
		}
	}
	
	void onSoomlaStoreInitialized(){
		
	}
	
	void PurchaseCallback (PurchasableVirtualItem pvi, string payload) {
		CheckIAPStatus ();
	}

	public void Restore () {
		SoomlaStore.RestoreTransactions ();
	}

	public void RemoveAds () {
		StoreInventory.BuyItem (IAPItems.REMOVE_ADS.ItemId);
	}

	void CheckIAPStatus () {
		// Only acts when the item is owned; a zero balance leaves the banner and the saved flag as
		// they are.
		if(StoreInventory.GetItemBalance (IAPItems.REMOVE_ADS.ItemId) >= 1){
			Managers.adsManager.HideBanner();
			
			PlayerPrefs.SetInt ("RemoveAds", 1);
		}
	}
}
