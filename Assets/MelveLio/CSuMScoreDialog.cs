/*
 * Result dialog that writes the score into its text and forwards releases on the OK and Facebook
 * buttons to listeners as events 100 and 200.
 */
using UnityEngine;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMScoreDialog : CSuMDialogBase {
		public const int EVENT_BUTTON_OK = 100;
		public const int EVENT_BUTTON_FACEBOOK = 200;
		
		public CSuMScoreDialog() : base() {
		}
		
		public void SetScore(int aScore) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();

			// Text is set directly rather than through LocaId. It uses the localisation manager's
			// entry with the score passed as an argument, so the shown string carries the number.
			textComp.Text = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7281, aScore);
		}
		
		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				if(_Button.name == "Btn_DlgOk") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_OK);
				}
				else if(_Button.name == "Btn_Facebook") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_FACEBOOK);
				}
			}
			
		}
	}
} // namespace
