// Plain stand-in for the Prime31 Google billing plug-in's event hub: the static events the game
// subscribes to. GoogleIAB raises them; billingNotSupportedEvent, queryInventoryFailedEvent and
// purchaseCompleteAwaitingVerificationEvent are never raised here (billing is always supported, the
// inventory is always answered and nothing waits on verification).
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
#pragma warning disable 0067
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 0067

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void PurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void PurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void ConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
