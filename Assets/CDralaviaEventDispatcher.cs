using System.Collections.Generic;

/// Dispatches events that are passed by IDralaviaEventListener.
/// it can send own as well as data or source overrides
public class CDralaviaEventDispatcher
{
	/// <summary>
	/// Listener calls go out in the order the listeners were added; adding the same listener twice
	/// makes it receive each event twice.
	/// </summary>
	private List<IDralaviaEventListener> m_Listeners = new List<IDralaviaEventListener>();
	/// <summary>
	/// True only while a dispatch is running; adds and removes made by listeners during that time
	/// are queued.
	/// </summary>
	private bool m_bLockedForModification = false;
	private List<IDralaviaEventListener> m_AddedListeners = null;
	private List<IDralaviaEventListener> m_RemovedListeners = null;
	private object m_source;
	
	public CDralaviaEventDispatcher ()
	{
		//setting default source if not given
		//keep in mind the source itself can be overriden via dispatch
		m_source = this;
	}
	
	public CDralaviaEventDispatcher (object aSource)
	{
		//setting default source if not given
		//keep in mind the source itself can be overriden via dispatch
		m_source = aSource;
	}
	
	/// Adds an event listener.
	public void AddDralaviaEventListener(IDralaviaEventListener aEventListener)
	{
		if (m_bLockedForModification == false)
		{
			m_Listeners.Add(aEventListener);
		}
		else
		{
			if (m_AddedListeners == null)
			{
				m_AddedListeners = new List<IDralaviaEventListener>();
			}
			m_AddedListeners.Add(aEventListener);
		}
	}
	
	/// Remove Event Listener if it exists.
	public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener)
	{
		if (m_bLockedForModification==false)
		{
			m_Listeners.Remove(aEventListener);
		}
		else
		{
			if (m_RemovedListeners == null)
			{
				m_RemovedListeners = new List<IDralaviaEventListener>();
			}
			m_RemovedListeners.Add(aEventListener);
		}
	}
	
	/// Drops all DralaviaEvent listeners.
	public void RemoveAllDralaviaEventListeners()
	{
		// Queued adds or removes are not cleared, so a call made during a dispatch can still add
		// listeners once it ends.
		m_Listeners = new List<IDralaviaEventListener> ();
	}
	
	/// Sends an event and passes the current source and no data.
	public void DispatchDralaviaEvent(int aEventId)
	{
		DispatchDralaviaEvent(m_source, aEventId, null);
	}
	
	/// Sends event, source is the current DralaviaEventDispatcher.
	public void DispatchDralaviaEvent(int aEventId, object aEventData)
	{
		DispatchDralaviaEvent(m_source, aEventId, aEventData);
	}
	
	/// Sends event with source override.
	public void DispatchDralaviaEvent(object aSource, int aEventId, object aEventData)
	{
		//if the m_Listeners-list is changed while sending events
		//that can cause VM errors.
		bool lWasLocked = m_bLockedForModification;
		m_bLockedForModification = true;
		// Changing a List while foreach runs over it throws, which is why changes are queued while
		// the lock is set.
		foreach (IDralaviaEventListener lEventListener in m_Listeners)
		{
			lEventListener.OnDralaviaEvent(aSource, aEventId, aEventData);
		}
		// Nested dispatch from within a listener keeps the lock on return, so later changes in
		// the outer loop are still queued and applied by the outermost dispatch.
		m_bLockedForModification = lWasLocked;
		if (lWasLocked)
		{
			return;
		}
		
		//here we will add any listeners that were supposed to be added
		//during the unallowed modification time
		if (m_AddedListeners != null)
		{
			// Queued adds are applied before queued removes, so a listener added and removed in
			// the same dispatch is dropped in the end.
			foreach (IDralaviaEventListener lEventListener in m_AddedListeners)
			{
				m_Listeners.Add(lEventListener);
			}
			//empty out the added listeners-list
			m_AddedListeners = null;
		}
		//here we will drop any listeners that were supposed to be removed
		//during the unallowed modification time
		if (m_RemovedListeners != null)
		{
			foreach (IDralaviaEventListener lEventListener in m_RemovedListeners)
			{
				m_Listeners.Remove(lEventListener);
			}
			//empty out the removed listeners-list
			m_RemovedListeners = null;
		}
	}
}
