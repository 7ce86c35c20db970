/*
 * Shows the chess box scene, revealing one golden figure per captain level and closing with an out
 * animation. OnStart reads the saved captain level and renders that many entries from the start of
 * the figure list. The close button starts the animation, and OnUpdate removes this logic once the
 * animation stops playing.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	class CGuiChessBox : CLogicGuiBase
	{
		private bool m_bLeaving = false;
		private Animation m_LeaveAnimation;

		/// <summary>
		/// Order matters here, because index i is shown only when i is below the captain level.
		/// Level 3 reveals PawnGold_00 to PawnGold_02, and level 16 or more reveals all sixteen
		/// figures.
		/// </summary>
		private string[] m_FigureNames = new string[]{ 	"PawnGold_00",
														"PawnGold_01",
														"PawnGold_02",
														"PawnGold_03",
														"PawnGold_04",
														"PawnGold_05",
														"PawnGold_06",
														"PawnGold_07",
														"BishopGold_00",
														"BishopGold_01",
														"KnightGold_00",
														"KnightGold_01",
														"RookGold_00",
														"RookGold_01",
														"QueenGold",
														"KingGold"
														};


		public CGuiChessBox() : base()
		{
			GuiScene = "Scn_ChessBox";
		}
		
		public override void OnLoad()
		{
			base.OnLoad ();
		
		}
		
		public override void OnStart()
		{
			base.OnStart ();
		
			CGuiElement chessBox = FindElement("ChessBox");
			m_LeaveAnimation = chessBox.GetComponent<Animation>();

			int lvl = 0;
			lvl = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel;
			
			for( int i=0; i<m_FigureNames.Length; i++ )
			{
				CGuiElement figure = FindElement( m_FigureNames[i] );
				// Names with no matching element in the scene are skipped.
				if( figure != null )
				{
					if( i < lvl )
						figure.RenderActive = true;
					else
						figure.RenderActive = false;
				}
			}

		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			// Removal waits until the out animation has finished, so the figures are seen leaving
			// first.
			if( m_bLeaving )
			{
				if( !m_LeaveAnimation.isPlaying )
					CLogicManager.Instance.RemoveLogic(this);
			}
		}
		
		public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
		{
			base.OnGuiButtonReleased( _Button, _EventIdentifier );
			
			if( _Button.name == "Btn_CloseButton" )
			{
				Leave();
			}
		}
		
		public void Leave()
		{
			m_bLeaving = true;
			m_LeaveAnimation.Play("FiguresAnimOut");
		}
	}
}
