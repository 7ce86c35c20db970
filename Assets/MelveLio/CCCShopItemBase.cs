/*
 * Base for shop entries inside a scroll area: it forwards button press and release to virtual
 * hooks and turns a press held for m_fTimeDragBegin seconds into a drag. OnGuiButtonEvent arms the
 * drag timer on a press, ScreenUpdate advances it and switches to dragging, and the drag ends when
 * Fire1 is released. While the nearest ancestor CCCGuiScrollArea reports scrolling, events are
 * ignored and a pending drag is cancelled. Its ChildButtonDragging flag is raised for the length
 * of a drag, so no other item of this kind arms one.
 */
using UnityEngine;

namespace MelveLio {
[dralaviaCreateWrapper]
public class CCCShopItemBase : CGuiElement {
	// Reference to the scroll area of the parent gameobject, we need this to check if the parent scroll area is scrolling while we are pressing a button
	private enum DragState {
		NONE,
		WAIT_FOR_DRAG,
		DRAGGING
	}

	/// <summary>
	/// Per-item drag progress: elapsed hold time, phase and the button that started it.
	/// </summary>
	private class DragInfo {
		public float	m_fTime			= 0;
		public DragState m_eDragState	= DragState.NONE;
		public CGuiButton				m_Button;
	}

	private CCCGuiScrollArea	m_ParentScrollArea	= null;
	/// <summary>
	/// Walks up the transform parents and caches the first CCCGuiScrollArea found; while none is
	/// found, the walk repeats on each access.
	/// </summary>
	private CCCGuiScrollArea ParentScrollArea {
		get
		{
			if(m_ParentScrollArea == null) {
				if(gameObject.transform.parent != null) {
					GameObject ParentProbe			= gameObject.transform.parent.gameObject;
					while(ParentProbe != null) {
						m_ParentScrollArea			= ParentProbe.GetComponent<CCCGuiScrollArea>();
						if(m_ParentScrollArea != null)
							break;
						if(ParentProbe.transform.parent == null)
							ParentProbe				= null;
						else
							ParentProbe				= ParentProbe.transform.parent.gameObject;
					}
				}
			}

			return m_ParentScrollArea;
		}
	}

	public override void Start() {
		base.Start();

		if(ParentScrollArea == null)
			CDralaviaDebug.LogError("CCCShopItemBase: ParentScrollArea null", CDralaviaLogType.Fatal);
	}

	private DragInfo						m_DragInfo				= new DragInfo();
	public float							m_fTimeDragBegin		= 0.3f;

	public override void ScreenUpdate() {
		base.ScreenUpdate();

		if(IsVisible() == false || Enabled == false)
			return;

		// The hold timer advances only while the button stays pressed and the parent is not
		// scrolling, and anything else cancels the pending drag; with the default 0.3 s this takes
		// about 19 frames at 60 fps.
		if(m_DragInfo.m_eDragState == DragState.WAIT_FOR_DRAG) {
			if(m_DragInfo.m_Button.m_eState == CStateObjects.EState.STATE_PRESSED && ParentScrollArea != null && !ParentScrollArea.IsScrolling() ) {
				m_DragInfo.m_fTime				+= CUtils.DeltaTimeUnaffected;
				if(m_DragInfo.m_fTime > m_fTimeDragBegin) {
					if(ParentScrollArea != null)
						ParentScrollArea.ChildButtonDragging		= true;

					OnBeginDrag(m_DragInfo.m_Button, m_DragInfo.m_Button.EventIdentifier);
					m_DragInfo.m_eDragState			= DragState.DRAGGING;
				}
			}
			else {
				m_DragInfo.m_eDragState				= DragState.NONE;
				m_DragInfo.m_fTime					= -1;
			}
		}
		else if(m_DragInfo.m_eDragState == DragState.DRAGGING) {
			// The drag ends on the raw Fire1 release rather than on a button event, and the
			// parent's flag is lowered before OnEndDrag runs.
			if(Input.GetButton("Fire1") == false) {
				if(ParentScrollArea != null)
					ParentScrollArea.ChildButtonDragging		= false;

				OnEndDrag(m_DragInfo.m_Button, m_DragInfo.m_Button.EventIdentifier);
				m_DragInfo.m_fTime					= -1;
				m_DragInfo.m_eDragState				= DragState.NONE;
			}
		}
	}

	/// <summary>
	/// Reacts only to transitions, found by comparing the event's new state with the button's
	/// current m_eState.
	/// </summary>
	public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
		if(ParentScrollArea != null && ParentScrollArea.IsScrolling())
			return;

		if(_eState == CStateObjects.EState.STATE_PRESSED && _Button.m_eState != CStateObjects.EState.STATE_PRESSED) {
			// A drag can be armed only with a parent scroll area and while no other child is
			// dragging; the pressed hook runs either way.
			if(ParentScrollArea != null)
				if(!ParentScrollArea.ChildButtonDragging) {
					m_DragInfo.m_Button				= _Button;
					m_DragInfo.m_fTime				= 0;
					m_DragInfo.m_eDragState			= DragState.WAIT_FOR_DRAG;
				}

			OnShopButtonPressed(_Button, _EventIdentifier);
		}
		else if(_eState != CStateObjects.EState.STATE_PRESSED && _Button.m_eState == CStateObjects.EState.STATE_PRESSED) {
			// A release clears any pending wait or drag state without calling OnEndDrag.
			m_DragInfo.m_fTime					= -1;
			m_DragInfo.m_eDragState				= DragState.NONE;
			m_DragInfo.m_Button					= null;
			OnShopButtonReleased(_Button, _EventIdentifier);
		}
	}

	protected virtual void OnShopButtonPressed(CGuiButton _Button, string _EventIdentifier) {

	}

	protected virtual void OnShopButtonReleased(CGuiButton _Button, string _EventIdentifier) {

	}

	protected virtual void OnBeginDrag(CGuiButton _Button, string _EventIdentifier) {

	}

	protected virtual void OnEndDrag(CGuiButton _Button, string _EventIdentifier) {

	}

}
}
