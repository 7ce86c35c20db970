/*
 * Takes back the last move in the game model, optionally first animating the moved piece back to
 * its origin square. OnExecute saves the current input mode and disables board input. It then
 * either undoes the move at once and completes, or registers with the board GUI and waits for its
 * move-animation event before undoing. OnCleanup removes that listener in the animated case.
 */
using System;
using Dralavia.Xml;
using SharpChess.Model;

namespace Schach_und_Matt.Lesson.Action {
    class CUndoMoveAction : CAction, IDralaviaEventListener {
        private bool m_bAnimate = true;
        private CSuMBoardGui.EInputMode m_lastInputMode = CSuMBoardGui.EInputMode.INPUT_MODE_NONE;

        public CUndoMoveAction() : base( EAction.UNDO_MOVE ) {
        }

        public CUndoMoveAction( bool aAnimate ) : this() {
            m_bAnimate = aAnimate;
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            if( aActionElement.HasAttribute( "animated" ) ) {
                m_bAnimate = Boolean.Parse( aActionElement.GetAttribute( "animated" ) );
            }
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CUndoMoveAction executing." );

            m_lastInputMode = context.boardLogic.boardGui.GetInputMode();
            context.boardLogic.boardGui.SetInputMode( CSuMBoardGui.EInputMode.INPUT_MODE_NONE );

            if( m_bAnimate ) {
                context.boardLogic.boardGui.AddDralaviaEventListener( this );
                // The piece is animated back along the last history entry while the model still
                // holds the move. The model changes only when the animation reports completion.
                Move lastMove = Game.MoveHistory.Last;
                context.boardLogic.boardGui.AnimateMove( lastMove.Piece, lastMove.From );
            }
            else { // Just undo the move without animation
                // Without animation, the model is rolled back right away and the action completes
                // in the same call.
                Game.UndoMove();
                CDralaviaDebug.Log( "CUndoMoveAction complete. Player to Play: " + Game.PlayerToPlay );
                DispatchSelfCompleted();
            }
        }

        protected override void OnFinished() {
            CDralaviaDebug.Log( "CUndoMoveAction OnFinished()" );
        }

        protected override void OnCleanup() {
            if( m_bAnimate ) {
                context.boardLogic.boardGui.RemoveDralaviaEventListener( this );
            }

        }

        #region IDralaviaEventListener implementation

        public void OnDralaviaEvent( object aSource, int aEventId, object aEventData ) {
            if( aSource == context.boardLogic.boardGui ) {
                if( aEventId == CSuMBoardGui.EVENT_MOVE_ANIM_COMPLETE ) {
                    // The undo happens here, after the animation, so the model and the animated
                    // board agree when the action completes.
                    Game.UndoMove();
                    CDralaviaDebug.Log( "CUndoMoveAction complete. Player to Play: " + Game.PlayerToPlay );
                    DispatchSelfCompleted();
                }
            }
        }
        #endregion
    }
}
