/*
 * Give-up prompt. Start shows a default localised text that SetText can replace afterwards.
 * Btn_GiveUp and Btn_Remis are forwarded as events 100 and 101, and Btn_Close hides the dialog
 * directly.
 */
using UnityEngine;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMGiveUpDialog : CSuMDialogBase {
		public const int EVENT_ANSWER_GIVE_UP = 100;
		public const int EVENT_ANSWER_REMIS = 101;

	
		public CSuMGiveUpDialog() : base() {
		}
		
		public override void Start() {
			base.Start();
			
			SetText(7282);
		}
		
		public void SetText(int aLocaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();
			textComp.LocaId = aLocaId;
		}
				
		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				if(_Button.name == "Btn_GiveUp") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_GIVE_UP);
				}
				else if(_Button.name == "Btn_Remis") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_REMIS);
				}
				else if(_Button.name == "Btn_Close") {
					// No button event is dispatched for closing, but Hide still sends
					// EVENT_DIALOG_CLOSED through the base class.
					Hide();
				}
			}
		}
		
	} // end of class
} // end of namespace
