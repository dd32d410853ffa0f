// Stand-in for Soomla's store: the market answers unpaid. Initialize raises OnSoomlaStoreInitialized; RestoreTransactions finishes true
// with nothing restored; GetItemBalance is 0 unless a test's own call sets it; BuyItem buys nothing and raises no purchase event.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(string productId, double price) { }
	}

	public class PurchasableVirtualItem
	{
		public string ItemId;
	}

	public class VirtualGood : PurchasableVirtualItem { }

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) { ItemId = itemId; }
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action OnSoomlaStoreInitialized;

		internal static void Initialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
		internal static void RestoreFinished(bool success) { if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success); }
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets storeAssets) { StoreEvents.Initialized(); }
		public static void RestoreTransactions() { StoreEvents.RestoreFinished(true); }
	}

	public static class StoreInventory
	{
		public static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		public static void BuyItem(string itemId) { }
	}
}
