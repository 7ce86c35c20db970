/*
 * Plays a fixed move on the lesson board, either instantly or after the board GUI animates the
 * piece. OnExecute first turns off the help button and board input. In the animated path it
 * listens to the board GUI and commits the move only when the move animation reports completion;
 * otherwise it commits the move and completes at once.
 */
using System;
using Dralavia.Xml;
using SharpChess.Model;

namespace Schach_und_Matt.Lesson.Action {
    class CPlayMoveAction : CAction, IDralaviaEventListener {
        private Square m_from, m_to;
        private bool m_bAnimate = true;

        public CPlayMoveAction() : base( EAction.PLAY_MOVE ) {
        }

        public CPlayMoveAction( Square aFrom, Square aTo, bool aAnimate ) : this() {
            m_from = aFrom;
            m_to = aTo;
            m_bAnimate = aAnimate;
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            // ParseMove returns the move's squares with the origin at index 0 and the target at
            // index 1.
            Square[] squaresInMove = CSuMUtils.ParseMove( aActionElement.GetAttributeSafe( "move" ) );
            m_from = squaresInMove[0];
            m_to = squaresInMove[1];
            if( aActionElement.HasAttribute( "animated" ) ) {
                m_bAnimate = Boolean.Parse( aActionElement.GetAttribute( "animated" ) );
            }
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CPlayMoveAction executing" );
            
            context.guiLesson.SetHelpButtonEnabled( false );
            context.boardLogic.boardGui.SetInputMode( CSuMBoardGui.EInputMode.INPUT_MODE_NONE );
            
            if( m_bAnimate ) {
                context.boardLogic.boardGui.AddDralaviaEventListener( this );

                // The piece is read from the origin square before anything moves, so the origin
                // must hold a piece when this action runs.
                Piece piece = m_from.Piece;
                CDralaviaDebug.Assert( piece != null, "No piece here to move!" );
                context.boardLogic.boardGui.AnimateMove( piece, m_to );
                
            }
            else { // we should not play animation
                // The move is looked up among the legal moves from m_from to m_to, so that
                // Game.MakeAMove receives the move name and the piece the model expects.
                Move targetMove = context.boardLogic.GetLegalMove( m_from, m_to );
                CDralaviaDebug.Assert( targetMove != null, "No legal move!" );
                Game.MakeAMove( targetMove.Name, targetMove.Piece, targetMove.To );

                DispatchSelfCompleted();
            }
        }

        protected override void OnCleanup() {
            // The listener exists only in the animated path, so only that path removes it.
            if( m_bAnimate ) {
                context.boardLogic.boardGui.RemoveDralaviaEventListener( this );
            }
        }

        #region IDralaviaEventListener implementation
        public void OnDralaviaEvent( object aSource, int aEventId, object aEventData ) {
            if( aSource == context.boardLogic.boardGui ) {
                if( aEventId == CSuMBoardGui.EVENT_MOVE_ANIM_COMPLETE ) {
                    // The game model is updated only after the animation, so the model still has
                    // the piece on m_from when the legal move is looked up.
                    Move targetMove = context.boardLogic.GetLegalMove( m_from, m_to );
                    CDralaviaDebug.Assert( targetMove != null, "No legal move!" );
                    Game.MakeAMove( targetMove.Name, targetMove.Piece, targetMove.To );

                    DispatchSelfCompleted();
                }
            }
        }
        #endregion
    }
}
