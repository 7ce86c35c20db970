/*
 * Drives the in-game sidebar: it shows or hides the time display, the take-back and help buttons,
 * the give-up button and the marker for the player to move, and turns button releases into sidebar
 * events. Child objects are found by name on each call, except the two player images, which Awake
 * caches. Awake must run before the marker methods, which use those cached images. Listeners added
 * through AddDralaviaEventListener receive the event ids declared here.
 */
using SharpChess.Model;

namespace MelveLio {
    [dralaviaCreateWrapperAttribute]
    public class CSuMGameSidebar : CGuiElement {

        /// <summary>
        /// Event ids sent with no data; listeners tell them apart by these values.
        /// </summary>
        public const int EVENT_BUTTON_TAKE_BACK = 2;
        public const int EVENT_BUTTON_SUGGEST_MOVE = 3;
        public const int EVENT_BUTTON_EXIT = 4;
        public const int EVENT_BUTTON_GIVE_UP_CHOICE = 5;
        public const int EVENT_BUTTON_RESTART_GAME = 6;

        private CDralaviaEventDispatcher m_EventDispatcher;
				private CGuiImage m_imagePlayerWhite;
				private CGuiImage m_imagePlayerBlack;
				/// <summary>
				/// Chooses which event the give-up button sends.
				/// </summary>
				private bool m_hotseatModeEnabled = false;
        
        public CSuMGameSidebar() {
            m_EventDispatcher = new CDralaviaEventDispatcher(this);
        }
        
        public void AddDralaviaEventListener(IDralaviaEventListener aEventListener) {
            m_EventDispatcher.AddDralaviaEventListener(aEventListener);
        }
        
        public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener) {
            m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
        }
				
				public void Awake() {
					// The player marker images are children of the "Left" object and are cached
					// here for ShowActivePlayerMarker and HideActivePlayerMarker.
					UnityEngine.GameObject leftGameObject = CUnityUtils.FindGameObject(gameObject, "Left");
					m_imagePlayerWhite = CUnityUtils.FindGameObject(leftGameObject, "PlayerWhite").GetComponent<CGuiImage>();
					m_imagePlayerBlack = CUnityUtils.FindGameObject(leftGameObject, "PlayerBlack").GetComponent<CGuiImage>();
					this.SetTimeDisplayEnabled(false);
					this.SetTrainingModeEnabled(false);
				}
				
				public void SetHotseatModeEnabled(bool bEnabled) {
					m_hotseatModeEnabled = bEnabled;
				}
    
				public void SetTrainingModeEnabled(bool bEnabled){
					CGuiButton buttonTakeBack = CUnityUtils.FindGameObject(gameObject, "Btn_TakeBack").GetComponent<CGuiButton>();
					// Sets the next state to disabled and also hides the button and stops it from
					// taking input.
					buttonTakeBack.NextState = CStateObjects.EState.STATE_DISABLED;
					buttonTakeBack.RenderActive = false;
					buttonTakeBack.Enabled = false;
					
					CGuiButton buttonHelp = CUnityUtils.FindGameObject(gameObject, "Btn_Help").GetComponent<CGuiButton>();
					buttonHelp.NextState = CStateObjects.EState.STATE_DISABLED;
					buttonHelp.RenderActive = false;
					buttonHelp.Enabled = false;
					
				}
				
				public void SetTimeDisplayEnabled(bool bEnabled) {
					// Both the background and the text follow the same flag, so they are shown or
					// hidden together.
					CGuiElement timeBg = CUnityUtils.FindGameObject(gameObject, "TimeBG").GetComponent<CGuiElement>();
					CGuiElement timeText = CUnityUtils.FindGameObject(gameObject, "TimeText").GetComponent<CGuiElement>();
					
					timeBg.Enabled = bEnabled;
					timeBg.RenderActive = bEnabled;
					timeText.Enabled = bEnabled;
					timeText.RenderActive = bEnabled;
				}
				
				public void ShowActivePlayerMarker(SharpChess.Model.Player.PlayerColourNames aColor) {
					// Each marker follows the colour; only the active player's marker is shown.
					m_imagePlayerWhite.RenderActive = (aColor == SharpChess.Model.Player.PlayerColourNames.White) ? true : false; 
					m_imagePlayerBlack.RenderActive = (aColor == SharpChess.Model.Player.PlayerColourNames.Black) ? true : false;
				}
				
				public void HideActivePlayerMarker() {
					m_imagePlayerWhite.RenderActive = false; 
					m_imagePlayerBlack.RenderActive = false;
				}
				
				public void ShowGiveUpButton() {
					CGuiButton btnGiveUpGame = CUnityUtils.FindGameObject(gameObject, "Btn_GiveUpGame").GetComponent<CGuiButton>();
					btnGiveUpGame.RenderActive = true;
					btnGiveUpGame.Enabled = true;
				}
				
				public void HideGiveUpButton() {
					CGuiButton btnGiveUpGame = CUnityUtils.FindGameObject(gameObject, "Btn_GiveUpGame").GetComponent<CGuiButton>();
					btnGiveUpGame.RenderActive = false;
					btnGiveUpGame.Enabled = false;
				}

        /// <summary>
        /// The base handler runs first; the rest reacts only to a release.
        /// </summary>
        public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
            if (_eState != CStateObjects.EState.STATE_PRESSED) {
                // Counts as a click only if the button was pressed and the pointer is still over
                // it, so dragging off before release sends nothing.
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED && _Button.GetMouseOver()) {
                    CDralaviaDebug.Log("CSuMGameSidebar::GuiButton Released " + _Button.name + " " + _eState);
				    if(_Button.name == "Btn_GiveUpGame") {
                        // In hotseat mode the give-up button asks for a restart; otherwise it asks
                        // for the give-up choice.
                        if(m_hotseatModeEnabled) {
                            CDralaviaDebug.LogWarning("EVENT_BUTTON_RESTART_GAME");
                            m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_RESTART_GAME);
                        } else {
                            CDralaviaDebug.LogWarning("EVENT_BUTTON_GIVE_UP_CHOICE");
                            m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_GIVE_UP_CHOICE);
                        }
                    }               
    				if(_Button.name == "Btn_TakeBack") {
    					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_TAKE_BACK);
    				}
    				if(_Button.name == "Btn_Help") {
    					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_SUGGEST_MOVE);
    				}
    				if(_Button.name == "BackInGame") {
    					CDralaviaDebug.LogWarning("EVENT_BUTTON_EXIT");
    					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_EXIT);
    				}
                }
			}         
        }
        
        public override void OnGuiEvent(string _EventName, bool _bEventStart) {
        }
        
    }
    
}
