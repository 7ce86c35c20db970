/*
 * Base for pop-up dialogs. It owns an event dispatcher that listeners join through the Add/Remove
 * methods. Every visibility change goes through SetVisible, which switches input and rendering
 * together and dispatches EVENT_DIALOG_OPENED or EVENT_DIALOG_CLOSED. Start hides the dialog, so
 * it stays invisible until Show is called. Subclasses reuse m_EventDispatcher for their own button
 * events; the shown subclasses number these from 100 up, apart from the open/close ids 0 and 1.
 */
using UnityEngine;

public class CSuMDialogBase : CGuiElement {
	//////////////////////////////////////////////////////////////////////////
	// Constants
	public const int EVENT_DIALOG_OPENED = 0;
	public const int EVENT_DIALOG_CLOSED = 1;

	
	//////////////////////////////////////////////////////////////////////////
	// Protected members
	protected CDralaviaEventDispatcher m_EventDispatcher;
	
	
	//////////////////////////////////////////////////////////////////////////
	// Private members
	string m_dialogId;
	
	
	//////////////////////////////////////////////////////////////////////////
	// Public Properties
	public string dialogId {
		get { return m_dialogId; }
		set { m_dialogId = value; }
	}

	
	
	//////////////////////////////////////////////////////////////////////////
	// Constructor
	public CSuMDialogBase() : base() {
		// The dispatcher is created in the constructor, passing this dialog, so listeners can be
		// added before Start runs.
		m_EventDispatcher = new CDralaviaEventDispatcher(this);
	}
	
	
	//////////////////////////////////////////////////////////////////////////
	// Public Methods	
	public void AddDralaviaEventListener(IDralaviaEventListener aEventListener) {
		m_EventDispatcher.AddDralaviaEventListener(aEventListener);
	}
	
	public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener) {
		m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
	}
	

	
	//////////////////////////////////////////////////////////////////////////
	// Unity Methods
	public override void Start() {
		base.Start();
		
		// Hiding here also dispatches EVENT_DIALOG_CLOSED, so listeners attached before Start see
		// a close event at startup.
		SetVisible(false);
	}
	
	
	//////////////////////////////////////////////////////////////////////////
	// Dialog handling 
	public void Show() {
		SetVisible(true);
	}
	
	public void Hide() {
		SetVisible(false);
	}
	
	/// <summary>
	/// The event fires on every call, even when the dialog already had that visibility; the popup
	/// sound plays only when showing.
	/// </summary>
	public void SetVisible(bool bVisible) {
		base.Enabled = bVisible;
		base.RenderActive = bVisible;
		
		
		// Notify the dialog if this dialog gets switched to visible / invisible
		if(bVisible) {
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_DIALOG_OPENED);			
		} else {
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_DIALOG_CLOSED);			
		}

        if(bVisible) CAudioManager.Instance.Play("sfx_main_popup_request");
	}
	

	
	
}// end of class
