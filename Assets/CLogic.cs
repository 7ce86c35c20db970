using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parameters handed to a logic when it is added (CLogicManager.AddLogic).
/// </summary>
public class CLogicParams
{
	// the parameters as name/value pairs; the base has none
	public virtual Dictionary<string, string> ToDictionary()
	{
		return new Dictionary<string, string>();
	}
}

/// <summary>
/// One part of the game flow, driven by CLogicManager: OnPostConstruct when made, OnParams and
/// OnLoad when it enters the stack, OnStart once its Scene is loaded, OnUpdate and PostUpdate every
/// frame, OnRemove (its result goes to the logic below) and OnEnd when it leaves. OnLoad loads the
/// Scene additively; the scene's screens attach themselves to the logic that loaded it. A logic is
/// also an event source for IDralaviaEventListeners.
/// </summary>
public class CLogic
{
	// set by CLogicManager right before OnStart
	public bool m_bStarted = false;
	// false while the logic waits for its screens; CLogicManager removes no logic before
	public bool m_bScreenInit = true;

	// the scene the logic loads when it enters the stack; its screens are named like it
	public string Scene
	{
		get
		{
			return m_Scene;
		}
		set
		{
			m_Scene = value;
		}
	}

	public string Identifier
	{
		get
		{
			return m_Identifier;
		}
		set
		{
			m_Identifier = value;
		}
	}

	public CLogic()
	{
		m_EventDispatcher = new CDralaviaEventDispatcher(this);
	}

	public virtual void OnPostConstruct()
	{
	}

	public virtual void OnParams(CLogicParams _Params)
	{
	}

	// the scene comes in with the next frame; CLogicManager starts the logic once it is loaded
	public virtual void OnLoad()
	{
		if (string.IsNullOrEmpty(m_Scene))
		{
			m_bScreenInit = true;
			return;
		}
		Application.LoadLevelAdditive(m_Scene);
	}

	// the scene is loaded and its screens attached
	public virtual void OnStart()
	{
		m_bScreenInit = true;
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void PostUpdate()
	{
	}

	public virtual CLogicResult OnRemove()
	{
		return null;
	}

	public virtual void OnChildLogicRemoved(CLogicResult _Result)
	{
	}

	public virtual void OnEnd()
	{
	}

	public void AddDralaviaEventListener(IDralaviaEventListener aEventListener)
	{
		m_EventDispatcher.AddDralaviaEventListener(aEventListener);
	}

	public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener)
	{
		m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
	}

	// the logic is the event's source
	public void DispatchDralaviaEvent(int aEventId)
	{
		m_EventDispatcher.DispatchDralaviaEvent(aEventId);
	}

	public void DispatchDralaviaEvent(int aEventId, object aEventData)
	{
		m_EventDispatcher.DispatchDralaviaEvent(aEventId, aEventData);
	}

	private string						m_Scene				= null;
	private string						m_Identifier		= null;
	private CDralaviaEventDispatcher	m_EventDispatcher;
}
