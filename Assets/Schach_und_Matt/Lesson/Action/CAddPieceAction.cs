/*
 * Builds a piece placement from a lesson XML element and, when executed, puts that piece on the
 * board, redraws the board GUI and reports completion at once. Parse reads a one-letter piece
 * code, whose case picks the side, and a square. The second constructor fills the same fields for
 * actions built in code.
 */
using System;
using SharpChess.Model;
using Dralavia.Xml;
using Piece = SharpChess.Model.Piece;

namespace Schach_und_Matt.Lesson.Action {
    class CAddPieceAction : CAction {
        private Player m_player;
        private Piece.PieceNames m_pieceName;
        private Square m_square;
        
        public CAddPieceAction() : base( EAction.ADD_PIECE ) {
        }

        public CAddPieceAction( Player aPlayer, Piece.PieceNames aPieceName, Square aSquare ) : this() {
            m_player = aPlayer;
            m_pieceName = aPieceName;
            m_square = aSquare;
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            string str = aActionElement.GetAttributeSafe( "piece" );
            // Letter case picks the side. "Q" equals its upper-case form and gives White, while
            // "q" does not and gives Black.
            m_player = ( str.ToUpper() == str ) ? Game.PlayerWhite : Game.PlayerBlack;
            // Any letter other than K, Q, R, B, N or P leaves m_pieceName unchanged, because the
            // switch has no default.
            switch( str.ToUpper() ) {
            case "K": m_pieceName = Piece.PieceNames.King; break;
            case "Q": m_pieceName = Piece.PieceNames.Queen; break;
            case "R": m_pieceName = Piece.PieceNames.Rook; break;
            case "B": m_pieceName = Piece.PieceNames.Bishop; break;
            case "N": m_pieceName = Piece.PieceNames.Knight; break;
            case "P": m_pieceName = Piece.PieceNames.Pawn; break;
            }
            m_square = CSuMUtils.ParseSquare( aActionElement.GetAttributeSafe( "square" ) );
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CAddPieceAction executing: " + m_player.Colour + " " + m_pieceName );

            CSuMUtils.AddPieceToBoard( m_player, m_pieceName, m_square );
            
            context.boardLogic.boardGui.UpdateBoard();
            
            DispatchSelfCompleted();
        }
    }
}
