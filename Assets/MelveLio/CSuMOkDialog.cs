/*
 * Shows a one-button message dialog whose text comes from a localisation id or a plain string, and
 * sends EVENT_ANSWER_OK through the inherited dispatcher when the OK button is clicked.
 */
namespace MelveLio {
    [dralaviaCreateWrapperAttribute]
    public class CSuMOkDialog : CSuMDialogBase {

        /// <summary>
        /// Same value as EVENT_ANSWER_YES, so listeners need the event source to tell these dialogs
        /// apart.
        /// </summary>
        public const int EVENT_ANSWER_OK = 100;

        public CSuMOkDialog() {
            
        }
        
        public void SetText(int aLocaId) {
            CGuiTextComponent textComponent = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();
            textComponent.LocaId = aLocaId;
        }
        
        public void SetTextAsString(string aText) {
            CGuiTextComponent textComponent = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();
            textComponent.Text = aText;
        }
        
        public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
            // Reacts on release, only if the button was pressed and the pointer is still over it.
            if (_eState != CStateObjects.EState.STATE_PRESSED) {
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED && _Button.GetMouseOver()) {
                    if(_Button.name == "Btn_DlgOk") {
                        m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_OK);
                    }
                }
            }         
        }
    }
    
}
