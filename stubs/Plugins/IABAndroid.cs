// Stand-in for the Android in-app billing plug-in (IABAndroid, IABAndroidManager): there is no
// store, so it answers unpaid. Billing is reported as supported at once; every purchase is
// cancelled and a restore restores nothing, each answered a second later, as a store answers.
// Only a test may make a purchase succeed, through IABAndroidManager.RaisePurchaseSucceeded.
using System;
using UnityEngine;

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	/// <summary>For tests only; nothing in the game or the player calls it.</summary>
	public static void RaisePurchaseSucceeded(string productId)
	{
		Debug.Log("[IAB] purchase succeeded " + productId);
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}

	internal static void RaiseBillingSupported(bool supported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(supported);
	}

	internal static void RaisePurchaseCancelled(string productId)
	{
		if (purchaseCancelledEvent != null)
			purchaseCancelledEvent(productId);
	}

	internal static void RaiseTransactionsRestored()
	{
		if (transactionsRestoredEvent != null)
			transactionsRestoredEvent();
	}
}

public static class IABAndroid
{
	const float StoreDelay = 1f;

	public static void init(string publicKey)
	{
		Debug.Log("[IAB] init");
		IABAndroidManager.RaiseBillingSupported(true);
	}

	public static void startCheckBillingAvailableRequest()
	{
		Debug.Log("[IAB] startCheckBillingAvailableRequest");
		IABAndroidManager.RaiseBillingSupported(true);
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("[IAB] purchaseProduct " + productId + ": cancelled (no store)");
		Engine.Later(StoreDelay, delegate { IABAndroidManager.RaisePurchaseCancelled(productId); });
	}

	public static void testPurchaseProduct()
	{
		Debug.Log("[IAB] testPurchaseProduct: cancelled (no store)");
		Engine.Later(StoreDelay, delegate { IABAndroidManager.RaisePurchaseCancelled("android.test.purchased"); });
	}

	public static void restoreTransactions()
	{
		Debug.Log("[IAB] restoreTransactions: nothing to restore");
		Engine.Later(StoreDelay, delegate { IABAndroidManager.RaiseTransactionsRestored(); });
	}

	public static void stopBillingService() { Debug.Log("[IAB] stopBillingService"); }
}
