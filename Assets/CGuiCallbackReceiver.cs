/*
 * Routes GUI and button events to an assigned IGuiCallbackReceiver, or else passes them to the
 * parent object's CGuiCallbackReceiver, which repeats the same choice. Button events are
 * additionally broadcast as a message on this object.
 */
using UnityEngine;

public class CGuiCallbackReceiver : MonoBehaviour 
{
	/// <summary>
	/// When assigned, events stop here instead of climbing to the parent.
	/// </summary>
	IGuiCallbackReceiver m_CallbackReceiver = null;
	
	public IGuiCallbackReceiver GuiCallbackReceiver
	{
		get { return m_CallbackReceiver; }
		set { m_CallbackReceiver = value; }
	}
	
	public virtual void OnGuiEvent(string _EventName, bool _bEventStart)
	{
		if(m_CallbackReceiver != null)
		{
			m_CallbackReceiver.OnGuiEvent(_EventName, _bEventStart);
		}
		else if(transform != null && 
				transform.parent != null &&
				transform.parent.gameObject != null)
		{
			// Only the direct parent is checked; it recurses, so an event climbs until a receiver
			// is assigned or a parent lacks this component.
			CGuiCallbackReceiver lParentGuiCbReceiver = transform.parent
													  .gameObject.GetComponent<CGuiCallbackReceiver>();
			
			if(lParentGuiCbReceiver != null)
			{
				lParentGuiCbReceiver.OnGuiEvent(_EventName, _bEventStart);
			}
		}
	}
	
	public virtual void OnGuiButtonEvent(	CGuiButton	_Button, 
											CStateObjects.EState	_eState, 
											string		_EventIdentifier)
	{
		if(m_CallbackReceiver != null)
		{
			m_CallbackReceiver.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
		}
		else if(transform != null && 
				transform.parent != null &&
				transform.parent.gameObject != null)
		{
			CGuiCallbackReceiver lParentGuiCbReceiver = transform.parent
													  .gameObject.GetComponent<CGuiCallbackReceiver>();
			
			if(lParentGuiCbReceiver != null)
			{
				lParentGuiCbReceiver.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			}
		}
		
		// This is sent whether or not anyone handled the event, and each receiver on the way up
		// sends it on its own object; DontRequireReceiver avoids an error when nothing listens.
		SGuiButtonEventMessage lMessage = new SGuiButtonEventMessage();
		lMessage.Button = _Button;
		lMessage.eState = _eState;
		lMessage.EventIdentifier = _EventIdentifier;
		
		SendMessage("OnGuiButtonEventMessage", lMessage, SendMessageOptions.DontRequireReceiver);
	}
}
