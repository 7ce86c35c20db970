/*
 * Abstract base for in-app payment backends, reached through CDralaviaMasterManager. It holds the
 * shared state, the product and transaction lists, and five completion events. Its own method
 * bodies act as a no-backend fallback: the state starts as NOT_SUPPORTED, Init at once reports
 * both init-finished and ready with a failure message, and purchases fail immediately. Subclasses
 * override the virtual methods and report outcomes through the protected raise methods, which
 * callers observe through the Add/Remove handler pairs. Handlers must be added before calling Init
 * or PurchaseProduct to receive these synchronous fallback replies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class CPaymentManager : CDralaviaManagerBase
{
	//=======================================================================================================================
	// types, constants, etc.
	//=======================================================================================================================
	public enum EState
	{
		NOT_INITIALIZED,
		WAIT_FOR_INIT_REPLY,
		INITIALIZED,
		LOADING_HISTORY_AND_PRODUCTS,
		READY,
		NOT_SUPPORTED
	};
	
	public enum EPurchaseResult
	{
		SUCCESSFUL,
		CANCELED,
		FAILED
	};
	
	public static CPaymentManager Instance
	{
		get
		{
			return CDralaviaMasterManager.Instance.Get<CPaymentManager>();
		}
	}
	
	//=======================================================================================================================
	// members
	//=======================================================================================================================
	protected EState m_State;
	
    /// <summary>
    /// Never assigned in this class, so it stays null unless a subclass fills it. GetProducts
    /// returns this same list object, not a copy.
    /// </summary>
    protected List<CPaymentProduct> m_Products;
	
	
    /// <summary>
    /// Like m_Products, this is null until a subclass assigns it, and GetTransactions hands out the
    /// live list.
    /// </summary>
    protected List<CPaymentTransaction> m_Transactions;
	
	//=======================================================================================================================
	// events
	//=======================================================================================================================
	private event Action<string> 											m_InitFinishedEvent;
	private event Action<string> 											m_IsReadyEvent;
	private event Action<EPurchaseResult, CPaymentTransaction, string> 		m_PurchaseFinishedEvent;
	private event Action<bool, string> 										m_RestoreFinishedEvent;
	private event Action<string> 											m_ProductRevokedEvent;
	
	//=======================================================================================================================
	// constructor
	//=======================================================================================================================
	public CPaymentManager()
	: base()
	{
        // A manager without a backend reports NOT_SUPPORTED from the start, and a subclass
        // constructor can overwrite it afterwards.
        m_State = EState.NOT_SUPPORTED;
	}
	
	//=======================================================================================================================
	// external functions
	//=======================================================================================================================
	public virtual void Init()
	{
		// Both events fire synchronously inside Init, so handlers added afterwards never receive
		// this message.
		InitFinishedEvent("No payment backend found");
		IsReadyEvent("No payment backend found");
	}
	
	public virtual bool CanPurchaseProduct()
    {
    	// The base always refuses, so callers that check this first never reach the failing
    	// PurchaseProduct below.
    	return false;
    }
	
	public virtual void PurchaseProduct(CPaymentProduct productInfo)
	{
		// Fails at once with a null transaction, so purchase handlers must accept a null
		// transaction argument.
		PurchaseFinishedEvent(EPurchaseResult.FAILED, null, "No payment backend found");
	}
	
	//=======================================================================================================================
	// getter/setter
	//=======================================================================================================================
    public EState GetState()
	{
		return m_State;
    }
	
    public List<CPaymentProduct> GetProducts()
	{
		return m_Products;
    }
	
	public virtual List<CPaymentTransaction> GetTransactions()
    {
		return m_Transactions;
    }
	
	//=======================================================================================================================
	// external functions
	//=======================================================================================================================
	public virtual void RestoreAllTransactions()
	{
		CDralaviaDebug.Log("No payment backend found");
	}
	
	public virtual void RequestProducts()
	{
		CDralaviaDebug.Log("No payment backend found");
    }
	
	//=======================================================================================================================
	// events
	//=======================================================================================================================
	public void AddInitFinishedHandler(Action<string> handler)
	{
		// Locks on the manager itself; the raise methods below do not take this lock.
		lock(this)
		{
			// Removing first makes the add idempotent: registering the same delegate twice still
			// leaves one subscription, so it is called once per raise.
			m_InitFinishedEvent -= handler;
			m_InitFinishedEvent += handler;
		}
	}
	
	public void RemoveInitFinishedHandler(Action<string> handler)
	{
		lock(this)
		{
			m_InitFinishedEvent -= handler;
		}
	}
	
	public void AddIsReadyHandler(Action<string> handler)
	{
		lock(this)
		{
			m_IsReadyEvent -= handler;
			m_IsReadyEvent += handler;
		}
	}
	
	public void RemoveIsReadyHandler(Action<string> handler)
	{
		lock(this)
		{
			m_IsReadyEvent -= handler;
		}
	}
	
	public void AddPurchaseFinishedHandler(Action<EPurchaseResult, CPaymentTransaction, string> handler)
	{
		lock(this)
		{
			m_PurchaseFinishedEvent -= handler;
			m_PurchaseFinishedEvent += handler;
		}
	}
	
	public void RemovePurchaseFinishedHandler(Action<EPurchaseResult, CPaymentTransaction, string> handler)
	{
		lock(this)
		{
			m_PurchaseFinishedEvent -= handler;
		}
	}
	
	public void AddRestoreFinishedHandler(Action<bool, string> handler)
	{
		lock(this)
		{
			m_RestoreFinishedEvent -= handler;
			m_RestoreFinishedEvent += handler;
		}
	}
	
	public void RemoveRestoreFinishedHandler(Action<bool, string> handler)
	{
		lock(this)
		{
			m_RestoreFinishedEvent -= handler;
		}
	}

	public void AddProductRevokedHandler(Action<string> handler)
	{
		lock(this)
		{
			m_ProductRevokedEvent -= handler;
			m_ProductRevokedEvent += handler;
		}
	}
	
	public void RemoveProductRevokedHandler(Action<string> handler)
	{
		lock(this)
		{
			m_ProductRevokedEvent -= handler;
		}
	}
	
	protected void InitFinishedEvent(string msg)
	{
		// An event with no subscribers is null, so this check skips the call when nobody listens
		// instead of throwing.
		if (m_InitFinishedEvent != null)
		{
			m_InitFinishedEvent(msg);
		}
	}
	
	protected void IsReadyEvent(string msg)
	{
		if (m_IsReadyEvent != null)
		{
			m_IsReadyEvent(msg);
		}
	}
	
	/// <summary>
	/// The transaction may be null, as in the base PurchaseProduct failure, and the message carries
	/// the reason.
	/// </summary>
	protected void PurchaseFinishedEvent(EPurchaseResult result, CPaymentTransaction transaction, string msg)
	{
		if (m_PurchaseFinishedEvent != null)
		{
			m_PurchaseFinishedEvent(result, transaction, msg);
		}
	}
	
	protected void RestoreFinishedEvent(bool _successful, string _msg)
	{
		if (m_RestoreFinishedEvent != null)
		{
			m_RestoreFinishedEvent(_successful, _msg);
		}
	}

	/// <summary>
	/// The revoked product is identified only by its SKU string.
	/// </summary>
	protected void ProductRevokedEvent(string sku)
	{
		if (m_ProductRevokedEvent != null)
		{
			m_ProductRevokedEvent(sku);
		}
	}
}
