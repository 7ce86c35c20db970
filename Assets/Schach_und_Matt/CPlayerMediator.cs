/*
 * Links the two player controllers with each other and with the board logic. Player events such as
 * draw requests, accepts, declines, give-ups and restarts become calls on the opponent or on the
 * board. Board events about played moves and match end are passed on to both controllers. Init
 * must run after boardLogic and both players are set. The match end is reported to this mediator's
 * own listeners only after two confirmations, and Reset clears that count.
 */
using SharpChess.Model;
namespace Schach_und_Matt
{
    class CPlayerMediator : CDralaviaEventDispatcher,
                            IDralaviaEventListener
    {
        /// <summary>
        /// Event ids raised to this mediator's own listeners.
        /// </summary>
        public const int EVENT_PLAYERS_CONFIRMED_MATCH_END = 0;
        public const int EVENT_PLAYERS_REQUESTED_RESTART = 1;
        
        private CPlayerController m_whitePlayer;
        private CPlayerController m_blackPlayer;
        private CBoardLogic m_boardLogic;
        
        /// <summary>
        /// When false, EVENT_MATCH_FINISHED is not acted on, and the caller has to call
        /// ProcessMatchResult itself.
        /// </summary>
        private bool m_autoProcessMatchResult;
        public bool autoProcessMatchResult { get { return m_autoProcessMatchResult; } set { m_autoProcessMatchResult = value; } }
        
        /// <summary>
        /// Counts EVENT_PLAYER_CONFIRMED_MATCH_END from either player; only Reset sets it back to
        /// 0.
        /// </summary>
        private int m_numPlayersConfirmedMatchEnd = 0;
        
        public CPlayerMediator()
        {
            autoProcessMatchResult = true;
        }

        public CBoardLogic boardLogic { get { return m_boardLogic; } set { m_boardLogic = value; } }
        
        public CPlayerController whitePlayer
        {
            get
            {
                return m_whitePlayer;
            }
            set
            {
                m_whitePlayer = value;
                // Assigning a controller also binds it to the game's white player; the value is
                // dereferenced here, so it must not be null.
                m_whitePlayer.player = Game.PlayerWhite;
            }
        }
        
        public CPlayerController blackPlayer
        {
            get
            {
                return m_blackPlayer;
            }
            set
            {
                m_blackPlayer = value;
                m_blackPlayer.player = Game.PlayerBlack;
            }
        }
        
        public void Init()
        {
            CDralaviaDebug.Assert(boardLogic != null);
            CDralaviaDebug.Assert(whitePlayer != null);
            CDralaviaDebug.Assert(blackPlayer != null);
            
            boardLogic.AddDralaviaEventListener(this);
            
            // Rebinds both sides to the game's players, links them as each other's opponent and
            // hands them the board before their own Init calls.
            whitePlayer.player = Game.PlayerWhite;
            blackPlayer.player = Game.PlayerBlack;
            whitePlayer.opponent = blackPlayer;
            blackPlayer.opponent = whitePlayer;
            
            whitePlayer.boardLogic = boardLogic;
            blackPlayer.boardLogic = boardLogic;
            
            // The mediator subscribes to both players before their Init calls.
            whitePlayer.AddDralaviaEventListener(this);
            blackPlayer.AddDralaviaEventListener(this);
            
            whitePlayer.Init();
            blackPlayer.Init();
        }

        public void DeInit()
        {
            // Unsubscribes from both players before de-initializing them.
            whitePlayer.RemoveDralaviaEventListener(this);
            blackPlayer.RemoveDralaviaEventListener(this);

            whitePlayer.DeInit();
            blackPlayer.DeInit();
        }

        public void Reset()
        {
            // Must be called between matches; otherwise earlier confirmations carry over and a
            // single new confirmation reaches the threshold.
            m_numPlayersConfirmedMatchEnd = 0;
        }
        
        public void OnDralaviaEvent(object aSource,
                               int aEventId, 
                               object aEventData)
        {
            if (aSource == whitePlayer || aSource == blackPlayer)
            {
                HandlePlayerEvent(aSource, aEventId, aEventData);
            }
            else if (aSource == boardLogic)
            {
                HandleBoardLogicEvent(aEventId, aEventData);
            }
        }
        
        private void HandlePlayerEvent(object aSource,
                                       int aEventId,
                                       object aEventData)
        {
            // The sender is one of the two controllers, so opponent points to the other side.
            CPlayerController player = aSource as CPlayerController;
            
            if (aEventId == CPlayerController.EVENT_PLAYER_REQUEST_DRAW)
            {
                // A draw request goes straight to the opponent, who answers with its own accept or
                // decline event.
                player.opponent.OnDrawRequestReceived();
            }
            else if (aEventId == CPlayerController.EVENT_PLAYER_ACCEPT_DRAW)
            {
                boardLogic.FinishMatchDraw(EDrawType.BOTH_AGREED);
            }
            else if (aEventId == CPlayerController.EVENT_PLAYER_DECLINE_DRAW)
            {
                player.opponent.OnDrawRequestDeclined();
            }
            else if (aEventId == CPlayerController.EVENT_PLAYER_GAVEUP)
            {
                // When a player gives up, the opponent's game player becomes the winner with
                // GAVE_UP.
                boardLogic.FinishMatchWin(player.opponent.player, EWinType.GAVE_UP);
            }
            else if (aEventId == CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END)
            {
                m_numPlayersConfirmedMatchEnd++;
                
                // The threshold is 2 because there are two players. The training controller
                // confirms by itself in its end callbacks, so against it only the human's OK is
                // still needed.
                if (m_numPlayersConfirmedMatchEnd >= 2)
                {
                    DispatchDralaviaEvent(CPlayerMediator.EVENT_PLAYERS_CONFIRMED_MATCH_END);
                }
            }
            else if (aEventId == CPlayerController.EVENT_PLAYER_RESTART_REQUEST)
            {
                DispatchDralaviaEvent(CPlayerMediator.EVENT_PLAYERS_REQUESTED_RESTART);
            }
        }
        
        public void ProcessMatchResult(CMatchResultData aMatchResultData)
        {
            CDralaviaDebug.Log("CPlayerMediator: ProcessMatchResult(): " + aMatchResultData.ToString());
            
            // Results other than WIN and DRAW leave both players uncalled.
            switch (aMatchResultData.result)
            {
                case EMatchResult.WIN:
                    // Any winner colour other than White is handled as a Black win.
                    if (aMatchResultData.winnerColor == Player.PlayerColourNames.White)
                    {
                        whitePlayer.OnWin(aMatchResultData.winType);
                        blackPlayer.OnDefeat(aMatchResultData.winType);
                    }
                    else
                    {
                        blackPlayer.OnWin(aMatchResultData.winType);
                        whitePlayer.OnDefeat(aMatchResultData.winType);
                    }
                break;
                
                case EMatchResult.DRAW:
                    // Both sides get the same draw type, and each controller decides from its own
                    // colour whether a stalemate counts against it.
                    blackPlayer.OnDraw(aMatchResultData.drawType);
                    whitePlayer.OnDraw(aMatchResultData.drawType);
                    break;
            }
        }
        
        private void HandleBoardLogicEvent(int aEventId,
                                           object aEventData)
        {
            if (aEventId == CBoardLogic.EVENT_MATCH_FINISHED)
            {
                if (autoProcessMatchResult)
                {
                    CMatchResultData matchResult = aEventData as CMatchResultData;
                    ProcessMatchResult(matchResult);
                }
            }
            else if (aEventId == CBoardLogic.EVENT_MOVE_PLAYED)
            {
                CMoveEventData moveEventData = aEventData as CMoveEventData;
                
                // The side is taken from the moved piece's colour. The mover gets OnPlayedMove and
                // the other side OnOpponentPlayedMove. On a capture, the captured piece's owner
                // gets OnPieceLost and the mover OnPieceWon.
                if (moveEventData.piece.Player.Colour == Player.PlayerColourNames.White)
                {
                    whitePlayer.OnPlayedMove(moveEventData);
                    blackPlayer.OnOpponentPlayedMove(moveEventData);
                    if (moveEventData.pieceCaptured != null)
                    {
                        blackPlayer.OnPieceLost(moveEventData.pieceCaptured);
                        whitePlayer.OnPieceWon(moveEventData.pieceCaptured);
                    }
                }
                else
                {
                    blackPlayer.OnPlayedMove(moveEventData);
                    whitePlayer.OnOpponentPlayedMove(moveEventData);
                    if (moveEventData.pieceCaptured != null)
                    {
                        whitePlayer.OnPieceLost(moveEventData.pieceCaptured);
                        blackPlayer.OnPieceWon(moveEventData.pieceCaptured);
                    }
                }
                
                // After every move and its capture callbacks, the check status of both game
                // players is read, so either side can get the check callbacks.
                if (whitePlayer.player.Status == Player.PlayerStatusNames.InCheck)
                {
                    whitePlayer.OnInCheck();
                    blackPlayer.OnOpponentInCheck();
                }
                
                if (blackPlayer.player.Status == Player.PlayerStatusNames.InCheck)
                {
                    blackPlayer.OnInCheck();
                    whitePlayer.OnOpponentInCheck();
                }
            }
        }
    }
}
