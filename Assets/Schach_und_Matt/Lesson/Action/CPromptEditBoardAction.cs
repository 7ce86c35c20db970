/*
 * Lets the learner rearrange pieces on the board and, on each press of the yes button, compares
 * the placement with the expected position. Parse reads the expected FEN and two child action
 * lists, one for a correct answer and one for a wrong answer. OnExecute enables free piece
 * movement and edit mode. After the chosen list completes, a correct answer completes this action,
 * while a wrong one shows the yes button again for another attempt.
 */
using System;
using Dralavia.Xml;
using UnityEngine;
using SharpChess.Model;
using Piece = SharpChess.Model.Piece;
using Player = SharpChess.Model.Player;

namespace Schach_und_Matt.Lesson.Action {
    public class CPromptEditBoardAction : CBaseTrainAction, IDralaviaEventListener {
        private string m_correctFen;

        /// <summary>
        /// Child action lists indexed by EResult. NUM_RESULTS sizes the array to two, and NONE is
        /// never used as an index.
        /// </summary>
        private CAction[] m_onResult = new CAction[(int)EResult.NUM_RESULTS];

        private enum EResult {
            NONE = -1,
            WRONG = 0,
            CORRECT = 1,
            NUM_RESULTS = 2
        }

        public CPromptEditBoardAction() : base( EAction.PROMPT_EDIT_BOARD ) {
        }

        public override void Parse( CLessonContext aContext, Dralavia.Xml.XmlElement aActionElement ) {
            m_correctFen = aActionElement.GetAttributeSafe( "correct" );
            m_onResult[(int)EResult.CORRECT] = CLessonManager.Instance.ParseActionListFromChildNode( aActionElement, "onCorrect", aContext );
            m_onResult[(int)EResult.WRONG] = CLessonManager.Instance.ParseActionListFromChildNode( aActionElement, "onWrong", aContext );
            
            // Both lists are registered as children so that their completion comes back through
            // OnChildActionCompleted.
            foreach( CAction action in m_onResult ) {
                AddChildAction( action );
            }
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CPromptEditBoardAction executing." );

            context.guiLesson.AddDralaviaEventListener( this );
            context.guiLesson.ShowYesButton();
            context.boardLogic.boardGui.SetInputMode( CSuMBoardGui.EInputMode.INPUT_MODE_MOVE_FIGURES );
            context.boardLogic.SetEditModeEnabled( true );
        }

        protected override void OnFinished() {
            context.boardLogic.boardGui.SetInputMode( CSuMBoardGui.EInputMode.INPUT_MODE_NONE );
            context.boardLogic.SetEditModeEnabled( false );
        }

        /// <summary>
        /// Repeats the OnFinished teardown, so input and edit mode are also switched off when the
        /// action is cut short, and detaches from the lesson GUI.
        /// </summary>
        protected override void OnCleanup() {
            context.boardLogic.boardGui.SetInputMode( CSuMBoardGui.EInputMode.INPUT_MODE_NONE );
            context.boardLogic.SetEditModeEnabled( false );
            context.guiLesson.RemoveDralaviaEventListener( this );
        }

        #region IDralaviaEventListener implementation
        public void OnDralaviaEvent( object aSource, int aEventId, object aEventData ) {
            if( aSource == context.guiLesson ) {
                if( aEventId == CGuiLesson.EVENT_YES_PRESSED ) {
                    CheckBoard();
                }
            }
        }
        #endregion

        private void CheckBoard() {
            string boardFen = Fen.GetBoardPosition();

            // Only the first space-separated FEN field, the piece placement, is compared, so side
            // to move, castling rights and move counters are ignored. A board with the right
            // placement therefore counts as correct even when the expected FEN gives the other
            // side to move.
            EResult result = ( boardFen.Split( ' ' )[0] == m_correctFen.Split( ' ' )[0] ) ? EResult.CORRECT
                                                                                                    : EResult.WRONG;

            if( result == EResult.CORRECT ) {
                solved = true;
                context.guiLesson.PlayFeedbackPositive();
            }
            else {
                context.guiLesson.PlayFeedbackNotYetComplete();
            }

            m_onResult[(int)result].Execute( context );
        }

        protected override void OnChildActionCompleted( CAction aChildAction ) {
            for( int i = 0; i < m_onResult.Length; ++i ) {
                if( aChildAction == m_onResult[i] ) {
                    // solved is set only by a correct CheckBoard, so a finished onWrong list shows
                    // the yes button again instead of ending the prompt.
                    if(solved) {
                        DispatchSelfCompleted();
                    }
                    else {
                        context.guiLesson.ShowYesButton();
                    }
                    break;
                }
            }
        }
    }
}
