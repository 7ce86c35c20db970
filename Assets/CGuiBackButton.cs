/*
 * Lets a release of the back key trigger this button, on top of the usual pointer handling in the
 * base button update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CGuiBackButton : CGuiButton
{
	//----------------------------------------------------
	public override void ScreenUpdate()
	{
		if (CInputManager.IsBackKeyReleased())
			{
			// With the maximum priority, no other button with a finite priority can pass the
			// priority test in ChangeState. In ScreenPostUpdate, every other button drops its
			// pending change because HighestPriority now exceeds its own priority.
			CGuiButton.HighestPriority = float.MaxValue;
			CGuiButton.HighestPriorityButton = this;
			SetMouseOver(true);
			m_eState = CStateObjects.EState.STATE_PRESSED;
			// The event reports a release (NORMAL) straight away, and the base update that follows
			// cannot claim a new state because no priority beats the maximum.
			OnGuiButtonEvent(this, CStateObjects.EState.STATE_NORMAL, EventIdentifier);
			}

		base.ScreenUpdate();
	}
}
