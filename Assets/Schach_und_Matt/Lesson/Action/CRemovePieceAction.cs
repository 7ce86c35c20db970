/*
 * Clears a configured square by capturing its piece and demoting it if it had been promoted. The
 * board is then redrawn, and the action completes immediately either way.
 */
using System;
using SharpChess.Model;
using Dralavia.Xml;
namespace Schach_und_Matt.Lesson.Action
{
	class CRemovePieceAction : CAction
	{
		private Square m_square = null;
			
		public CRemovePieceAction() : base(EAction.REMOVE_PIECE) {}
		public CRemovePieceAction(Square aSquare) : this()
		{
			m_square = aSquare;
		}
		
		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			m_square = CSuMUtils.ParseSquare(aActionElement.GetAttributeSafe("square"));
		}
		
		override protected void OnExecute()
		{
			CDralaviaDebug.Log("CRemovePieceAction executing.");
			// An empty square is skipped, but the action still completes below.
			if(m_square.Piece != null)
			{
				Piece piece = m_square.Piece;
				piece.Capture();
				
				if(piece.HasBeenPromoted)
				{
					piece.Demote();
				}
				
				// Redraws only after the piece state has changed, so the view shows the piece
				// gone.
				context.boardLogic.boardGui.UpdateBoard();
			}
			DispatchSelfCompleted();
		}
	}
}
