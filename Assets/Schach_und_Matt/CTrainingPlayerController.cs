/*
 * CPU opponent for training that reacts to game events with speeches played through tutorialLogic,
 * most of them picked at random from a small set of text ids. It declines draw requests and
 * confirms the match end by itself in each end callback, so the mediator waits only on the other
 * side. The first defeat of this controller unlocks the captain in the save data. tutorialLogic
 * must be assigned before OnInit, which subscribes to it.
 */
using SharpChess.Model;
namespace Schach_und_Matt
{
    class CTrainingPlayerController : CCPUPlayerController,
                                      IDralaviaEventListener
    {
        /// <summary>
        /// Speech text ids handed to tutorialLogic.PlaySpeech.
        /// </summary>
        private const int TEXT_ID_UNLOCK_CAPTAIN = 7170;
        private const int TEXT_ID_LOSE1 = 7174;
        private const int TEXT_ID_LOSE2 = 7175;
        private const int TEXT_ID_WIN1 = 7176;
        private const int TEXT_ID_WIN2 = 7177;
        private const int TEXT_ID_LOSE5 = 7178;
        private const int TEXT_ID_LOSE6 = 7179;
        private const int TEXT_ID_SAD1 = 7180;
        private const int TEXT_ID_SAD2 = 7181;
        private const int TEXT_ID_SAD3 = 7182;
        private const int TEXT_ID_SAD4 = 7183;
        private const int TEXT_ID_LOSE3 = 7184;
        private const int TEXT_ID_LOSE4 = 7185;
        private const int TEXT_ID_LOSE7 = 7186;
        private const int TEXT_ID_LOSE8 = 7187;
        private const int TEXT_ID_LOSE9 = 7188;
        private const int TEXT_ID_STEALS3 = 7256;
        private const int TEXT_ID_STEALS4 = 7257;
        private const int TEXT_ID_STEALS5 = 7258;
        private const int TEXT_ID_STRIKE_TEASER1 = 7259;
        private const int TEXT_ID_STRIKE_TEASER2 = 7260;
        private const int TEXT_ID_ALL_OVER_THE_BOARD = 7273;
        private const int TEXT_ID_DEL_EIN_TOR = 7274;
        private const int TEXT_ID_CHECKEDPLAYER2 = 7333;
        private const int TEXT_ID_CHECKEDPLAYER3 = 7334;
        private const int TEXT_ID_CHECKED2 = 7335;
        private const int TEXT_ID_CHECKED3 = 7336;
        
        private CTutorialLogic m_tutorialLogic;
        public CTutorialLogic tutorialLogic { get { return m_tutorialLogic; } set { m_tutorialLogic = value; } }
        
        public override void OnInit()
        {
            // Base initialization runs before the tutorial logic is asserted and subscribed.
            base.OnInit();
            
            CDralaviaDebug.Assert(tutorialLogic != null);
            tutorialLogic.AddDralaviaEventListener(this);
        }
        
        public override void OnDeInit()
        {
            // This is null-checked, unlike the speech calls, so de-initializing works even when no
            // tutorial logic was set.
            if (tutorialLogic != null)
            {
                tutorialLogic.RemoveDralaviaEventListener(this);
            }
        }
        
        
        public override void OnDrawRequestReceived()
        {
            bool playerAccepts = false;
            
            int speechId = -1;
            if (playerAccepts)
            {
                int[] ids = { TEXT_ID_SAD1, TEXT_ID_SAD2 };
                speechId = ids[CRandom.instance.Next(ids.Length)];
            }
            else
            {
                int[] ids = { TEXT_ID_SAD3, TEXT_ID_SAD4 };
                speechId = ids[CRandom.instance.Next(ids.Length)];
            }
            // The speech plays before the answer is dispatched to the mediator.
            tutorialLogic.PlaySpeech(null, speechId, false);
         
            if (playerAccepts)
            {
                DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_ACCEPT_DRAW);
            }
            else
            {
                DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_DECLINE_DRAW);
            }
        }

        public override void OnDrawRequestDeclined()
        {
        }
        
        public override void OnWin(EWinType aWinType)
        {
            int speechId = -1;
            
            // This controller won: a checkmate picks from LOSE1 and LOSE2, and any other win type
            // from LOSE5 and LOSE6.
            if (aWinType == EWinType.CHECK_MATE)
            {
                int[] ids = { TEXT_ID_LOSE1, TEXT_ID_LOSE2 };
                speechId = ids[CRandom.instance.Next(ids.Length)];
            }
            else
            {
                int[] ids = { TEXT_ID_LOSE5, TEXT_ID_LOSE6 };
                speechId = ids[CRandom.instance.Next(ids.Length)];
            }
            tutorialLogic.PlaySpeech(null, speechId, false);
            
            // Confirms the match end itself, which counts as one of the two confirmations the
            // mediator waits for.
            DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
        }
        
        public override void OnDefeat(EWinType aWinType)
        {   
            int speechId = -1;
            
            if (aWinType == EWinType.CHECK_MATE)
            {
                // The flag is read before the unlock below, so the unlock speech plays only on the
                // defeat that first unlocks the captain. A defeat by giving up picks no speech.
                if (!CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainUnlocked)
                {
                    speechId = TEXT_ID_UNLOCK_CAPTAIN;
                }
                else
                {
                    int[] ids = { TEXT_ID_WIN1, TEXT_ID_WIN2 };
                    speechId = ids[CRandom.instance.Next(ids.Length)];
                }
            }

            if (speechId != -1)
            {
                tutorialLogic.PlaySpeech(null, speechId, false);
            }
            
            // unlock captain if needed
            CPersistenceManager persistenceManager = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
            // This runs for any defeat type. The first defeat sets the flag, resets both lastSeen
            // levels to -1 and saves at once.
            if (!persistenceManager.saveGameData.captainUnlocked)
            {
                CDralaviaDebug.Log("Ghost defeated. Captain Unlocked!");
                persistenceManager.saveGameData.captainUnlocked = true;
                persistenceManager.saveGameData.lastSeenCaptainLevelGhost = -1;
                persistenceManager.saveGameData.lastSeenCaptainLevelDrago = -1;
                persistenceManager.SaveGame();
            }
            
            DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
        }
        
        public override void OnDraw(EDrawType aDrawType)
        {
            int speechId = -1;
            
            switch (aDrawType)
            {
                case EDrawType.WHITE_STALE_MATE:
                case EDrawType.BLACK_STALE_MATE:
                    // The text depends on whether this controller's colour is the stalemated one.
                    // For example, WHITE_STALE_MATE picks LOSE4 while playing White and LOSE3
                    // while playing Black.
                    if ((aDrawType == EDrawType.WHITE_STALE_MATE && color == Player.PlayerColourNames.White) ||
                        (aDrawType == EDrawType.BLACK_STALE_MATE && color == Player.PlayerColourNames.Black))
                    {
                        speechId = TEXT_ID_LOSE4;
                    }
                    else
                    {
                        speechId = TEXT_ID_LOSE3;
                    }
                    break;
                
                case EDrawType.THREE_MOVE_REPETITION:
                    speechId = TEXT_ID_LOSE7;
                    break;
                    
                case EDrawType.FIFTY_MOVE:
                    speechId = TEXT_ID_LOSE9;
                    break;
                    
                case EDrawType.INSUFFICIENT_MATERIAL:
                    speechId = TEXT_ID_LOSE8;
                    break;
            }
            
            // Draw types without a case, such as BOTH_AGREED, keep -1 and play no speech, but the
            // end is still confirmed.
            if (speechId != -1)
            {
                tutorialLogic.PlaySpeech(null, speechId, false);
            }
            
            DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
        }
        
        public override void OnInCheck()
        {
            // The mediator calls this after each move that leaves this side in check; one of two
            // ids is picked through CRandom.
            int[] ids = { TEXT_ID_CHECKED2, TEXT_ID_CHECKED3 };
            int speechId = ids[CRandom.instance.Next(ids.Length)];
            tutorialLogic.PlaySpeech(null, speechId, false);
        }
        
        public override void OnOpponentInCheck()
        {
            // Called when the other side is in check after a move.
            int[] ids = { TEXT_ID_CHECKEDPLAYER2, TEXT_ID_CHECKEDPLAYER3 };
            int speechId = ids[CRandom.instance.Next(ids.Length)];
            tutorialLogic.PlaySpeech(null, speechId, false);
        }

        public override void OnPieceLost(Piece aPiece)
        {
            // This side lost a piece, and one of four ids is picked.
            int[] ids = { TEXT_ID_STEALS3, TEXT_ID_STEALS4, TEXT_ID_ALL_OVER_THE_BOARD, TEXT_ID_STEALS5 };
            int speechId = ids[CRandom.instance.Next(ids.Length)];
            tutorialLogic.PlaySpeech(null, speechId, false);
        }

        public override void OnPieceWon(Piece aPiece)
        {
            // This side captured a piece, and one of three ids is picked.
            int[] ids = { TEXT_ID_STRIKE_TEASER1, TEXT_ID_STRIKE_TEASER2, TEXT_ID_DEL_EIN_TOR };
            int speechId = ids[CRandom.instance.Next(ids.Length)];
            tutorialLogic.PlaySpeech(null, speechId, false);
        }

        /// <summary>
        /// Move callbacks from the mediator get no reaction here.
        /// </summary>
        public override void OnPlayedMove(CMoveEventData aMoveEventData)
        {
        }

        public override void OnOpponentPlayedMove(CMoveEventData aMoveEventData)
        {
        }
                
        public void OnDralaviaEvent(object aSource,
                               int aEventId, 
                               object aEventData)
        {
            if (aSource == tutorialLogic)
            {
            }
        }
        
    }
}
