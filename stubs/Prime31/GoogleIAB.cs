// Plain stand-in for the Prime31 Google billing plug-in: there is no store here. init answers
// billing supported; queryInventory answers an empty inventory; purchaseProduct answers unpaid
// (purchaseFailedEvent) unless a test's own call marked the next purchase paid, then
// purchaseSucceededEvent; consumeProduct answers consumePurchaseSucceededEvent only for a paid
// product not yet consumed, else consumePurchaseFailedEvent. Answers come through
// GoogleIABManager's events on the next frame, as the store's answers come later.
using System.Collections.Generic;
using Prime31;

public class GoogleIAB
{
	static bool m_nextPurchasePaid;
	// Paid purchases not yet consumed.
	static List<GooglePurchase> m_owned = new List<GooglePurchase>();

	// Test-only: only tests call this, never the game. It marks the next purchaseProduct call
	// as paid; without it every purchase answers unpaid.
	public static void MarkNextPurchasePaidForTest()
	{
		m_nextPurchasePaid = true;
	}

	public static void init(string publicKey)
	{
		PluginCallbacks.Post(GoogleIABManager.BillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		PluginCallbacks.Post(delegate {
			GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		});
	}

	public static void purchaseProduct(string sku)
	{
		if (m_owned.Exists(delegate(GooglePurchase p) { return p.productId == sku; }))
		{
			PluginCallbacks.Post(delegate { GoogleIABManager.PurchaseFailed("item already owned: " + sku); });
			return;
		}
		if (!m_nextPurchasePaid)
		{
			PluginCallbacks.Post(delegate { GoogleIABManager.PurchaseFailed("purchase not paid: " + sku); });
			return;
		}
		m_nextPurchasePaid = false;
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		m_owned.Add(purchase);
		PluginCallbacks.Post(delegate { GoogleIABManager.PurchaseSucceeded(purchase); });
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = m_owned.Find(delegate(GooglePurchase p) { return p.productId == sku; });
		if (purchase == null)
		{
			PluginCallbacks.Post(delegate { GoogleIABManager.ConsumePurchaseFailed("no paid, unconsumed purchase of " + sku); });
			return;
		}
		m_owned.Remove(purchase);
		PluginCallbacks.Post(delegate { GoogleIABManager.ConsumePurchaseSucceeded(purchase); });
	}
}

public class GooglePurchase
{
	public string productId;

	public override string ToString()
	{
		return "GooglePurchase productId: " + productId;
	}
}

// The game only passes these lists on to a log; no field of it is read.
public class GoogleSkuInfo
{
}
