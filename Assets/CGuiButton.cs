/*
 * Runs each button as a two-phase state machine driven by the GUI update. ScreenUpdate reads the
 * pointer and the Fire1 button, then asks ChangeState for a new state. ChangeState lets only the
 * button with the highest priority so far keep a pending change, using static fields shared by all
 * buttons. ScreenPostUpdate then commits the pending state. It plays the press sound, toggles
 * check buttons, raises the event and selects the button in its group. Finally it shows only the
 * child visual for the current state, or the selected visual.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CGuiButton : CGuiElement
{
	/// <summary>
	/// When a filter is set, ChangeState accepts a transition only if the filter allows this
	/// button; when it is null, every button is allowed.
	/// </summary>
	public static IGuiButtonFilter ButtonFilter
	{
		get { return s_ButtonFilter; }
		set { s_ButtonFilter = value; }
	}

	//----------------------------------------------------


	public    CStateObjects				m_StateObjects = new CStateObjects();
	/// <summary>
	/// This is the state currently shown. The pending state in m_eNextState uses STATE_EOL to mean
	/// that no change is waiting.
	/// </summary>
	public    CStateObjects.EState		m_eState = CStateObjects.EState.STATE_NORMAL;
	[SerializeField]
	private   string					m_EventIdentifier = string.Empty;
	/// <summary>
	/// When this is empty, the static default press sound plays instead, and the value "#NONE#"
	/// silences the press entirely.
	/// </summary>
	[SerializeField]
	private	  string					m_SfxPress = string.Empty;
    private   CStateObjects.EState 		m_eNextState = CStateObjects.EState.STATE_EOL;
	private   bool						m_bMouseOver = false;
	/// <summary>
	/// When this is true, the rendering shows the selected object, or the pressed visual, instead
	/// of the visual for the current state.
	/// </summary>
	[SerializeField]
	private   bool						m_bSelected = false;
	/// <summary>
	/// A check button toggles Selected on each press and does not ask its button group to select
	/// it.
	/// </summary>
	[SerializeField]
	private   bool						m_bCheckButton = false;

	[SerializeField]
	private   GameObject				m_SelectedObj;


	/// <summary>
	/// A transition is claimed only when this value is strictly greater than HighestPriority. For
	/// example, with HighestPriority 2 a button with priority 3 claims the transition and raises
	/// HighestPriority to 3, so another button with priority 3 then fails. A button with priority 0
	/// can never claim while HighestPriority is 0 or higher.
	/// </summary>
	[SerializeField]
	private   float						m_Priority = 0.0f;
	private   object					m_UserData = null;
	private   CGuiButtonGroup			m_ButtonGroup = null;

	private static IGuiButtonFilter		s_ButtonFilter = null;
	private static string				s_SfxPressDefault = null;
	/// <summary>
	/// While this is true, ScreenUpdate never treats the pointer as being over any button.
	/// </summary>
	private static bool					s_bBlockedByOtherButtons = false;
	private static float				s_Priority = 0;
	/// <summary>
	/// This is the button holding the winning pending transition; it loses that transition when a
	/// button with a higher priority claims one.
	/// </summary>
	private static CGuiButton			s_HighestPriorityButton;



	//----------------------------------------------------

	protected void SetMouseOver(bool _bMouseOver)
	{
		m_bMouseOver = _bMouseOver;
	}


	//----------------------------------------------------

	public GameObject SelectedObject
	{
		get { return m_SelectedObj; }
		set { m_SelectedObj = value; }
	}

	//----------------------------------------------------

	public static bool BlockedByOtherButtons
	{
		get { return s_bBlockedByOtherButtons; }
		set { s_bBlockedByOtherButtons = value; }
	}

	//----------------------------------------------------

	public object UserData
	{
		get { return m_UserData; }
		set { m_UserData = value; }
	}

	//----------------------------------------------------

	public string SfxPress
	{
		get { return m_SfxPress; }
		set { m_SfxPress = value; }
	}

	//----------------------------------------------------


	public bool CheckButton
	{
		get { return m_bCheckButton; }
		set 
		{
			m_bCheckButton = value;
		}
	}

	//----------------------------------------------------

	public static string SfxPressDefault
	{
		get { return s_SfxPressDefault; }
		set { s_SfxPressDefault = value; }
	}

	//----------------------------------------------------

	public CStateObjects.EState NextState
	{
		get { return m_eNextState; }
		set { m_eNextState = value; }
	}

	//----------------------------------------------------

	public string EventIdentifier
	{
		get { return m_EventIdentifier; }
		set { m_EventIdentifier = value; }
	}
	
	//----------------------------------------------------
	
	public bool Selected
	{
		get { return m_bSelected; }
		set 
		{
			m_bSelected = value;
		}
	}
	
	//----------------------------------------------------
	
	public float Priority
	{
		get { return m_Priority; }
		set { m_Priority = value; }
	}
	
	//----------------------------------------------------


	public static float HighestPriority
	{
		get { return s_Priority; }
		set { s_Priority = value; }
	}
	
	//----------------------------------------------------

	public static CGuiButton HighestPriorityButton
	{
		get { return s_HighestPriorityButton; }
		set { s_HighestPriorityButton = value; }
	}	
	
	//----------------------------------------------------

	public override void Start() 
	{
		// The button joins its group before base.Start runs, so a button that starts selected is
		// already registered as the group's selection.
		SearchAndSetupButtonGroup();

		m_eNextState	= CStateObjects.EState.STATE_EOL;
		m_bMouseOver	= false;
	
		base.Start();
	}

	//----------------------------------------------------

	private void SearchAndSetupButtonGroup()
	{
		// Walks up the parents, where iHierarchy is the depth and 1 means the direct parent. The
		// first ancestor that has a CGuiButtonGroup ends the search, whether or not AddButton
		// accepts the button.
		if (gameObject.transform.parent != null)
		{
			GameObject obj = gameObject.transform.parent.gameObject;
			int iHierarchy = 1;
			
			while (obj != null)
			{
				CGuiButtonGroup BtnGrp = obj.GetComponent<CGuiButtonGroup>();
				if (BtnGrp != null)
				{
					if (BtnGrp.AddButton(this, iHierarchy))
					{
						m_ButtonGroup = BtnGrp;
						if(m_bSelected == true)
						{
							m_ButtonGroup.Select(this);
							break;
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}

				if ((obj.transform != null) && (obj.transform.parent != null))
				{
					obj = obj.transform.parent.gameObject;
				}
				else
				{
					obj = null;
				}

				iHierarchy++;
			}
		}
	}

		
	
	//----------------------------------------------------

	public override void ScreenUpdate()
	{
		// This calls the base Update rather than the base ScreenUpdate, and it runs even when the
		// button is hidden or disabled.
		base.Update();

		if (!IsVisible() || !Enabled)
			return;

		// The hover flag is worked out again each frame, and it needs an input manager, a hit on
		// the pointer position and no blocking.
		m_bMouseOver = false;
		CInputManager inputManager = CInputManager.Instance;

		if ((inputManager != null) && (HitTest(Input.mousePosition) == true) && (BlockedByOtherButtons == false))
		{
			m_bMouseOver = true;
		}
		bool bDown = (Input.GetButton("Fire1")  == true);
		bool bPressed = (Input.GetButtonDown("Fire1") == true);

		// Modifications for Multiresolutions: Removing OVER state as it's difficult to detect on small screens
		if ((m_eState == CStateObjects.EState.STATE_NORMAL) && (m_eNextState != CStateObjects.EState.STATE_DISABLED) && (m_bMouseOver == true))
		{
			// Only a press that starts this frame while the pointer is over the button begins a
			// press; holding Fire1 down while moving onto the button does not.
			if (bPressed)
			{
				ChangeState(CStateObjects.EState.STATE_PRESSED);
			}
		}

		// An OVER state is promoted straight to a pressed request, so OVER is never kept.
		if (m_eState == CStateObjects.EState.STATE_OVER)
		{
			ChangeState(CStateObjects.EState.STATE_PRESSED);
		}

		// A release anywhere, even off the button, asks to return a pressed button to NORMAL.
		if ((m_eState == CStateObjects.EState.STATE_PRESSED) && (!bDown))
		{
			ChangeState(CStateObjects.EState.STATE_NORMAL);
		}
	}


	//----------------------------------------------------

	private void ChangeState(CStateObjects.EState eWantedState)
	{
		// The request is ignored when it matches the current state or the state already pending.
		// If the request wins, the previous winner's pending state is cleared through
		// RestoreLastState, so at most one button holds a claimed change at a time.
		if ((eWantedState != m_eState) && (m_eNextState != eWantedState))
		{
			if ((s_ButtonFilter == null) || ((s_ButtonFilter != null) && (s_ButtonFilter.ButtonAllowed(this) == true)))
			{
				if (HighestPriority < m_Priority)
				{
					if (HighestPriorityButton != null)
					{
						HighestPriorityButton.RestoreLastState();
					}
					HighestPriority = Priority;
					HighestPriorityButton = this;
					m_eNextState = eWantedState;
				}
			}
		}
	}

	//----------------------------------------------------

	private void RestoreLastState()
	{
		m_eNextState = CStateObjects.EState.STATE_EOL;
	}

	//----------------------------------------------------

	public override void ScreenPostUpdate(CGuiElement _Parent)
	{
		if (IsVisible() && Enabled)
		{
			// This drops the pending change when HighestPriority has since been raised above this
			// button's priority, for example by a back button.
			if ((m_eNextState != CStateObjects.EState.STATE_EOL) && (HighestPriority > Priority))
			{
				m_eNextState = CStateObjects.EState.STATE_EOL;
			}

			if ((m_eNextState != CStateObjects.EState.STATE_EOL) && (m_eState != m_eNextState))
			{
				// A sound plays only when the button enters PRESSED.
				if ((m_eNextState == CStateObjects.EState.STATE_PRESSED) && (m_eState != CStateObjects.EState.STATE_PRESSED) && (CAudioManager.Instance != null))
				{
					if ((m_SfxPress != null) && (m_SfxPress.Length > 0))
					{
						if(m_SfxPress != "#NONE#")
						{
							CAudioManager.Instance.Play(m_SfxPress, PlayType.Once);
						}
					}
					else
					{
						if ((s_SfxPressDefault != null) && (s_SfxPressDefault != string.Empty))
						{
							CAudioManager.Instance.Play(s_SfxPressDefault, PlayType.Once);
						}
					}
				}

				// Selected is flipped before the event fires, so handlers already see the new
				// value.
				if (CheckButton)
				{
					if (m_eNextState == CStateObjects.EState.STATE_PRESSED)
					{
						Selected = !Selected;
					}
				}

				// Handlers run before m_eState is updated, so during the event m_eState still
				// holds the old state.
				OnGuiButtonEvent(this, m_eNextState, EventIdentifier);

				switch (m_eNextState)
				{
					case CStateObjects.EState.STATE_OVER:
						break;
					case CStateObjects.EState.STATE_PRESSED:
						if ((m_ButtonGroup != null) && (CheckButton == false))
						{
							m_ButtonGroup.Select(this);
						}
						break;
					case CStateObjects.EState.STATE_NORMAL:
						break;
					case CStateObjects.EState.STATE_DISABLED:
						break;
					case CStateObjects.EState.STATE_ALERT:
						break;
				}
				
				// This commits the state and clears the pending change, so the next frame starts
				// with nothing waiting.
				m_eState     = m_eNextState;
				m_eNextState = CStateObjects.EState.STATE_EOL;
			}

			// First, disable active changes

			for (CStateObjects.EState state = CStateObjects.EState.STATE_DISABLED; state < CStateObjects.EState.STATE_EOL; state++)
			{
				// The loop covers every state from STATE_DISABLED up to STATE_EOL, not including
				// it, and relies on that order in the enum. Slots may be null, and all visuals are
				// hidden before one is shown again below.
				if (m_StateObjects[state] != null)
				{
					CGuiElement element = m_StateObjects[state].GetComponent<CGuiElement>();

					if (element != null)
					{
						element.RenderActive = false;
					}
				}
			}


			// When the button is not selected, only the visual for the current state is shown and
			// the selected object stays hidden.
			if (m_bSelected == false)
			{
				for (CStateObjects.EState state = CStateObjects.EState.STATE_DISABLED; state < CStateObjects.EState.STATE_EOL; state++)
				{
					if ((m_StateObjects[state] != null) && (m_eState == state))
					{
						CGuiElement element = m_StateObjects[state].GetComponent<CGuiElement>();
						if (element != null)
						{
							element.RenderActive = true;
						}
					}
				}

				if (m_SelectedObj)
				{
					CGuiElement element = m_SelectedObj.GetComponent<CGuiElement>();
					if (element != null)
					{
						element.RenderActive = false;
					}
				}
			}
			else
			{
				// When the button is selected, the selected object is preferred, and the pressed
				// visual is used only when no selected object is set.
				if (m_SelectedObj)
				{
					CGuiElement element = m_SelectedObj.GetComponent<CGuiElement>();
					if (element != null)
					{
						element.RenderActive = true;
					}
				}
				else if (m_StateObjects[CStateObjects.EState.STATE_PRESSED] != null)
				{
					CGuiElement element = m_StateObjects[CStateObjects.EState.STATE_PRESSED].GetComponent<CGuiElement>();
					if (element != null)
					{
						element.RenderActive = true;
					}
				}
			}

			if (CGuiManager.Instance != null)
			{
				// The current state is reported to the GUI manager on every post-update while the
				// button is visible and enabled, not only when it changes.
				CGuiManager.Instance.SetAnyButtonPressed(m_eState);
			}

			// The hover flag is cleared here; OnMouseOver may set it again, but ScreenUpdate
			// recomputes it from the hit test anyway.
			m_bMouseOver = false;
		}

		base.ScreenPostUpdate(_Parent);
	}

	//----------------------------------------------------

	private void OnMouseOver()
	{
		m_bMouseOver = true;
	}

	//----------------------------------------------------	
	public bool GetMouseOver()
	{
		return m_bMouseOver;
	}
	
}
