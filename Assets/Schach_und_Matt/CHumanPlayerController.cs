/*
 * Drives the local human side of a match through dialogs. Board and sidebar events open prompts,
 * and the player's answers become player events dispatched to this controller's listeners, such as
 * the mediator. One yes/no dialog and one OK dialog serve several questions, so each Show method
 * records currentDialog and the answer handlers branch on it, resetting it to NONE before acting.
 * OnInit needs the dialogs and boardLogic assigned, because it subscribes to them. The match-end
 * callbacks compute a score from captured pieces and open an OK dialog whose confirmation reports
 * the end of the match.
 */
using UnityEngine;
using SharpChess.Model;
namespace Schach_und_Matt
{
    public class CHumanPlayerController : CPlayerController, IDralaviaEventListener
    {
        // dialog types
        public enum EDialog
        {
            NONE,
            DRAW_REQUEST_CONFIRMATION,
            GIVE_UP_CONFIRMATION,
            DRAW_REQUEST_ACCEPT_DECLINE,
            MATCH_END_CONFIRMATION,
            OPPONENT_DECLINED_DRAW_REQUEST,
            SELF_DECLINED_DRAW_REQUEST,
            GIVE_UP_OR_REMIS_REQUEST,
            PROMOTION,
            RESTART_MATCH_CONFIRMATION,
        }
        
        /// <summary>
        /// Text ids passed to SetText on the OK and yes/no dialogs.
        /// </summary>
        private const int TEXT_ID_ACCEPT_DECLINE = 7013;
        private const int TEXT_ID_REALLY_GIVEUP = 7057;
        private const int TEXT_ID_REALLY_REQUEST_DRAW = 7058;
        private const int TEXT_ID_LOSE_BY_CHECKMATE = 7204;
        private const int TEXT_ID_WIN_BY_CHECKMATE = 7205;
        private const int TEXT_ID_LOSE_YOU_GAVE_UP = 7206;
        private const int TEXT_ID_WIN_OPPONENT_GAVE_UP = 7207;
        private const int TEXT_ID_YOU_DECLINED_DRAW_REQUEST = 7210;
        private const int TEXT_ID_OPPONENT_DECLINED_DRAW_REQUEST = 7211;
        private const int TEXT_ID_MATCH_DRAWN = 7213;
        private const int TEXT_ID_LOSE_BY_STALEMATE = 7214;
        private const int TEXT_ID_REALLY_RESTART_MATCH = 7285;
        
        private MelveLio.CSuMGiveUpDialog m_giveUpDialog;
        public MelveLio.CSuMGiveUpDialog giveUpDialog { get { return m_giveUpDialog; } set { m_giveUpDialog = value; } }
        
        private MelveLio.CSuMOkDialog m_okDialog;
        public MelveLio.CSuMOkDialog okDialog { get { return m_okDialog; } set { m_okDialog = value; } }
        
        private MelveLio.CSuMYesNoDialog m_yesNoDialog;
        public MelveLio.CSuMYesNoDialog yesNoDialog { get { return m_yesNoDialog; } set { m_yesNoDialog = value; } }
        
        private MelveLio.CSuMGameSidebar m_gameSidebar;
        public MelveLio.CSuMGameSidebar gameSidebar { get { return m_gameSidebar; } set { m_gameSidebar = value; } }
        
        private MelveLio.CSuMPromotionDialog m_promotionDialog;
        public MelveLio.CSuMPromotionDialog promotionDialog { get { return m_promotionDialog; } set { m_promotionDialog = value; } }
        
        /// <summary>
        /// Names the prompt that is open. The yes/no and OK handlers read it to learn what an
        /// answer means, and an answer that arrives while it matches none of their cases does
        /// nothing.
        /// </summary>
        private EDialog m_currentDialog;
        public EDialog currentDialog { get { return m_currentDialog; } private set { m_currentDialog = value; } }

        /// <summary>
        /// Score of the last match end, set by OnDraw, OnWin or OnDefeat through CalculateScore; it
        /// stays 0 until one of them runs.
        /// </summary>
        private int m_score = 0;
        public int score { get { return m_score; } }
        
        /// <summary>
        /// Holds the promotion move between the board's request and the player's choice in the
        /// promotion dialog; null at other times.
        /// </summary>
        private Move m_promotionMove = null;
        
        public override int GetEloRating()
        {
            // The rating comes from the persisted player score data, not from the current match.
            return CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.eloRating;
        }

        public override void OnInit()
        { 
            // some dialogs may have not been assigned in the scene
            CDralaviaDebug.Assert(okDialog != null);
            CDralaviaDebug.Assert(yesNoDialog != null);
            CDralaviaDebug.Assert(giveUpDialog != null);
            CDralaviaDebug.Assert(promotionDialog != null);
            
            // Each dialog is subscribed so that its answers come back through OnDralaviaEvent.
            okDialog.AddDralaviaEventListener(this);
            yesNoDialog.AddDralaviaEventListener(this);
            giveUpDialog.AddDralaviaEventListener(this);
            promotionDialog.AddDralaviaEventListener(this);
            
            // The sidebar is optional and is subscribed only when it has been assigned.
            if (gameSidebar != null)
            {
                gameSidebar.AddDralaviaEventListener(this);
            }
            
            // boardLogic must already be set; promotion requests arrive through this subscription.
            boardLogic.AddDralaviaEventListener(this);
        }

        public override void OnDrawRequestReceived()
        {
            // player can accept or decline a draw
            ShowDrawRequestAcceptDeclineDialog();
        }

        public override void OnDrawRequestDeclined()
        {
            // let the player know that the opponent declined the request
            ShowOpponentDeclinedDrawRequestDialog();
        }

        public void OnDralaviaEvent(object aSource,
                               int aEventId, 
                               object aEventData)
        {
            // Routes each event by its sender; a sender that matches none of the branches is
            // ignored.
            if (aSource == yesNoDialog)
            {
                HandleYesNoDialogEvent(aEventId, aEventData);
            }
            else if (aSource == okDialog)
            {
                HandleOkDialogEvent(aEventId, aEventData);
            }
            else if (gameSidebar != null && aSource == gameSidebar)
            {
                HandleSidebarEvent(aEventId, aEventData);
            }
            else if (aSource == giveUpDialog)
            {
                HandleGiveUpOrRemisRequestDialogEvent(aEventId, aEventData);
            }
            else if (aSource == promotionDialog)
            {
                HandlePromotionDialogEvent(aEventId, aEventData);
            }
            else if (aSource == boardLogic)
            {
                HandleBoardLogicEvent(aEventId, aEventData);
            }
        }

        private void HandleBoardLogicEvent(int aEventId,
                                           object aEventData)
        {
            if (aEventId == CBoardLogic.EVENT_PROMOTION_CHOICE_NEEDED)
            {
                // The event data carries the pending Move.
                Move move = aEventData as Move;
                // Only promotions of this controller's own colour open the dialog; the move is
                // kept so it can be rebuilt once a piece is chosen.
                if (move.Piece.Player.Colour == color)
                {
                    m_promotionMove = move;
                    ShowPromotionDialog();
                }
            }
        }
        
        private void HandleSidebarEvent(int aEventId,
                                        object aEventData)
        {
            if (aEventId == MelveLio.CSuMGameSidebar.EVENT_BUTTON_RESTART_GAME)
            {
                ShowRestartMatchConfirmDialog();
            }
            else if (aEventId == MelveLio.CSuMGameSidebar.EVENT_BUTTON_GIVE_UP_CHOICE)
            {
                ShowGiveUpOrRemisRequestDialog();
            }
        }
        
        private void HandleYesNoDialogEvent(int aEventId,
                                            object aEventData)
        {
            // Any yes or no answer closes the shared dialog first, and currentDialog then tells
            // which question it answered.
            if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES || 
                aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_NO)
            {
                yesNoDialog.Hide();
                
                if (currentDialog == EDialog.DRAW_REQUEST_CONFIRMATION)
                {
                    // State is cleared before dispatching, so a prompt opened by a listener in
                    // response is not overwritten afterwards.
                    currentDialog = EDialog.NONE;
                    
                    if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                    {
                        DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_REQUEST_DRAW); 
                    }
                }
                else if (currentDialog == EDialog.GIVE_UP_CONFIRMATION)
                {
                    currentDialog = EDialog.NONE;
                    
                    if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                    {
                        DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_GAVEUP); 
                    }
                }
                else if (currentDialog == EDialog.DRAW_REQUEST_ACCEPT_DECLINE)
                {
                    currentDialog = EDialog.NONE;
                    
                    if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                    {
                        DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_ACCEPT_DRAW);
                    }
                    else
                    {
                        // On a decline this player first sees the notice, then listeners are told;
                        // the mediator forwards the decline to the opponent's
                        // OnDrawRequestDeclined.
                        ShowSelfDeclinedDrawRequestDialog();
                        DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_DECLINE_DRAW);
                    }
                } 
                else if (currentDialog == EDialog.RESTART_MATCH_CONFIRMATION)
                {
                    currentDialog = EDialog.NONE;
                    
                    if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                    {
                        DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_RESTART_REQUEST);
                    }
                }
            }
        }
        
        private void HandleOkDialogEvent(int aEventId,
                                         object aEventData)
        {
            if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
            {
                // Only the match-end OK reports back; the two decline notices just close.
                if (currentDialog == EDialog.MATCH_END_CONFIRMATION)
                {
                    okDialog.Hide();
                    currentDialog = EDialog.NONE;
                    // The mediator counts these confirmations and reports the match end only after
                    // two.
                    DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
                }
                else if (currentDialog == EDialog.OPPONENT_DECLINED_DRAW_REQUEST || 
                         currentDialog == EDialog.SELF_DECLINED_DRAW_REQUEST)
                {
                    okDialog.Hide();
                    currentDialog = EDialog.NONE;
                }
            }
        }
        
        private void HandleGiveUpOrRemisRequestDialogEvent(int aEventId,
                                                           object aEventData)
        {
            // The give-up/remis dialog leads to a second yes/no confirmation instead of acting at
            // once. For example, choosing give up opens GIVE_UP_CONFIRMATION, and only a yes there
            // dispatches EVENT_PLAYER_GAVEUP.
            if (aEventId == MelveLio.CSuMGiveUpDialog.EVENT_ANSWER_GIVE_UP)
            {
                currentDialog = EDialog.NONE;
                giveUpDialog.Hide();
                ShowGiveUpConfirmDialog();
            }
            else if (aEventId == MelveLio.CSuMGiveUpDialog.EVENT_ANSWER_REMIS)
            {
                currentDialog = EDialog.NONE;
                giveUpDialog.Hide();
                ShowDrawRequestConfirmDialog();
            }
        }
        
        private void HandlePromotionDialogEvent(int aEventId,
                                                object aEventData)
        {
            if (aEventId == MelveLio.CSuMPromotionDialog.EVENT_PROMOTION_SELECTED)
            {
                currentDialog = EDialog.NONE;
                promotionDialog.Hide();
                
                // The event data is the chosen piece as Move.MoveNames. The new Move copies every
                // other field from the stored move and changes only the name.
                Move.MoveNames pieceName = (Move.MoveNames)aEventData;
                Move move = new Move(m_promotionMove.TurnNo,
                                     m_promotionMove.LastMoveTurnNo,
                                     pieceName,
                                     m_promotionMove.Piece,
                                     m_promotionMove.From,
                                     m_promotionMove.To,
                                     m_promotionMove.PieceCaptured,
                                     m_promotionMove.PieceCapturedOrdinal,
                                     m_promotionMove.Score);
                // The stored move is cleared before the commit, so no finished promotion stays
                // held.
                m_promotionMove = null;
                boardLogic.CommitMove(move);
            }
        }
        
        public void ShowPromotionDialog()
        {
            currentDialog = EDialog.PROMOTION;
            
            // The dialog gets this player's colour before it is shown.
            promotionDialog.SetColor(color);
            promotionDialog.Show();
        }
        
        public void ShowGiveUpOrRemisRequestDialog()
        {
            currentDialog = EDialog.GIVE_UP_OR_REMIS_REQUEST;
            
            giveUpDialog.Show();
        }
        
        public void ShowDrawRequestConfirmDialog()
        {
            // Each Show method sets currentDialog before filling and showing the dialog, so the
            // answer handler can tell the prompts apart.
            currentDialog = EDialog.DRAW_REQUEST_CONFIRMATION;
            
            yesNoDialog.SetText(TEXT_ID_REALLY_REQUEST_DRAW);
            yesNoDialog.Show();
        }
        
        public void ShowGiveUpConfirmDialog()
        {
            currentDialog = EDialog.GIVE_UP_CONFIRMATION;
            
            yesNoDialog.SetText(TEXT_ID_REALLY_GIVEUP);
            yesNoDialog.Show();
        }
        
        public void ShowDrawRequestAcceptDeclineDialog()
        {
            currentDialog = EDialog.DRAW_REQUEST_ACCEPT_DECLINE;
            
            yesNoDialog.SetText(TEXT_ID_ACCEPT_DECLINE);
            yesNoDialog.Show();
        }
        
        public void ShowOpponentDeclinedDrawRequestDialog()
        {
            currentDialog = EDialog.OPPONENT_DECLINED_DRAW_REQUEST;
            
            okDialog.SetText(TEXT_ID_OPPONENT_DECLINED_DRAW_REQUEST);
            okDialog.Show();
        }
        
        public void ShowSelfDeclinedDrawRequestDialog()
        {
            currentDialog = EDialog.SELF_DECLINED_DRAW_REQUEST;
            
            okDialog.SetText(TEXT_ID_YOU_DECLINED_DRAW_REQUEST);
            okDialog.Show();
        }
        
        public void ShowRestartMatchConfirmDialog()
        {
            currentDialog = EDialog.RESTART_MATCH_CONFIRMATION;
            
            yesNoDialog.SetText(TEXT_ID_REALLY_RESTART_MATCH);
            yesNoDialog.Show();
        }

        public override void OnDraw(EDrawType aDrawType)
        {
            // The score is calculated first. In a draw only captured pieces count, because
            // CalculateScore adds remaining pieces only for a recorded win.
            m_score = CalculateScore();
            
            currentDialog = EDialog.MATCH_END_CONFIRMATION;
            
            // in both cases of stale mate, it's a lose for the stalemated player
            if ((aDrawType == EDrawType.WHITE_STALE_MATE && player.Colour == SharpChess.Model.Player.PlayerColourNames.White) ||
                (aDrawType == EDrawType.BLACK_STALE_MATE && player.Colour == SharpChess.Model.Player.PlayerColourNames.Black))
            {
                // Only the stalemated side sees the stalemate text; every other draw type, and the
                // other side of a stalemate, sees the drawn text.
                okDialog.SetText(TEXT_ID_LOSE_BY_STALEMATE);
            }
            else
            {
                okDialog.SetText(TEXT_ID_MATCH_DRAWN);
            }
            
            okDialog.Show();
        }
        
        public override void OnWin(EWinType aWinType)
        {
            // The score includes the opponent's remaining pieces here, since the board's result is
            // a win for this colour.
            m_score = CalculateScore();
            
            currentDialog = EDialog.MATCH_END_CONFIRMATION;
            
            if (aWinType == EWinType.CHECK_MATE)
            {
                okDialog.SetText(TEXT_ID_WIN_BY_CHECKMATE);

                // Each achievement rises by at most 1 per checkmate win, because the loop stops at
                // the first queen found among this player's remaining pieces.
                for (int i = 0; i < player.Pieces.Count; i++)
                {
                    if (player.Pieces.Item(i).Name == Piece.PieceNames.Queen)
                    {
                        CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_WON_WITH_OWN_QUEEN, 1);
                        break;
                    }
                }

                // The same check runs over the opponent's remaining pieces for the second
                // achievement.
                for (int i = 0; i < player.OpposingPlayer.Pieces.Count; i++)
                {
                    if (player.OpposingPlayer.Pieces.Item(i).Name == Piece.PieceNames.Queen)
                    {
                        CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_WON_WITH_OPP_QUEEN, 1);
                        break;
                    }
                }
            }
            else if (aWinType == EWinType.GAVE_UP)
            {
                okDialog.SetText(TEXT_ID_WIN_OPPONENT_GAVE_UP);
            }
            
            okDialog.Show();
        }
        
        public override void OnDefeat(EWinType aWinType)
        {
            // The score counts only this player's captures, because the recorded win belongs to
            // the other colour.
            m_score = CalculateScore();
            
            currentDialog = EDialog.MATCH_END_CONFIRMATION;
            
            if (aWinType == EWinType.CHECK_MATE)
            {
                okDialog.SetText(TEXT_ID_LOSE_BY_CHECKMATE);
            }
            else if (aWinType == EWinType.GAVE_UP)
            {
                okDialog.SetText(TEXT_ID_LOSE_YOU_GAVE_UP);    
            }
            
            okDialog.Show();
        }
        
        public override void OnPieceWon(Piece aPiece)
        {
        }
        
        public override void OnPieceLost(Piece aPiece)
        {
        }
        
        private int CalculateScore()
        {
            // True only when the board's recorded result is a win for this colour.
            // boardLogic.resultData must therefore be filled before the match-end callbacks run.
            bool isOpponentCaptured = (boardLogic.resultData.result == EMatchResult.WIN &&
                                       boardLogic.resultData.winnerColor == color);
            int score = 0;
            
            // Adds the value of every enemy piece this player has captured.
            for (int i = player.CapturedEnemyPieces.Count - 1; i >= 0; i--)
            {
                Piece piece = player.CapturedEnemyPieces.Item(i);
                score += GetChessPieceScore(piece);
            }
            
            // in case of a win, opponent's remaining pieces are added to the score
            if (isOpponentCaptured)
            {
                // Worked example: capturing two pawns and a rook gives 2+2+10 = 14. On a win where
                // the opponent still holds its king and one pawn, 40+2 is added, for 56.
                for (int i = player.OpposingPlayer.Pieces.Count - 1; i >= 0; i--)
                {
                    Piece piece = player.OpposingPlayer.Pieces.Item(i);
                    score += GetChessPieceScore(piece);
                }
            }
            
            return score;
        }
        
        /// <summary>
        /// Fixed value per piece type; a name outside the listed cases scores 0.
        /// </summary>
        private int GetChessPieceScore(Piece aPiece)
        {
            int score = 0;
            switch (aPiece.Name)
            {
                case Piece.PieceNames.Pawn:
                    score = 2;
                    break;
                case Piece.PieceNames.Bishop:
                    score = 6;
                    break;                    
                case Piece.PieceNames.Knight:
                    score = 6;
                    break;               
                case Piece.PieceNames.Rook:
                    score = 10;
                    break;                    
                case Piece.PieceNames.Queen:
                    score = 18;
                    break;                    
                case Piece.PieceNames.King:
                    score = 40;
                    break;                    
            }
            return score;
        }
    }
}
