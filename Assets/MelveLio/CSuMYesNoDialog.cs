/*
 * Shows a yes/no question dialog with localised text and sends EVENT_ANSWER_YES or EVENT_ANSWER_NO
 * through the inherited dispatcher, depending on which button is clicked. A click counts only on
 * release over the same button that was pressed.
 */
namespace MelveLio {
    [dralaviaCreateWrapperAttribute]
    public class CSuMYesNoDialog : CSuMDialogBase {

        public const int EVENT_ANSWER_YES = 100;
        public const int EVENT_ANSWER_NO = 101;

        public CSuMYesNoDialog() {
            
        }
        
        public void SetText(int aLocaId) {
            CGuiTextComponent textComponent = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();
            textComponent.LocaId = aLocaId;
        }
        
        public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
            if (_eState != CStateObjects.EState.STATE_PRESSED) {
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED && _Button.GetMouseOver()) {
                    // Buttons are matched by object name; any other button sends nothing.
                    if(_Button.name == "Btn_DlgYes") {
                        m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_YES);
                    } else if(_Button.name == "Btn_DlgNo") {
                        m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_NO);
                    }
                }
            }         
        }
    }
    
}
