/*
 * Bridges Google Play billing callbacks to game state. While the component is enabled it
 * subscribes to each static GoogleIABManager event, and it unsubscribes on disable. Once billing
 * is reported as supported, it marks in-app purchases available and queries six product ids. A
 * successful purchase is counted as pending and sent for consumption; only the consume callback
 * grants stars or eggs, clears that pending count and closes the purchase-in-progress UI. Failure
 * callbacks close that UI and show a two-second notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// The events are static, so every subscription here needs a matching removal in OnDisable, or
	/// the manager keeps calling a disabled or destroyed listener.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent+=purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent-=purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		// Set before the inventory query, so the flag stays true even if the query later fails.
		GlobalStorage.m_IAPAvailable = true;
		
		
		// These ids must match the ones checked in the purchase and consume handlers, or a product
		// can be bought but never granted.
		string[] skus={"star_10k","star_50k","star_100k","egg_100","egg_500","egg_1000"};
	
		GoogleIAB.queryInventory( skus );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}


	/// <summary>
	/// Only logs the results; owned purchases returned here are neither consumed nor granted by
	/// this handler.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

	/// <summary>
	/// Logs the raw purchase data and signature only; nothing is verified or granted here.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// The pending count is raised before consumeProduct, so the entry shows a paid but
		// ungranted purchase until consumePurchaseSucceededEvent lowers it again. An unrecognised
		// productId falls through every branch: nothing is counted or consumed, and the progress
		// UI stays open.
		if(purchase.productId=="star_10k")
		{
			GlobalStorage.IncreaseConsumeInfo("star_10k",1);
			GoogleIAB.consumeProduct((System.String)purchase.productId);
		}
		else if(purchase.productId=="star_50k")
		{
			GlobalStorage.IncreaseConsumeInfo("star_50k",1);
			GoogleIAB.consumeProduct((System.String)purchase.productId);
		}
		else if(purchase.productId=="star_100k")
		{
			GlobalStorage.IncreaseConsumeInfo("star_100k",1);
			GoogleIAB.consumeProduct((System.String)purchase.productId);
		}
		else if(purchase.productId=="egg_100")
		{
			GlobalStorage.IncreaseConsumeInfo("egg_100",1);
			GoogleIAB.consumeProduct((System.String)purchase.productId);
		}
		else if(purchase.productId=="egg_500")
		{
			GlobalStorage.IncreaseConsumeInfo("egg_500",1);
			GoogleIAB.consumeProduct((System.String)purchase.productId);
		}
		else if(purchase.productId=="egg_1000")
		{
			GlobalStorage.IncreaseConsumeInfo("egg_1000",1);
			GoogleIAB.consumeProduct((System.String)purchase.productId);
		}
	}
	
	
	/// <summary>
	/// No pending count changes here, because nothing was counted for a failed purchase.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
		GlobalData.m_player.m_uiManager.ClosePurchaseInProgress();
		GlobalData.m_player.m_uiShop.OpenNotification("Purchase Failed! \n Check your Internet Connection.",2.0f,string.Empty);
	}

	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );

		// Each branch grants its amount and lowers the count by one, undoing the +1 from
		// purchaseSucceededEvent; for example, egg_500 calls BuyEgg(500) and leaves the count
		// where it stood before the purchase.
		if(purchase.productId=="star_10k")
		{
			GlobalStorage.BuyStar(10000);
			GlobalStorage.IncreaseConsumeInfo("star_10k",-1);
		}
		else if(purchase.productId=="star_50k")
		{
			GlobalStorage.BuyStar(50000);
			GlobalStorage.IncreaseConsumeInfo("star_50k",-1);
		}
		else if(purchase.productId=="star_100k")
		{
			GlobalStorage.BuyStar(100000);
			GlobalStorage.IncreaseConsumeInfo("star_100k",-1);
		}
		else if(purchase.productId=="egg_100")
		{
			GlobalStorage.BuyEgg(100);
			GlobalStorage.IncreaseConsumeInfo("egg_100",-1);
		}
		else if(purchase.productId=="egg_500")
		{
			GlobalStorage.BuyEgg(500);
			GlobalStorage.IncreaseConsumeInfo("egg_500",-1);
		}
		else if(purchase.productId=="egg_1000")
		{
			GlobalStorage.BuyEgg(1000);
			GlobalStorage.IncreaseConsumeInfo("egg_1000",-1);
		}
		// Runs for any productId, unrecognised ones included, so the progress UI always closes
		// after a successful consume.
		GlobalData.m_player.m_uiManager.ClosePurchaseInProgress();
	}
	
	
	/// <summary>
	/// The pending count raised at purchase is left unchanged, matching the reward that was not
	/// granted.
	/// </summary>
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		GlobalData.m_player.m_uiManager.ClosePurchaseInProgress();
		GlobalData.m_player.m_uiShop.OpenNotification("Cosume Purchase Failed! \n Check your Internet Connection.",2.0f,string.Empty);
	}
}
