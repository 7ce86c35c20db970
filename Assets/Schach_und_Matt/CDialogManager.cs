/*
 * Keeps one GUI root element disabled while any registered dialog is open. Each dialog reports its
 * open and close events to this listener, and the manager counts open dialogs.
 */
namespace Schach_und_Matt
{
    public class CDialogManager : IDralaviaEventListener {
        private CGuiElement m_overlainRootElement = null;
        
        /// <summary>
        /// Count of open dialogs; two open and one closed leaves 1, and the root stays disabled.
        /// </summary>
        private int m_numOpenDialogs = 0 ;
        
        public CGuiElement overlainRootElement {
            get { return m_overlainRootElement; }
            set { m_overlainRootElement = value; }
        }
        
        public CDialogManager(CGuiElement aOverlainRootElement) {
            overlainRootElement = aOverlainRootElement;
        }
        
        /// <summary>
        /// Must be called for each dialog before it opens, or its open and close events are not
        /// counted.
        /// </summary>
        public void RegisterDialog(CSuMDialogBase aDialog) {
            aDialog.AddDralaviaEventListener(this);
        }
        
        public void OnDralaviaEvent(object aSource, int aEventId, object aEventData) {
            CDralaviaDebug.Log("CDialogManager::OnDralaviaEvent " + aEventId);
            switch(aEventId) {
                case CSuMDialogBase.EVENT_DIALOG_OPENED:
                    HandleDialogOpened(aSource as CSuMDialogBase);
                    break;
                case CSuMDialogBase.EVENT_DIALOG_CLOSED:
                    HandleDialogClosed(aSource as CSuMDialogBase);
                    break;
            }
        }
        
        private void HandleDialogOpened(CSuMDialogBase aDialog) {
            ++m_numOpenDialogs;
            overlainRootElement.Enabled = false;
        }
        
        private void HandleDialogClosed(CSuMDialogBase aDialog) {
            --m_numOpenDialogs;
            // Clamped at zero, so surplus close events cannot push the count negative and delay
            // re-enabling.
            if(m_numOpenDialogs <= 0) {
                m_numOpenDialogs = 0;
                overlainRootElement.Enabled = true;
            }
        }
        
    }
}
