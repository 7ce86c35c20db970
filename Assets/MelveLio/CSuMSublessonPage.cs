/*
 * One page of a horizontally scrolling lesson view. It shows a sublesson's headline, number,
 * description, icon and completion mark, plus teach and train buttons. Because it derives from
 * CGuiElement rather than the dialog base, it keeps its own dispatcher. Releases on TeachButton
 * and TrainButton reach listeners as EVENT_TEACH_PRESSED and EVENT_TRAIN_PRESSED.
 */
using UnityEngine;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMSublessonPage : CGuiElement {
		/// <summary>
		/// These ids, 0 and 1, belong to this page's own dispatcher and are separate from dialog
		/// events.
		/// </summary>
		public const int EVENT_TEACH_PRESSED = 0;
		public const int EVENT_TRAIN_PRESSED = 1;
		
		CDralaviaEventDispatcher m_EventDispatcher;
		int m_sublessonIdx;
		CCCGuiScrollAreaHorizontal m_scrollArea;
		
		public CSuMSublessonPage() : base() {
			m_EventDispatcher = new CDralaviaEventDispatcher(this);
		}
		
		public void AddDralaviaEventListener(IDralaviaEventListener aEventListener) {
			m_EventDispatcher.AddDralaviaEventListener(aEventListener);
		}
		
		public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener) {
			m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
		}

		public void SetHeadlineText(int aLocaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "HeadlineTextBox").GetComponent<CGuiTextComponent>();
			textComp.LocaId = aLocaId;
		}
		
		public void SetSublessonIdx(int aIdx) {
			m_sublessonIdx = aIdx;
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "SublessonNumberTextBox").GetComponent<CGuiTextComponent>();
			// The shown number is one-based: index 0 is passed to the localised text as 1.
			textComp.Text = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7248, aIdx+1);
		}
		
		public void SetSublessonDescriptionText(int aLocaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "SublessonDescriptionTextBox").GetComponent<CGuiTextComponent>();
			textComp.LocaId = aLocaId;
		}
		
		public void SetParentScrollArea(CCCGuiScrollAreaHorizontal aScrollArea) {
			m_scrollArea = aScrollArea;
		}
		
		public void SetIcon(string aIcon) {
			tk2dSprite iconLesson = CUnityUtils.FindGameObject(gameObject, "SublessonIcon").GetComponent<tk2dSprite>();
			iconLesson.SetSprite(aIcon);
		}
		
		public void SetCompletedIconVisible(bool bVisible) {
			CGuiElement completedIcon = CUnityUtils.FindGameObject(gameObject, "CheckMark").GetComponent<CGuiElement>();
			completedIcon.RenderActive = bVisible;
			completedIcon.Enabled = bVisible;
		}
		
		
		
		public void HideTeachButton() {
			CGuiButton teachButton = CUnityUtils.FindGameObject(gameObject, "TeachButton").GetComponent<CGuiButton>();
			CGuiButton trainButton = CUnityUtils.FindGameObject(gameObject,"TrainButton").GetComponent<CGuiButton>();
			
			teachButton.RenderActive = false;
			teachButton.Enabled = false;
			
			// The train button moves halfway toward the hidden teach button. With train at x 100
			// and teach at x 0, train ends at x 50 and fills the gap.
			trainButton.transform.position -= (trainButton.transform.position - teachButton.transform.position)*0.5f;
			
		}
	
		public void SetButtonsEnabled (bool isActive) 
		{
			CGuiButton teachButton = null;
			CGuiButton trainButton = null;
			// Only direct children are scanned. A button nested deeper is not found and leads to
			// the warning below rather than an exception.
			foreach ( UnityEngine.Transform transform in gameObject.transform) 
			{
				
				if (transform.name == "TeachButton")
					teachButton = transform.GetComponent<CGuiButton>();
				else if (transform.name == "TrainButton")
					trainButton = transform.GetComponent<CGuiButton>();
			}
			
			if (teachButton != null) 
			{
				// Only input is toggled; both buttons stay visible.
				teachButton.Enabled = isActive;
			}
			else
			{
				CDralaviaDebug.LogWarning("Teach button not found ... ");
			}
			
			if (trainButton != null) 
			{
				trainButton.Enabled = isActive;
			}
			else
			{
				CDralaviaDebug.LogWarning("Train button not found ... ");
			}
		}
		
		public void Awake() {
			// The check mark starts hidden; callers switch it on through SetCompletedIconVisible.
			SetCompletedIconVisible(false);
		}
		
		public override void Start() {
			base.Start();
		}
		
		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				if(_Button.name == "TeachButton") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_TEACH_PRESSED);
				} else if(_Button.name == "TrainButton") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_TRAIN_PRESSED);
				}
			}
		}
	}
}
