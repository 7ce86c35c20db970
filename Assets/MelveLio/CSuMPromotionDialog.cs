/*
 * Pawn-promotion picker. SetColor makes each of the four piece buttons show only the artwork for
 * the given side. Releasing a button dispatches EVENT_PROMOTION_SELECTED with the matching
 * promotion move name as payload.
 */
using UnityEngine;
using Schach_und_Matt;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMPromotionDialog : CSuMDialogBase {
		public const int EVENT_PROMOTION_SELECTED = 100;
		
		public CSuMPromotionDialog() : base(){
		}
		
		public void SetColor(SharpChess.Model.Player.PlayerColourNames aColour) {
			SetupButtonForColor("Btn_Rook", aColour);
			SetupButtonForColor("Btn_Queen", aColour);
			SetupButtonForColor("Btn_Knight", aColour);
			SetupButtonForColor("Btn_Bishop", aColour);
		}
		
		/// <summary>
		/// The button must have Normal and Pressed children, each holding Black and White variants.
		/// For every variant, render and input are switched on only when its colour equals aColour,
		/// so for Black or White exactly one variant per state is active.
		/// </summary>
		private void SetupButtonForColor(string aButtonName, SharpChess.Model.Player.PlayerColourNames aColour) {
			UnityEngine.GameObject obj = CUnityUtils.FindGameObject(gameObject, aButtonName);
			UnityEngine.GameObject norm = CUnityUtils.FindGameObject(obj.gameObject, "Normal");
			UnityEngine.GameObject normBlack = CUnityUtils.FindGameObject(norm, "Black");
			// The same comparison drives RenderActive and Enabled, so a hidden variant also takes
			// no input.
			normBlack.GetComponent<CGuiElement>().RenderActive = (aColour==SharpChess.Model.Player.PlayerColourNames.Black);
			normBlack.GetComponent<CGuiElement>().Enabled = (aColour==SharpChess.Model.Player.PlayerColourNames.Black);
			UnityEngine.GameObject normWhite = CUnityUtils.FindGameObject(norm, "White");
			normWhite.GetComponent<CGuiElement>().RenderActive = (aColour==SharpChess.Model.Player.PlayerColourNames.White);
			normWhite.GetComponent<CGuiElement>().Enabled = (aColour==SharpChess.Model.Player.PlayerColourNames.White);
			
			// The pressed artwork gets the same treatment, so both button states show the same
			// side.
			UnityEngine.GameObject pressed = CUnityUtils.FindGameObject(obj.gameObject, "Pressed");
			UnityEngine.GameObject presBlack = CUnityUtils.FindGameObject(pressed, "Black");
			presBlack.GetComponent<CGuiElement>().RenderActive = (aColour==SharpChess.Model.Player.PlayerColourNames.Black);
			presBlack.GetComponent<CGuiElement>().Enabled = (aColour==SharpChess.Model.Player.PlayerColourNames.Black);
			UnityEngine.GameObject presWhite = CUnityUtils.FindGameObject(pressed, "White");
			presWhite.GetComponent<CGuiElement>().RenderActive = (aColour==SharpChess.Model.Player.PlayerColourNames.White);
			presWhite.GetComponent<CGuiElement>().Enabled = (aColour==SharpChess.Model.Player.PlayerColourNames.White);
		}
		
		public override void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier) {
			base.OnGuiButtonEvent(_Button, _eState, _EventIdentifier);
			
			if (_eState != CStateObjects.EState.STATE_PRESSED)
                if (_Button.m_eState == CStateObjects.EState.STATE_PRESSED)
                    if (_Button.GetMouseOver()) {
				
				// Btn_Rook, Btn_Bishop, Btn_Knight and Btn_Queen map to the four promotion moves;
				// any other button name dispatches nothing.
				if(_Button.name == "Btn_Rook") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_PROMOTION_SELECTED, SharpChess.Model.Move.MoveNames.PawnPromotionRook);
				} else if(_Button.name == "Btn_Bishop") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_PROMOTION_SELECTED, SharpChess.Model.Move.MoveNames.PawnPromotionBishop);
				} else if(_Button.name == "Btn_Knight") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_PROMOTION_SELECTED, SharpChess.Model.Move.MoveNames.PawnPromotionKnight);
				} else if(_Button.name == "Btn_Queen") {
					m_EventDispatcher.DispatchDralaviaEvent(EVENT_PROMOTION_SELECTED, SharpChess.Model.Move.MoveNames.PawnPromotionQueen);
				}
			}
			
		}
	}
} // namespace
