// Stands in for the Amazon in-app purchasing plug-in. It answers unpaid: the store is there, the products asked
// for are listed with a price, nothing is owned, a restore (purchase updates) restores nothing, and a purchase
// fails as not paid, unless a test has set TestOnlyPurchasesSucceed. Events fire from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonItem
{
	public string sku;
	public string type;
	public string price;
	public string description;
	public string title;
	public string smallIconUrl;
}

public class AmazonReceipt
{
	public string sku;
	public string type;
	public string token;
	public string subscriptionStartDate;
	public string subscriptionEndDate;
}

public static class AmazonIAP
{
	/// <summary>
	/// For tests only: when set, a purchase goes through instead of failing as not paid.
	/// </summary>
	public static bool TestOnlyPurchasesSucceed = false;

	/// <summary>
	/// The store's own start-up reports (SDK available, user id, purchase updates) come with the item data,
	/// as the item data request is what the game sends when it starts billing.
	/// </summary>
	public static void initiateItemDataRequest(string[] items)
	{
		List<AmazonItem> available = new List<AmazonItem>();
		if (items != null)
		{
			foreach (string sku in items)
				available.Add(new AmazonItem { sku = sku, type = "ENTITLED", price = "0,99 €", description = sku, title = sku, smallIconUrl = string.Empty });
		}
		CPluginCallbacks.Post(() =>
		{
			AmazonIAPManager.OnSdkAvailable(true);
			AmazonIAPManager.OnGetUserIdResponse(string.Empty);
			AmazonIAPManager.OnPurchaseUpdatesRequestSuccessful(new List<string>(), new List<AmazonReceipt>());
			AmazonIAPManager.OnItemDataRequestFinished(new List<string>(), available);
		});
	}

	public static void initiatePurchaseRequest(string sku)
	{
		if (!TestOnlyPurchasesSucceed)
		{
			Debug.Log("AmazonIAP purchase of " + sku + ": not paid");
			CPluginCallbacks.Post(() => AmazonIAPManager.OnPurchaseFailed("not paid"));
			return;
		}
		Debug.Log("AmazonIAP purchase of " + sku + ": test purchase");
		AmazonReceipt receipt = new AmazonReceipt { sku = sku, type = "ENTITLED", token = "test." + Guid.NewGuid().ToString("N"), subscriptionStartDate = string.Empty, subscriptionEndDate = string.Empty };
		CPluginCallbacks.Post(() => AmazonIAPManager.OnPurchaseSuccessful(receipt));
	}
}

public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	internal static void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
	{
		if (itemDataRequestFinishedEvent != null)
			itemDataRequestFinishedEvent(unavailableSkus, items);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}

	internal static void OnPurchaseSuccessful(AmazonReceipt receipt)
	{
		if (purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(receipt);
	}

	internal static void OnPurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		if (purchaseUpdatesRequestSuccessfulEvent != null)
			purchaseUpdatesRequestSuccessfulEvent(revokedSkus, receipts);
	}

	internal static void OnSdkAvailable(bool isSandbox)
	{
		if (onSdkAvailableEvent != null)
			onSdkAvailableEvent(isSandbox);
	}

	internal static void OnGetUserIdResponse(string userId)
	{
		if (onGetUserIdResponseEvent != null)
			onGetUserIdResponseEvent(userId);
	}
}
