// Stands in for the Android Google Play billing plug-in (with the studio's static Add… callback registration).
// It answers unpaid: billing is supported, the products asked for are listed with a price, nothing is owned,
// and a purchase fails as not paid, unless a test has set TestOnlyPurchasesSucceed. Callbacks come from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	public string packageName { get; set; }
	public string orderId { get; set; }
	public string productId { get; set; }
	public string developerPayload { get; set; }
	public string originalJson { get; set; }
	public string signature { get; set; }
	public long purchaseTime { get; set; }
	public GooglePurchaseState purchaseState { get; set; }
	public string purchaseToken { get; set; }
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string title { get; set; }
	public string description { get; set; }
	public string price { get; set; }
	public string type { get; set; }
}

public static class GoogleIAB
{
	/// <summary>
	/// For tests only: when set, a purchase goes through instead of failing as not paid.
	/// </summary>
	public static bool TestOnlyPurchasesSucceed = false;

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init()");
		CPluginCallbacks.Post(() => GoogleIABManager.OnBillingSupported());
	}

	/// <summary>
	/// Lists every product asked for, with a price, and no purchase.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
		if (skus != null)
		{
			foreach (string sku in skus)
				products.Add(new GoogleSkuInfo { productId = sku, title = sku, description = sku, price = "0,99 €", type = "inapp" });
		}
		CPluginCallbacks.Post(() => GoogleIABManager.OnQueryInventorySucceeded(new List<GooglePurchase>(), products));
	}

	public static void purchaseProduct(string sku)
	{
		if (!TestOnlyPurchasesSucceed)
		{
			Debug.Log("GoogleIAB purchase of " + sku + ": not paid");
			CPluginCallbacks.Post(() => GoogleIABManager.OnPurchaseFailed("not paid"));
			return;
		}
		Debug.Log("GoogleIAB purchase of " + sku + ": test purchase");
		GooglePurchase purchase = new GooglePurchase
		{
			packageName = string.Empty,
			orderId = "test." + Guid.NewGuid().ToString("N"),
			productId = sku,
			developerPayload = string.Empty,
			originalJson = string.Empty,
			signature = string.Empty,
			purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
			purchaseToken = string.Empty
		};
		CPluginCallbacks.Post(() => GoogleIABManager.OnPurchaseSucceeded(purchase));
	}
}

/// <summary>
/// The billing plug-in's callbacks, registered through static Add… methods.
/// </summary>
public static class GoogleIABManager
{
	private static Action s_BillingSupported;
	private static Action<string> s_BillingNotSupported;
	private static Action<List<GooglePurchase>, List<GoogleSkuInfo>> s_QueryInventorySucceeded;
	private static Action<string> s_QueryInventoryFailed;
	private static Action<GooglePurchase> s_PurchaseSucceeded;
	private static Action<string> s_PurchaseFailed;
	private static Action<GooglePurchase> s_ConsumePurchaseSucceeded;
	private static Action<string> s_ConsumePurchaseFailed;

	public static void AddBillingSupportedHandler(Action handler) { s_BillingSupported += handler; }
	public static void AddBillingNotSupportedHandler(Action<string> handler) { s_BillingNotSupported += handler; }
	public static void AddQueryInventorySucceededHandler(Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler) { s_QueryInventorySucceeded += handler; }
	public static void AddQueryInventoryFailedHandler(Action<string> handler) { s_QueryInventoryFailed += handler; }
	public static void AddPurchaseSucceededHandler(Action<GooglePurchase> handler) { s_PurchaseSucceeded += handler; }
	public static void AddPurchaseFailedHandler(Action<string> handler) { s_PurchaseFailed += handler; }
	public static void AddConsumePurchaseSucceededHandler(Action<GooglePurchase> handler) { s_ConsumePurchaseSucceeded += handler; }
	public static void AddConsumePurchaseFailedHandler(Action<string> handler) { s_ConsumePurchaseFailed += handler; }

	internal static void OnBillingSupported()
	{
		if (s_BillingSupported != null)
			s_BillingSupported();
	}

	internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		if (s_QueryInventorySucceeded != null)
			s_QueryInventorySucceeded(purchases, products);
	}

	internal static void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		if (s_PurchaseSucceeded != null)
			s_PurchaseSucceeded(purchase);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (s_PurchaseFailed != null)
			s_PurchaseFailed(error);
	}
}
