using System.Collections.Generic;

public class CPaymentAmazonManager : CPaymentManager
{
	public static string[] ProductIdentifier; 		// made public to allow setting products in Editor

	private bool m_bIsSandbox;
	private string m_UserIdResponse;
	private List<string> m_UpdateResponseSkus;
	private List<AmazonReceipt> m_UpdateResponseReceipts;
	private List<string> m_UnavailableSkus;
	private List<AmazonItem> m_AvailableItems;
	private bool m_bSdkAvailableFiredSuccessful;
	private bool m_bItemDataFiredSuccessful;
	private bool m_bUserIdFiredSuccessful;
	private bool m_bUpdatesFiredSuccessful;

	public CPaymentAmazonManager()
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
		
		// Amazon triggers its own initialization which is fired by the AmazonIAP plugin.
		// to simulate the real process we fire our own init finished event here.
		InitFinishedEvent(string.Empty);
		
		// Set after the simulated init event, so listeners of that event still see
		// WAIT_FOR_INIT_REPLY.
		m_State = EState.LOADING_HISTORY_AND_PRODUCTS;
		
		// ProductIdentifier is static and has to be assigned before Init.
		AmazonIAP.initiateItemDataRequest(ProductIdentifier);
	}
	
	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name='productInfo'>
	/// Product info.
	/// </param>
	public override void PurchaseProduct(CPaymentProduct productInfo)
	{
		AmazonIAP.initiatePurchaseRequest(productInfo.Identifier);
	}
	
	/// <summary>
	/// Restores all transactions. Not implemented for this platform.
	/// </summary>
	public override void RestoreAllTransactions()
	{		
		CDralaviaDebug.LogError("RestoreAllTransactions() is not implements for Amazon");
	}
	
	/// <summary>
	/// Gets the transactions.
	/// </summary>
	/// <returns>
	/// The transactions.
	/// </returns>
	public override List<CPaymentTransaction> GetTransactions()
	{
		CDralaviaDebug.LogError("GetTransactions() is not implements for Amazon");
		
		// This class never fills m_Transactions; whatever the base class holds is returned.
		return m_Transactions;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////	
	///////////////////////////////////////////////////////////////////////////////////////////////	
	///////////////////////////////////////////////////////////////////////////////////////////////	

	/// <summary>
	/// Registers the callbacks.
	/// </summary>
	private void RegisterCallbacks()
	{
        // Listen for all AmazonIAP events. 
        AmazonIAPManager.itemDataRequestFailedEvent += OnItemDataRequestFailed; 
        // Handlers are added with +=, so calling Init again subscribes them a second time.
        AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;

        AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
        AmazonIAPManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;

        AmazonIAPManager.purchaseUpdatesRequestFailedEvent += OnPurchaseUpdatesRequestFailed;
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnPurchaseUpdatesRequestSuccessful;

        AmazonIAPManager.onSdkAvailableEvent += OnSdkAvailable;
        AmazonIAPManager.onGetUserIdResponseEvent += OnGetUserId;
	}
	
	private void OnItemDataRequestFailed()
	{
		CDralaviaDebug.LogError("CPaymentAmazonManager.OnItemDataRequestFailed(). No more information available here.");
		
		// Failure passes a non-empty message to IsReadyEvent and leaves the state unchanged; the
		// success path in CheckState passes string.Empty after setting READY.
		IsReadyEvent("CPaymentAmazonManager.OnItemDataRequestFailed()");
	}
	
	private void OnItemDataRequestFinished(List<string> skus, List<AmazonItem> items)
	{
		if(skus.Count != 0)
		{
			CDralaviaDebug.LogError
			(
				"CPaymentAmazonManager.OnItemDataRequestFinished, "
				+ "some items are not available: " + string.Join(", ", skus.ToArray())
			);
		}
		else
			CDralaviaDebug.Log("CPaymentAmazonManager.OnItemDataRequestFinished, everything ok.");
		
		// These skus are the unavailable ones; only the items become products.
		m_UnavailableSkus = skus;
		m_AvailableItems = items;
		
		m_Products = new List<CPaymentProduct>();
		foreach(AmazonItem i in items)
			m_Products.Add(MakeProduct(i));
		
		m_bItemDataFiredSuccessful = true;
		CheckState();
	}
	
	private void OnPurchaseFailed(string msg)
	{
		PurchaseFinishedEvent(EPurchaseResult.FAILED, null, msg);
	}
	
	private void OnPurchaseSuccessful(AmazonReceipt receipt)
	{
		PurchaseFinishedEvent(EPurchaseResult.SUCCESSFUL, MakeTransaction(receipt), string.Empty);
	}
	
	private void OnPurchaseUpdatesRequestFailed()
	{
		CDralaviaDebug.LogError("CPaymentAmazonManager.OnPurchaseUpdatesRequestFailed(). No more information available here.");

		IsReadyEvent("CPaymentAmazonManager.OnPurchaseUpdatesRequestFailed()");
		
		RestoreFinishedEvent(false, string.Empty);
	}
	
	private void OnPurchaseUpdatesRequestSuccessful(List<string> skus, List<AmazonReceipt> receipts)
    {
		CDralaviaDebug.Log("CPaymentAmazonManager.OnPurchaseUpdatesRequestSuccessful, everything ok.");
		
		m_UpdateResponseSkus = skus;
		m_UpdateResponseReceipts = receipts;
		
		m_bUpdatesFiredSuccessful = true;
		// CheckState runs before the restore and replay events, so READY may already be set when
		// restored purchases are reported.
		CheckState();
		
		RestoreFinishedEvent(true, string.Empty);

        // Skus listed in the update response are treated as revoked.
        foreach(string s in skus)
        	ProductRevokedEvent(s);

        // Every receipt is reported again as a successful purchase, so listeners must tolerate
        // repeats.
        foreach(AmazonReceipt r in receipts)
			PurchaseFinishedEvent(EPurchaseResult.SUCCESSFUL, MakeTransaction(r), string.Empty);
    }
	
	private void OnSdkAvailable(bool isSandbox)
	{
		m_bIsSandbox = isSandbox;

		m_bSdkAvailableFiredSuccessful = true;
		CheckState();
	}
    
	private void OnGetUserId(string result)
	{
		m_UserIdResponse = result;
		
		m_bUserIdFiredSuccessful = true;
		CheckState();
	}

	/// <summary>
	/// Checks whether every relevant callbacks has been fired to determine the
	/// correct state we are in.
	/// </summary>
	private void CheckState()
	{
		// READY needs all four callbacks, which may arrive in any order. The flags are never
		// cleared, so once all are set every later call raises IsReadyEvent again.
		if
		(
			m_bItemDataFiredSuccessful
			&& m_bSdkAvailableFiredSuccessful
			&& m_bUpdatesFiredSuccessful
			&& m_bUserIdFiredSuccessful
		)
		{
			m_State = EState.READY;
			CDralaviaDebug.Log("CPaymentAmazonManager init successful. Sandbox: " + m_bIsSandbox);

			IsReadyEvent(string.Empty);
		}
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
	private CPaymentProduct MakeProduct(AmazonItem product)
	{
		return new CPaymentAmazonProduct
        {
            Identifier = product.sku,  
			Description = product.description,  
			Type = product.type,
			FormattedPrice = product.price,
			SmallIconUrl = product.smallIconUrl,
			Title = product.title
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
	private CPaymentAmazonTransaction MakeTransaction(AmazonReceipt transaction)
	{	
		CPaymentAmazonTransaction t = new CPaymentAmazonTransaction();
		
        // Identifier and ProductIdentifier both take the sku, so purchases of one sku share an
        // identifier.
        t.Identifier = transaction.sku;
		t.ProductIdentifier = transaction.sku;
		t.type = transaction.type;
		t.token = transaction.token;
		t.subscriptionEndDate = transaction.subscriptionEndDate;
		t.subscriptionStartDate = transaction.subscriptionStartDate;
		
		// find matching product
		foreach(CPaymentProduct p in m_Products)
			if(p.Identifier == t.ProductIdentifier)
				t.Product = p;
		
		return t;
	}
}
