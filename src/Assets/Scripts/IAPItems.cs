/*
 * Defines the store catalog passed to SoomlaStore.Initialize: one lifetime remove-ads good bought
 * through the market, with no currencies, packs or categories.
 */
using UnityEngine;
using Soomla.Store;

public class IAPItems : IStoreAssets {
	static string removeAdsID = "";
	static double removeAdsPrice = 1.99;
	
	/// <summary>
	/// IAPManager buys this item and checks its balance by its item id remove_ads; a lifetime good
	/// is bought once and then kept.
	/// </summary>
	public static VirtualGood REMOVE_ADS = new LifetimeVG(
	                                                     "Remove Ads", "Remove Ads", "remove_ads",
	                                                     new PurchaseWithMarket(removeAdsID, removeAdsPrice));
	
	
	//required from SOOMLA
	public int GetVersion() {
		return 9; 
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] {
		};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {REMOVE_ADS};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {
		};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
	
}
