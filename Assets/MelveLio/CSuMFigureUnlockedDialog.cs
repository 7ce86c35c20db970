/*
 * Dialog announcing an unlocked chess figure. Start sets a fixed localisation id on the text,
 * SetFigure picks a sprite by figure index, and releasing Btn_DlgOk dispatches EVENT_ANSWER_OK to
 * listeners.
 */
using UnityEngine;
using Schach_und_Matt;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMFigureUnlockedDialog : CSuMDialogBase {
		public const int EVENT_ANSWER_OK = 100;
		
		/// <summary>
		/// Sixteen entries indexed by figure: 0 to 7 pawn, 8 and 9 bishop, 10 and 11 knight, 12 and
		/// 13 rook, 14 queen, 15 king.
		/// </summary>
		string[] m_FigureNames = {"PawnGold", "PawnGold", "PawnGold", "PawnGold", "PawnGold", "PawnGold", "PawnGold", "PawnGold",
									"BishopGold", "BishopGold", "KnightGold", "KnightGold", "RookGold", "RookGold", "QueenGold", "KingGold"};

		public CSuMFigureUnlockedDialog() : base(){
		}
		
		public override void Start() {
			base.Start();
			
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();
			textComp.LocaId = 7171;
		}
		
		public void SetFigure(int aFigureIdx) {
			tk2dSprite figureSprite = CUnityUtils.FindGameObject(gameObject, "Figure").GetComponent<tk2dSprite>();
			// An index outside 0..15 throws IndexOutOfRangeException.
			figureSprite.SetSprite(m_FigureNames[aFigureIdx]);
		}
		
		
		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				
				if(_Button.name == "Btn_DlgOk") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_ANSWER_OK);
					
				}
			}
			
		}
	}
} // namespace
