/*
 * Question dialog that builds its answer buttons at runtime. Awake finds and disables a template
 * child. SetAnswerTexts clones that template once per answer id and stacks the clones vertically.
 * A release on a clone dispatches EVENT_ANSWER_BUTTON_PRESSED with the clone's array index. Awake
 * must run before SetAnswerTexts, which needs the template.
 */
using UnityEngine;
using Schach_und_Matt;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMMultipleChoiceDialog : CSuMDialogBase {
		public const int EVENT_ANSWER_BUTTON_PRESSED = 100;
	
		UnityEngine.GameObject m_answerButtonTemplate;
		UnityEngine.GameObject[] m_answerButtons;
		
		public CSuMMultipleChoiceDialog() : base(){
		}
		
		public void Awake() {
			m_answerButtonTemplate = base.transform.FindChild("AnswerButtonTemplate").gameObject;
			// The template stays hidden and inert; only its clones are shown.
			m_answerButtonTemplate.GetComponent<CGuiButton>().Enabled = false;
			m_answerButtonTemplate.GetComponent<CGuiButton>().RenderActive = false;
		}
		
		public void SetQuestionText(int aLocaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "QuestionTextBox").GetComponent<CGuiTextComponent>();
			textComp.LocaId = aLocaId;
		}
		
		public void SetAnswerTexts(int[] aAnswerTexts) {
			if(m_answerButtons != null) {
				for(int i=0; i<m_answerButtons.Length; i++) {
					// Old buttons are detached before Destroy, which only takes effect later in
					// the frame, so they stop being children of the dialog at once.
					m_answerButtons[i].transform.parent = null;
					UnityEngine.Object.Destroy(m_answerButtons[i]);
				}
				m_answerButtons = null;
			}
	
			// An empty array leaves no buttons and a non-null, zero-length m_answerButtons; a null
			// array throws.
			m_answerButtons = new UnityEngine.GameObject[aAnswerTexts.Length];
		
			for(int i=0; i<aAnswerTexts.Length; i++) {
				UnityEngine.GameObject newButton = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(m_answerButtonTemplate);
				CGuiTextComponent textComp = newButton.GetComponent<CGuiTextComponent>();
				textComp.LocaId = aAnswerTexts[i];
				
				newButton.transform.parent = gameObject.transform;
				UnityEngine.Vector3 btnPos = m_answerButtonTemplate.transform.localPosition;
				// Each answer sits 50 units below the previous one: index 0 at y 0, index 2 at y
				// -100. x and z come from the template.
				btnPos.y = i*-50;
				newButton.transform.localPosition = btnPos;
				newButton.GetComponent<CGuiButton>().Enabled = true;
				newButton.GetComponent<CGuiButton>().RenderActive = true;
				newButton.name = "AnswerButton_"+i;
				m_answerButtons[i] = newButton;
			}

		}

	
		
		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				if(m_answerButtons != null) {
					for(int i=0; i<m_answerButtons.Length; i++) {
						if(_Button.gameObject == m_answerButtons[i]) {
							// The payload is the answer's index, which matches the order of the
							// ids passed to SetAnswerTexts.
							m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_BUTTON_PRESSED, i);
						}
					}
				}
			}
		}
	}
} // namespace
