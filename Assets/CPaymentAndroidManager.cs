using System.Collections.Generic;

#if UNITY_ANDROID

public class CPaymentAndroidManager : CPaymentManager
{
	public static string PublicKey;
	public static string[] ProductIdentifier; 		// made public to allow setting products in Editor

	public CPaymentAndroidManager()
	{
		m_State = EState.NOT_INITIALIZED;
	}

	/// <summary>
	/// Inits the billing.
	/// </summary>
	public override void Init()
	{
		m_State = EState.WAIT_FOR_INIT_REPLY;
		
		RegisterCallbacks();
		
		GoogleIAB.init(PublicKey);		
	}
	
	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name='productInfo'>
	/// Product info.
	/// </param>
	public override void PurchaseProduct(CPaymentProduct productInfo)
	{
		GoogleIAB.purchaseProduct(productInfo.Identifier);
	}
	
	/// <summary>
	/// Restores all transactions. Reports every known transaction as a
	/// successful purchase.
	/// </summary>
	public override void RestoreAllTransactions()
	{		
		if(m_Transactions == null)
		{
			RestoreFinishedEvent(false, "m_Transactions == null [state: " + m_State + "]");
			return;
		}

		foreach(CPaymentTransaction t in m_Transactions)
			PurchaseFinishedEvent(EPurchaseResult.SUCCESSFUL, t, string.Empty);

		RestoreFinishedEvent(true, string.Empty);
	}

	///////////////////////////////////////////////////////////////////////////////////////////////	
	///////////////////////////////////////////////////////////////////////////////////////////////	
	///////////////////////////////////////////////////////////////////////////////////////////////	
	
	/// <summary>
	/// Registers the callbacks.
	/// </summary>
	private void RegisterCallbacks()
	{
		GoogleIABManager.AddBillingSupportedHandler(OnBillingSupported);
		GoogleIABManager.AddBillingNotSupportedHandler(OnBillingNotSupported);

		GoogleIABManager.AddQueryInventorySucceededHandler(OnQueryInventorySucceeded);
		GoogleIABManager.AddQueryInventoryFailedHandler(OnQueryInventoryFailed);

		GoogleIABManager.AddPurchaseSucceededHandler(OnPurchaseSucceeded);
		GoogleIABManager.AddPurchaseFailedHandler(OnPurchaseFailed);

		GoogleIABManager.AddConsumePurchaseSucceededHandler(OnConsumePurchaseSucceeded);
		GoogleIABManager.AddConsumePurchaseFailedHandler(OnConsumePurchaseFailed);
	}
	
	/// Event comes from Android Plugin
	private void OnBillingSupported()
	{
		m_State = EState.INITIALIZED;
		InitFinishedEvent(string.Empty);

		m_State = EState.LOADING_HISTORY_AND_PRODUCTS;
		
		GoogleIAB.queryInventory(ProductIdentifier);
	}
	
	/// Event comes from Android Plugin
	private void OnBillingNotSupported(string msg)
	{
		m_State = EState.NOT_SUPPORTED;
		InitFinishedEvent(msg);
	}
	
	/// Event comes from Android Plugin
	private void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		CDralaviaDebug.Log("OnQueryInventorySucceeded(" + Prime31.Json.encode(purchases) + ", " + Prime31.Json.encode(products) + ")");
		
		m_Products = new List<CPaymentProduct>();
		Dictionary<string, CPaymentProduct> dict = new Dictionary<string, CPaymentProduct>();
		
		CPaymentProduct p;
		foreach(GoogleSkuInfo i in products)
		{
			p = MakeProduct(i);
			m_Products.Add(p);
			dict.Add(p.Identifier, p);
		}

		m_Transactions = new List<CPaymentTransaction>();
		
		CPaymentAndroidTransaction t;
		foreach(GooglePurchase i in purchases)
		{
			t = new CPaymentAndroidTransaction();
			t.Identifier = i.orderId;
			t.ProductIdentifier = i.productId;
			t.PackageName = i.packageName;
			t.DeveloperPayload = i.developerPayload;
			t.OriginalJson = i.originalJson;
			t.PurchaseTime = i.purchaseTime;
			t.Signature = i.signature;
			
			t.State = i.purchaseState;
			
			t.Token = i.purchaseToken;
			if(dict.ContainsKey(t.ProductIdentifier))
				t.Product = dict[t.ProductIdentifier];
			
			m_Transactions.Add(t);
		}

		m_State = EState.READY;
		IsReadyEvent(string.Empty);

		// Call restore function to read the transaction and unlock the achievements.... etc.
		RestoreAllTransactions();
	}
	
	/// Event comes from Android Plugin
	private void OnQueryInventoryFailed(string msg)
	{
		CDralaviaDebug.Log("OnQueryInventoryFailed(" + msg + ")");
		
		m_State = EState.NOT_SUPPORTED;
		IsReadyEvent(msg);
	}

	/// Event comes from Android Plugin
	private void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		CPaymentAndroidTransaction t = MakeTransaction(purchase);

		EPurchaseResult r = EPurchaseResult.SUCCESSFUL;

		if(t.State == GooglePurchase.GooglePurchaseState.Canceled)
			r = EPurchaseResult.CANCELED;
		else if(t.State == GooglePurchase.GooglePurchaseState.Refunded)
			r = EPurchaseResult.CANCELED;

		PurchaseFinishedEvent(r, t, string.Empty);
	}
	
	/// Event comes from Android Plugin
	private void OnPurchaseFailed(string msg)
	{
		PurchaseFinishedEvent(EPurchaseResult.FAILED, null, msg);
	}

	/// Event comes from Android Plugin
	private void OnConsumePurchaseSucceeded(GooglePurchase purchase)
	{
	}

	/// Event comes from Android Plugin
	private void OnConsumePurchaseFailed(string msg)
	{
	}
	
	/// <summary>
	/// Makes a unified payment product.
	/// </summary>
	/// <returns>
	/// The product.
	/// </returns>
	/// <param name='product'>
	/// Product.
	/// </param>
	private CPaymentProduct MakeProduct(GoogleSkuInfo product)
	{
		return new CPaymentAndroidProduct
        {
            Identifier = product.productId,  
			Title = product.title,  
			Description = product.description,  
			FormattedPrice = product.price,
			Type = product.type
        };
	}
	
	/// <summary>
	/// Makes a unified payment transaction.
	/// </summary>
	/// <returns>
	/// The transaction.
	/// </returns>
	/// <param name='transaction'>
	/// Transaction.
	/// </param>
	private CPaymentAndroidTransaction MakeTransaction(GooglePurchase transaction)
	{
        CPaymentAndroidTransaction t = new CPaymentAndroidTransaction();
		
        t.Identifier = transaction.orderId;
		t.ProductIdentifier = transaction.productId;
		t.PackageName = transaction.packageName;
		t.DeveloperPayload = transaction.developerPayload;
		t.OriginalJson = transaction.originalJson;
		t.PurchaseTime = transaction.purchaseTime;
		t.Signature = transaction.signature;
		
		t.State = transaction.purchaseState;
		
		t.Token = transaction.purchaseToken;
		
		// find matching product
		foreach(CPaymentProduct p in m_Products)
			if(p.Identifier == t.ProductIdentifier)
				t.Product = p;
		
		return t;
	}
}


#endif
