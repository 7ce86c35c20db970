/*
 * Runs a practice game between the learner and the SharpChess engine, starting from whatever
 * position is on the board, and judges how the game ends. Parse maps each expected outcome to an
 * action list from "onResult" elements, and each piece abbreviation to a list from "onCapture"
 * elements. While the match runs, board logic events drive move counting, capture triggers,
 * promotion choices and match results. Each ending stops input, plays feedback and runs the
 * matching list. When that list completes, the correct outcome completes the action, and anything
 * else restarts the game from the saved starting position.
 */
using System;
using System.Collections.Generic;
using SharpChess.Model;
using Dralavia.Xml;
using Piece = SharpChess.Model.Piece;
using UnityEngine;

namespace Schach_und_Matt.Lesson.Action {
    public class CPromptPlayAction : CBaseTrainAction, IDralaviaEventListener {
        private enum EPromptPlayResult {
            NONE = -1,
            WHITE_CHECK_MATE = 0,
            WHITE_STALE_MATE,
            BLACK_CHECK_MATE,
            BLACK_STALE_MATE,
            DRAW,
            TURN_LIMIT_REACHED,
            NUM_RESULTS
        }
        /// <summary>
        /// Outcome that counts as solving the prompt, taken from the required "correct" attribute.
        /// </summary>
        private EPromptPlayResult m_correctResult;
        Player m_humanPlayer;
        Player m_cpuPlayer;
        /// <summary>
        /// Parse gives every enum value an entry, NONE and NUM_RESULTS included, so lookups by
        /// result never miss.
        /// </summary>
        Dictionary<EPromptPlayResult, CAction> m_onPlayResult = new Dictionary<EPromptPlayResult, CAction>();
        /// <summary>
        /// Keyed by the exact "piece" attribute text and looked up with Piece.Abbreviation, so the
        /// key must match that abbreviation's spelling and case.
        /// </summary>
        Dictionary<string, CAction> m_onCapture = new Dictionary<string, CAction>();
        /// <summary>
        /// -1 means no limit; any other value is the number of human moves after which
        /// TURN_LIMIT_REACHED fires.
        /// </summary>
        int m_turnLimit = -1;
        /// <summary>
        /// Counts only moves made by the human player, not the CPU's replies.
        /// </summary>
        int m_curTurn = 0;
        /// <summary>
        /// The human's promotion move, held while the learner picks a piece in the promotion
        /// dialog.
        /// </summary>
        Move m_promotionMove = null;
        /// <summary>
        /// FEN snapshot taken in OnExecute and used by Restart to rebuild the starting position.
        /// </summary>
        string m_fenPlayStartingBoard = null;
        /// <summary>
        /// Set by StopMatch so that move events arriving after the match has ended are ignored.
        /// </summary>
        bool m_bMatchFinished = false;

        public CPromptPlayAction() : base( EAction.PROMPT_PLAY ) {
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            if( aActionElement.HasAttribute( "human" ) ) {
                // Only "white", in any letter case, gives White; any other value gives Black. A
                // missing attribute also gives White.
                m_humanPlayer = ( aActionElement.GetAttributeSafe( "human" ).ToLower() == "white" ) ? Game.PlayerWhite : Game.PlayerBlack;
            }
            else {
                m_humanPlayer = Game.PlayerWhite;
            }
            m_cpuPlayer = ( m_humanPlayer == Game.PlayerWhite ) ? Game.PlayerBlack : Game.PlayerWhite;

            if( aActionElement.HasAttribute( "turnLimit" ) ) {
                // int.Parse throws on non-numeric text. A value of 0 makes the first human move
                // reach the limit (m_curTurn 1 >= 0).
                m_turnLimit = int.Parse( aActionElement.GetAttribute( "turnLimit" ) );
            }
            else {
                m_turnLimit = -1;
            }

            // ParseResultTrigger throws for an unknown outcome name, so a bad "correct" value
            // stops parsing.
            m_correctResult = ParseResultTrigger( aActionElement.GetAttributeSafe( "correct" ) );

            // Init dictionaries. Parse child elements.
            foreach( EPromptPlayResult resultTrigger in Enum.GetValues( typeof( EPromptPlayResult ) ) ) {
                // These empty placeholder lists have no children, so ProcessPromptPlayResult sends
                // outcomes without an onResult straight to OnChildActionCompleted.
                m_onPlayResult[resultTrigger] = new CAction( EAction.NONE );
            }

            foreach( XmlNode onResultNode in aActionElement.GetElementsByTagName( "onResult" ) ) {
                // check for special case
                if( ( onResultNode as XmlElement ).GetAttributeSafe( "result" ) == "*" ) {
                    CAction actionList = CLessonManager.Instance.ParseActionList( onResultNode.ChildNodes, aContext );
                    AddChildAction( actionList );
                    foreach( EPromptPlayResult resultTrigger in Enum.GetValues(
typeof( EPromptPlayResult ) ) ) {
                        m_onPlayResult[resultTrigger] = actionList;
                    }
                    break;
                }
            }

            // This pass runs after the "*" pass, so a specific onResult overrides the shared list
            // wherever it appears in the XML.
            foreach( XmlNode onResultNode in aActionElement.GetElementsByTagName( "onResult" ) ) {
                // special case, "*" is parsed as result for all.
                string resultAbbreviation = ( onResultNode as XmlElement ).GetAttributeSafe( "result" );
                if( resultAbbreviation == "*" )
                    continue;

                // If a result name appears twice, the later list is kept, although both lists are
                // added as children.
                EPromptPlayResult resultTrigger = ParseResultTrigger( resultAbbreviation );
                CAction actionList = CLessonManager.Instance.ParseActionList( onResultNode.ChildNodes, aContext );
                AddChildAction( actionList );
                m_onPlayResult[resultTrigger] = actionList;
            }

            foreach( XmlNode onCaptureNode in
aActionElement.GetElementsByTagName( "onCapture" ) ) {
                string strAbbrev = ( onCaptureNode as XmlElement ).GetAttributeSafe( "piece" );
                CAction actionList = CLessonManager.Instance.ParseActionList( onCaptureNode.ChildNodes, aContext );
                AddChildAction( actionList );
                // If the same piece key appears twice, the last list is kept.
                m_onCapture[strAbbrev] = actionList;
            }
        }

        /// <summary>
        /// Clears the per-run counters. The saved FEN and any pending promotion are left as they
        /// are.
        /// </summary>
        protected override void OnReset() {
            m_curTurn = 0;
            m_bMatchFinished = false;
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CPromptPlayAction executing." );

            context.boardLogic.AddDralaviaEventListener( this );
            context.guiLesson.promotionDialog.AddDralaviaEventListener( this );
            context.guiLesson.AddDralaviaEventListener( this );
            context.guiLesson.ShowRestoreButton();
            context.guiLesson.ShowPlayerMarkers();

            // Snapshot of the starting position, so that Restart can replay the same exercise.
            m_fenPlayStartingBoard = Fen.GetBoardPosition();

            m_curTurn = 0;
            // Engine limits for the CPU side: a fixed three seconds per move and a search depth of
            // five.
            Game.ClockFixedTimePerMove = new TimeSpan( 0, 0, 3 );
            Game.MaximumSearchDepth = 5;
            // The human side stays Manual and moves through board input, while the CPU side uses
            // DepthSearch.
            m_humanPlayer.Intellegence = Player.PlayerIntellegenceNames.Manual;
            m_cpuPlayer.Intellegence = Player.PlayerIntellegenceNames.DepthSearch;
            context.boardLogic.StartMatch();
            context.guiLesson.ShowActivePlayerMarker( Game.PlayerToPlay.Colour );
        }

        protected override void OnFinished() {
            CDralaviaDebug.Log( "CPromptPlayAction::OnFinished()" );
            context.boardLogic.EndMatch();
            context.guiLesson.HideRestoreButton();
            context.guiLesson.HidePlayerMarkers();
        }

        protected override void OnCleanup() {
            CDralaviaDebug.Log( "CPromptPlayAction::OnCleanup()" );
            // Repeats the OnFinished teardown so that it also holds when the action is cut off. It
            // then detaches all three listeners and sets both players back to Manual.
            context.boardLogic.EndMatch();
            context.guiLesson.HideRestoreButton();
            context.guiLesson.HidePlayerMarkers();
            context.boardLogic.RemoveDralaviaEventListener( this );
            context.guiLesson.RemoveDralaviaEventListener( this );
            context.guiLesson.promotionDialog.RemoveDralaviaEventListener( this );
            m_humanPlayer.Intellegence = Player.PlayerIntellegenceNames.Manual;
            m_cpuPlayer.Intellegence = Player.PlayerIntellegenceNames.Manual;
        }

        #region IDralaviaEventListener implementation
        public void OnDralaviaEvent( object aSource, int aEventId, object aEventData ) {
            // Event from context.boardLogic
            if( aSource == context.boardLogic ) {
                // The source is checked against each of the three objects this action registered
                // with in OnExecute.
                HandleBoardLogicEvent( aEventId, aEventData );
            }
            // Event from m_guiLesson.promotionDialog
            if( aSource == context.guiLesson.promotionDialog ) {
                HandlePromotionDialogEvent( aEventId, aEventData );
            }
            // Event from context.guiLesson
            if( aSource == context.guiLesson ) {
                HandleGuiLessonEvent( aEventId, aEventData );
            }
        }

        private void HandleGuiLessonEvent( int aEventId, object aEventData ) {
            if( aEventId == CGuiLesson.EVENT_RESTORE_PRESSED ) {
                Restart();
            }
        }

        private void HandleBoardLogicEvent( int aEventId, object aEventData ) {
            CDralaviaDebug.Log( "HandleBoardLogicEvent:" + aEventId );
            if( aEventId == CBoardLogic.EVENT_MATCH_FINISHED ) {
                CMatchResultData matchFinishedData = ( CMatchResultData )aEventData;
                HandleMatchFinished( matchFinishedData );
            }
            else if( aEventId == CBoardLogic.EVENT_MOVE_PLAYED ) {
                CMoveEventData moveData = ( CMoveEventData )aEventData;
                HandleMovePlayed( moveData );
            }
            else if( aEventId == CBoardLogic.EVENT_PROMOTION_CHOICE_NEEDED ) {
                Move move = aEventData as Move;
                // Only the human's promotions open the dialog; a promotion event for a CPU piece
                // is ignored here.
                if( move.Piece.Player.Colour == m_humanPlayer.Colour ) {
                    m_promotionMove = move;
                    context.guiLesson.promotionDialog.SetColor( m_humanPlayer.Colour );
                    context.guiLesson.ShowPromotionDialog();
                }
            }
        }

        private void HandlePromotionDialogEvent( int aEventId, object aEventData ) {
            if( aEventId == MelveLio.CSuMPromotionDialog.EVENT_PROMOTION_SELECTED ) {
                context.guiLesson.HidePromotionDialog();
                Move.MoveNames name = ( Move.MoveNames )aEventData;
                // Rebuilds the pending move with the chosen promotion move name and commits it
                // through board logic.
                Move newMove = new Move( m_promotionMove.TurnNo,
                                         m_promotionMove.LastMoveTurnNo,
                                         name, // << this is the only thing changed
                                         m_promotionMove.Piece,
                                         m_promotionMove.From,
                                         m_promotionMove.To,
                                         m_promotionMove.PieceCaptured,
                                         m_promotionMove.PieceCapturedOrdinal,
                                         m_promotionMove.Score );
                m_promotionMove = null;
                context.boardLogic.CommitMove( newMove );
            }
        }

        private void HandleMatchFinished( CMatchResultData aResultData ) {
            CDralaviaDebug.Log( "CPromptPlayAction::HandleMatchFinished: " + aResultData.ToString() );
            // Input and the CPU are stopped before the feedback and the outcome list run.
            StopMatch();

            EPromptPlayResult resultTrigger = GetPromptPlayResultFromMatchResult( aResultData );
            // Any outcome other than the correct one, including NONE, gives negative feedback and
            // leaves solved unset.
            if( m_correctResult == resultTrigger ) {
                context.guiLesson.PlayFeedbackPositive();
                solved = true;
            }
            else {
                context.guiLesson.PlayFeedbackNegative();
            }
            ProcessPromptPlayResult( resultTrigger );
        }

        private void StopMatch() {
            m_bMatchFinished = true;
            m_cpuPlayer.Intellegence = Player.PlayerIntellegenceNames.Manual;
            context.boardLogic.boardGui.SetInputMode( CSuMBoardGui.EInputMode.INPUT_MODE_NONE );
        }

        private void HandleMovePlayed( CMoveEventData aMoveData ) {
            if( m_bMatchFinished ) // in case the match was stopped suddenly
                return;

            context.guiLesson.ShowActivePlayerMarker( Game.PlayerToPlay.Colour );
            bool bTurnForfeit = false;
            // A capture matters only when an onCapture list exists for that piece's abbreviation;
            // other captures let the match continue.
            if( aMoveData.pieceCaptured != null ) {
                string pieceAbbr = aMoveData.pieceCaptured.Abbreviation;
                if( m_onCapture.ContainsKey( pieceAbbr ) ) {
                    // Losing one of the learner's pieces gives negative feedback and taking a CPU
                    // piece gives positive feedback. Neither sets solved, so when the list
                    // completes, Restart always follows.
                    if( aMoveData.pieceCaptured.Player == m_humanPlayer ) {
                        context.guiLesson.PlayFeedbackNegative();
                    }
                    else {
                        context.guiLesson.PlayFeedbackPositive();
                    }
                    StopMatch();
                    m_onCapture[pieceAbbr].Execute( context );
                    // Marks that this move has ended the match, so the turn limit is not checked
                    // as well.
                    bTurnForfeit = true;
                }
            }

            // Only the human's moves count. For example, with turnLimit 3 the third human move
            // raises m_curTurn to 3 and reaches the limit.
            if( aMoveData.piece.Player == m_humanPlayer ) {
                ++m_curTurn;
                if( !bTurnForfeit ) {
                    CheckTurnLimit();
                }
            }
        }

        private void CheckTurnLimit() {
            if( m_bMatchFinished ) // in case the match was stopped suddenly
                return;

            // A limit of -1 never triggers. Reaching the limit is a success only when
            // TURN_LIMIT_REACHED is the correct result; any other expected result makes it a
            // failure.
            if( m_turnLimit > -1 && m_curTurn >= m_turnLimit ) {
                if( m_correctResult == EPromptPlayResult.TURN_LIMIT_REACHED ) {
                    context.guiLesson.PlayFeedbackPositive();
                    solved = true;
                }
                else {
                    context.guiLesson.PlayFeedbackNegative();
                }
                StopMatch();
                ProcessPromptPlayResult( EPromptPlayResult.TURN_LIMIT_REACHED );
            }
        }

        private void Restart() {
            // Game.New rebuilds the game from the FEN saved in OnExecute, which discards every
            // move played since then.
            Game.New( m_fenPlayStartingBoard );
            // The CPU gets the engine back, because StopMatch had switched it to Manual.
            m_humanPlayer.Intellegence = Player.PlayerIntellegenceNames.Manual;
            m_cpuPlayer.Intellegence = Player.PlayerIntellegenceNames.DepthSearch;
            m_curTurn = 0;
            m_promotionMove = null;
            m_bMatchFinished = false;

            // Stops any running move animation and flags the GUI to resync with the new model
            // position before the match starts again.
            context.boardLogic.boardGui.StopCurrentMoveAnim();
            context.boardLogic.boardGui.BoardNeedsResync = true;
            context.boardLogic.StartMatch();
            context.guiLesson.ShowActivePlayerMarker( Game.PlayerToPlay.Colour );
        }

        #endregion

        private EPromptPlayResult GetPromptPlayResultFromMatchResult( CMatchResultData aResultData ) {
            EPromptPlayResult result = EPromptPlayResult.NONE;
            // A win counts only when it is by checkmate; other win types leave the result at NONE.
            if( aResultData.result == EMatchResult.WIN && aResultData.winType == EWinType.CHECK_MATE ) {
                if( aResultData.winnerColor == Player.PlayerColourNames.White ) {
                    // Outcomes name the side that was mated: a White win by checkmate gives
                    // BLACK_CHECK_MATE, and a Black win gives WHITE_CHECK_MATE.
                    result = EPromptPlayResult.BLACK_CHECK_MATE; // reversed result
                }
                else {
                    result = EPromptPlayResult.WHITE_CHECK_MATE; // reversed result
                }
            }
            else if( aResultData.result == EMatchResult.DRAW ) {
                // Stalemates keep their colour; any other draw type becomes DRAW.
                switch( aResultData.drawType ) {
                case EDrawType.BLACK_STALE_MATE:
                    result = EPromptPlayResult.BLACK_STALE_MATE;
                    break;
                case EDrawType.WHITE_STALE_MATE:
                    result = EPromptPlayResult.WHITE_STALE_MATE;
                    break;
                default:
                    result = EPromptPlayResult.DRAW;
                    break;
                }
            }

            if( result == EPromptPlayResult.NONE ) {
                CDralaviaDebug.LogWarning( "CPromptPlayAction: Unsupported aResultData: " + aResultData.ToString() );
            }
            return result;
        }

        private void ProcessPromptPlayResult( EPromptPlayResult aResultTrigger ) {
            // A NONE outcome runs no list, so the action neither completes nor restarts. The match
            // stays stopped until the restore button is pressed.
            if( aResultTrigger == EPromptPlayResult.NONE ) {
                CDralaviaDebug.LogWarning( "CPromptPlayAction: aResultTrigger is NONE. No script will execute." );
                return;
            }

            CDralaviaDebug.Log( "CPromptPlayAction::ProcessPromptPlayResult: " + aResultTrigger +
                           " <onResult>'s numChildren:" + m_onPlayResult[aResultTrigger].numChildren );
            // An empty list is not executed. OnChildActionCompleted is called with it directly, so
            // outcomes without an onResult still finish or restart at once.
            if( m_onPlayResult[aResultTrigger].numChildren > 0 ) {
                m_onPlayResult[aResultTrigger].Execute( context );
            }
            else {
                OnChildActionCompleted( m_onPlayResult[aResultTrigger] );
            }
        }

        protected override void OnChildActionCompleted( CAction aChildAction ) {
            // Lists are looked up among the dictionary values, so with a "*" list the one shared
            // object matches whichever outcome ran it.
            if( m_onPlayResult.ContainsValue( aChildAction ) ) {
                CDralaviaDebug.Log( "CPromptPlayAction: onResult action complete. Solved: " + solved );
                if( solved ) {
                    DispatchSelfCompleted();
                }
                else {
                    Restart();
                }
            }
            else if( m_onCapture.ContainsValue( aChildAction ) ) {
                CDralaviaDebug.Log( "CPromptPlayAction: onCapture action complete" );
                Restart();
            }
        }

        private static EPromptPlayResult ParseResultTrigger( string aStringData ) {
            // Names are compared case-insensitively. "*" and "none" are not accepted and throw,
            // which is why Parse skips "*" before calling this.
            if( aStringData.ToLower() == "whitecheckmate" ) {
                return EPromptPlayResult.WHITE_CHECK_MATE;
            }
            else if( aStringData.ToLower() == "whitestalemate" ) {
                return EPromptPlayResult.WHITE_STALE_MATE;
            }
            else if( aStringData.ToLower() == "blackcheckmate" ) {
                return EPromptPlayResult.BLACK_CHECK_MATE;
            }
            else if( aStringData.ToLower() == "blackstalemate" ) {
                return EPromptPlayResult.BLACK_STALE_MATE;
            }
            else if( aStringData.ToLower() == "draw" ) {
                return EPromptPlayResult.DRAW;
            }
            else if( aStringData.ToLower() == "turnlimit" || aStringData.ToLower() == "turnlimitreached" ) {
                return EPromptPlayResult.TURN_LIMIT_REACHED;
            }
            else {
                throw new Exception( aStringData + " could not be parsed as EResultTriggers." );
            }
        }
    }
}
