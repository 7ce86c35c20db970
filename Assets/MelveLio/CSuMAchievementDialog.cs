/*
 * Dialog showing a single achievement. SetAchievementData keeps the data object for later reads
 * through data and pushes its title and description localisation ids into the named text children.
 * Releases on the close and Facebook buttons reach listeners as events 100 and 101.
 */
using UnityEngine;
using Schach_und_Matt;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMAchievementDialog : CSuMDialogBase {
		public const int EVENT_BUTTON_CLOSE = 100;
		public const int EVENT_BUTTON_FACEBOOK = 101;

		private CAchievementData m_data = null;

		public CSuMAchievementDialog() : base() {
		}
		
		public CAchievementData data {
			get {
				return m_data;
			}
		}

		/// <summary>
		/// Both _data and its meta must be non-null, since both are dereferenced here.
		/// </summary>
		public void SetAchievementData(CAchievementData _data) {
			m_data = _data;
			SetAchievementName(_data.meta.TitleLocaId);
			SetAchievementDesc(_data.meta.DescriptionLocaId);
		}


		public void SetAchievementName(int _locaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "AchNameText").GetComponent<CGuiTextComponent>();
			textComp.LocaId = _locaId;
		}

		public void SetAchievementDesc(int _locaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "AchDescText").GetComponent<CGuiTextComponent>();
			textComp.LocaId = _locaId;
		}

		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			
			// Acts only when the reported state is not pressed, the button itself still reads
			// pressed and the pointer is over it, so a press alone dispatches nothing.
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				if(_Button.name == "Btn_DlgClose") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_CLOSE);
				}
				else if(_Button.name == "Btn_Facebook") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_BUTTON_FACEBOOK);
				}
			}
		}

	} // end of class
} // end of namespace
