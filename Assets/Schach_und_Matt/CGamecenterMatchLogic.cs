/*
 * Runs one turn-based online chess match screen. It loads the shared match data from the
 * turn-based multiplayer manager, rebuilds the board from the data's FEN, and lets the local
 * player move or answer draw messages. Each such action is sent back as a new match data message.
 * A private state (m_state) gates the manager's asynchronous callbacks, so a load or submit result
 * is only acted on in the state that started it. Events from the mediator, the local player, the
 * OK dialog, the sidebar, the board and the manager all enter through one dispatcher. When the
 * match ends, the Elo result is computed, saved and shown before the screen returns to the castle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SharpChess.Model;
using Schach_und_Matt.Utils;
using Schach_und_Matt.Multiplayer;

namespace Schach_und_Matt
{
	/// <summary>
	/// Owns the board logic and online-match GUI that it adds in OnLoad. It wires them in OnStart
	/// to a local human controller and an asynchronous remote controller through a player mediator.
	/// </summary>
	public class CGamecenterMatchLogic : CLogic, IDralaviaEventListener
	{
		// Enums
		private enum EState
		{
			/// <summary>
			/// LOADING_MATCH_DATA and SUBMITTING_MATCH_DATA wait on the manager. WAITING_FOR_TURN
			/// allows local moves, and POST_TURN waits for the opponent's next turn. ERROR and
			/// MATCH_ENDED block the board; INIT is only the starting value.
			/// </summary>
			INIT,
			LOADING_MATCH_DATA,
			WAITING_FOR_TURN,
			SUBMITTING_MATCH_DATA,
			POST_TURN,
			ERROR,
			MATCH_ENDED
		}
		
		private enum ERewardSequenceState
		{
			/// <summary>
			/// StartRewardSequence only queues SHOW_ELO; NONE marks that no reward step is on
			/// screen.
			/// </summary>
			NONE,
			SHOW_SCORE,
			SHOW_ELO
		}

		// Members
		private CGamecenterMatchLogicParams m_params;
		/// <summary>
		/// Each asynchronous callback checks this value, so a late or repeated manager event is
		/// logged and ignored rather than acted on.
		/// </summary>
		private EState m_state = EState.INIT;

		private CGuiOnlineMatch m_guiMatch;
		private CBoardLogic m_boardLogic;
		private CPlayerMediator m_playerMediator;
		private CHumanPlayerController m_localPlayer;
		private CAsyncRemotePlayerController m_remotePlayer;
		/// <summary>
		/// The last valid match data loaded. Every outgoing message is a Clone of it, so fields
		/// this class does not overwrite pass through unchanged.
		/// </summary>
		private MatchData m_matchDataReceived;
		/// <summary>
		/// The message most recently handed to SubmitTurn. OnSubmittingTurnFinished reads its
		/// result to decide whether the mediator must process a match result.
		/// </summary>
		private MatchData m_matchDataSent;

		private ERewardSequenceState m_curRewardSequenceStep = ERewardSequenceState.NONE;
		/// <summary>
		/// Rebuilt by each StartRewardSequence call and drained one step per OK press.
		/// </summary>
		private Queue<ERewardSequenceState> m_rewardSequenceStepQueue;
		
        /// <summary>
        /// Computed once when the mediator confirms the match end; read later by ShowEloDialog.
        /// </summary>
        private EloRating m_eloRating;
		
		// Methods
		public CGamecenterMatchLogic() {}
		
		public override void OnParams(CLogicParams _Params)
		{
			base.OnParams(_Params);
			
			if (_Params != null)
			{
				// The as cast yields null for a params object of another type, so only a null
				// argument throws here.
				m_params = _Params as CGamecenterMatchLogicParams;
			}
			else
			{
				throw new Exception("Cannot start " + GetType() + " without Params!");
			}
		}
		
		public override void OnLoad()
		{
			base.OnLoad();
			
			CDralaviaDebug.Log(GetType() + "::OnLoad()");

			m_state = EState.INIT;
			// Both colours are set to Human. The opponent's moves arrive as a FEN in the received
			// match data, not as moves played on this board.
			CBoardLogicParams boardParams = new CBoardLogicParams();
			boardParams.intellegenceWhite = Player.PlayerIntellegenceNames.Human;
			boardParams.intellegenceBlack = Player.PlayerIntellegenceNames.Human;
			m_boardLogic = CLogicManager.Instance.AddLogic<CBoardLogic>(boardParams);
			m_guiMatch = CLogicManager.Instance.AddLogic<CGuiOnlineMatch>();
		}
		
		public override void OnStart() 
		{
			base.OnStart();
			
			CDralaviaDebug.Log(GetType() + "::OnStart()");
			
			CTrackingManager.Instance.OnOnlineMatchScreenStarted();
			
			// The sidebar starts with no active-player marker and no give-up button; SetState
			// shows the give-up button only when it is the local player's turn.
			m_guiMatch.gameSidebar.SetTrainingModeEnabled(false);
			m_guiMatch.gameSidebar.HideActivePlayerMarker();
			m_guiMatch.gameSidebar.HideGiveUpButton();
			m_guiMatch.gameSidebar.AddDralaviaEventListener(this);
			
			m_boardLogic.boardGui = m_guiMatch.boardGui;
			m_boardLogic.boardGui.HighlightLegalMovesOnDrag = false;
			// Registering on the board lets HandleBoardLogicEvent turn each local move into a
			// submitted message.
			m_boardLogic.AddDralaviaEventListener(this);
			
			m_localPlayer = new CHumanPlayerController();
			m_localPlayer.giveUpDialog = m_guiMatch.giveUpDialog;
			m_localPlayer.okDialog = m_guiMatch.okDialog;
			// The controller's OK dialog is the same object as m_guiMatch.okDialog, so every OK
			// answer, including the Elo and error dialogs, reaches
			// HandleLocalPlayerControllerOkDialogEvent.
			m_localPlayer.okDialog.AddDralaviaEventListener(this);
			m_localPlayer.yesNoDialog = m_guiMatch.yesNoDialog;
			m_localPlayer.gameSidebar = m_guiMatch.gameSidebar;
			m_localPlayer.promotionDialog = m_guiMatch.promotionDialog;
			m_localPlayer.AddDralaviaEventListener(this);
			
			m_remotePlayer = new CAsyncRemotePlayerController();
			
			m_playerMediator = new CPlayerMediator();
			m_playerMediator.AddDralaviaEventListener(this);
			// With automatic processing off, this class calls ProcessMatchResult itself once a
			// submit for an ended match succeeds.
			m_playerMediator.autoProcessMatchResult = false;
			int localPlayerIndex = CTurnBasedMultiplayerManager.Instance.GetLocalPlayerIndex();
			// Player index 0 plays white. Example: an index of 1 makes the remote controller white
			// and the local controller black.
			if (localPlayerIndex == 0)
			{
				m_playerMediator.whitePlayer = m_localPlayer;
				m_playerMediator.blackPlayer = m_remotePlayer;
			}
			else
			{
				m_playerMediator.whitePlayer = m_remotePlayer;
				m_playerMediator.blackPlayer = m_localPlayer;
			}
			m_playerMediator.boardLogic = m_boardLogic;
			m_playerMediator.Init();
			
			m_guiMatch.loadingDialog.SetText (7290);
			m_guiMatch.loadingDialog.Show();
			
			// The manager listener and the mediator are set up before the LoadMatchData call at
			// the end of this method, so the load-finished event has a receiver.
			CTurnBasedMultiplayerManager.Instance.AddDralaviaEventListener(this);
			
			// One achievement step is counted per match screen started, either for an expert match
			// or for a random match.
			if (m_params.IsExpertMatch)
			{
				CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_EXPERT_GAME, 1);
			}
			else
			{
				CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_RANDOM_GAME, 1);
			}
			DisplayPlayerNames();
			LoadMatchData();
        }

        public override void OnEnd()
        {
            base.OnEnd();
			
			// The manager is a shared Instance, so the listener is removed here to stop callbacks
			// reaching this logic after it ends.
			CTurnBasedMultiplayerManager.Instance.RemoveDralaviaEventListener(this);
			m_playerMediator.DeInit();
		}
		
		/// <summary>
		/// Despite the variable names, the first name/rating pair is the white player's and the
		/// second is black's; when the local player is black, the local and remote sources are
		/// swapped. A rating of -1 or an empty name leaves the name without a rating suffix.
		/// Example: white with rating 1500 gets the localized text built from 1500 appended in
		/// parentheses.
		/// </summary>
		private void DisplayPlayerNames()
		{
			string localName = "";
			string remoteName = "";
			
			int localRating = -1;
			int remoteRating = -1;
			
			if (m_localPlayer.color == Player.PlayerColourNames.White)
			{
				localName = CTurnBasedMultiplayerManager.Instance.GetLocalPlayerName();
				localRating = m_localPlayer.GetEloRating();
				remoteName = CTurnBasedMultiplayerManager.Instance.GetRemotePlayerName();
				remoteRating = m_remotePlayer.GetEloRating();
			}
			else
			{
				remoteName = CTurnBasedMultiplayerManager.Instance.GetLocalPlayerName();
				remoteRating = m_localPlayer.GetEloRating();
				localName = CTurnBasedMultiplayerManager.Instance.GetRemotePlayerName();
				localRating = m_remotePlayer.GetEloRating();
			}
			
			
			if (localName != "" && localRating != -1)
			{
				localName += " (" + CSingleton<CDralaviaLocaManager>.GetInstance().Get(7302, localRating) + ")";
			}
			if (remoteName != "" && remoteRating != -1)
			{
				remoteName += " (" + CSingleton<CDralaviaLocaManager>.GetInstance().Get(7302, remoteRating) + ")";
			}
			
			m_guiMatch.SetWhitePlayerName(localName);
			m_guiMatch.SetBlackPlayerName(remoteName);
		}
		
		/// <summary>
		/// The state is set before the request, so a load-finished event raised during the call
		/// itself is still accepted.
		/// </summary>
		private void LoadMatchData()
		{
			SetState (EState.LOADING_MATCH_DATA);
			CTurnBasedMultiplayerManager.Instance.LoadMatchData();
		}
		
		
		/// <summary>
		/// Applies each state's board and GUI side effects first and then stores the state. INIT
		/// and ERROR only store the value.
		/// </summary>
		private void SetState(EState aState)
		{
			switch (aState)
			{
			case EState.LOADING_MATCH_DATA:
				m_matchDataReceived = null;
				m_matchDataSent = null;
				m_guiMatch.gameSidebar.HideGiveUpButton();
				m_boardLogic.boardGui.AllowBlackToMove = false;
				m_boardLogic.boardGui.AllowWhiteToMove = false;
				break;
			case EState.WAITING_FOR_TURN:
				// Only the colour to play is enabled, and only on the local player's turn.
				// Example: local black, black to play and local's turn gives AllowBlackToMove true
				// and AllowWhiteToMove false.
				bool showInteractiveBoardSide = CTurnBasedMultiplayerManager.Instance.IsLocalPlayersTurn();
				m_boardLogic.boardGui.AllowBlackToMove = showInteractiveBoardSide && Game.PlayerToPlay.Colour == Player.PlayerColourNames.Black;
				m_boardLogic.boardGui.AllowWhiteToMove = showInteractiveBoardSide && Game.PlayerToPlay.Colour == Player.PlayerColourNames.White;
				m_guiMatch.ShowActivePlayer(Game.PlayerToPlay.Colour);
				if (CTurnBasedMultiplayerManager.Instance.HasRemotePlayer())
				{
					m_guiMatch.gameSidebar.ShowGiveUpButton();
				}
				m_boardLogic.StartMatch();
				break;
			case EState.SUBMITTING_MATCH_DATA:
				m_guiMatch.gameSidebar.HideGiveUpButton();
				m_boardLogic.boardGui.AllowBlackToMove = false;
				m_boardLogic.boardGui.AllowWhiteToMove = false;
				// Board input stays locked until a new load or the end of the match.
				m_boardLogic.EndMatch();
				break;
			case EState.POST_TURN:
				m_guiMatch.gameSidebar.HideGiveUpButton();
				m_guiMatch.ShowActivePlayer(Game.PlayerToPlay.Colour);
				m_boardLogic.boardGui.AllowBlackToMove = false;
				m_boardLogic.boardGui.AllowWhiteToMove = false;
				break;
			case EState.MATCH_ENDED:
				m_guiMatch.gameSidebar.HideGiveUpButton();
				m_guiMatch.HideActivePlayer();
				m_boardLogic.boardGui.AllowBlackToMove = false;
				m_boardLogic.boardGui.AllowWhiteToMove = false;
				break;
			}
			m_state = aState;
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate ();
		}
			
		/// <summary>
		/// Matches the event source by reference, and the first matching branch wins. Sources that
		/// match no branch are dropped.
		/// </summary>
		public void OnDralaviaEvent(System.Object aSource, int aEventId, System.Object aEventData)
		{
			if (aSource == m_playerMediator)
			{
				HandlePlayerMediatorEvent(aEventId, aEventData);
			}
			else if (aSource == m_localPlayer)
			{
				HandleLocalPlayerControllerEvent(aEventId, aEventData);
			}
			else if (aSource == m_localPlayer.okDialog)
			{
				HandleLocalPlayerControllerOkDialogEvent(aEventId, aEventData);
			}
			else if (aSource == m_guiMatch.gameSidebar)
			{
				HandleSidebarGuiEvent(aEventId, aEventData);
			}
			else if (aSource == m_boardLogic)
			{
				HandleBoardLogicEvent(aEventId, aEventData);
			}
			else if (aSource == CTurnBasedMultiplayerManager.Instance)
			{
				HandleTurnBasedManagerEvent(aEventId, aEventData);
			}
		}
		
		private void HandleTurnBasedManagerEvent(int aEventId, System.Object aEventData)
		{
			switch (aEventId)
			{
			// Player data can arrive after OnStart, so the names and ratings are redrawn.
			case CTurnBasedMultiplayerManager.EVENT_LOAD_PLAYER_DATA_FINISHED:
				DisplayPlayerNames();
				break;
			case CTurnBasedMultiplayerManager.EVENT_LOAD_MATCH_DATA_FINISHED:
				MatchData matchData = aEventData as MatchData;
				OnMatchDataReceived(matchData);
				break;
			case CTurnBasedMultiplayerManager.EVENT_CURRENT_MATCH_NEW_TURN_AVAILABLE:
				OnCurrentMatchNewTurnAvailable();
				break;
			case CTurnBasedMultiplayerManager.EVENT_SUBMIT_TURN_FINISHED:
				OnSubmittingTurnFinished();
				break;				
			case CTurnBasedMultiplayerManager.EVENT_LOAD_MATCH_DATA_FAILED:
				// A failure only counts in the state that issued the request; otherwise it is
				// logged, so a stale failure cannot push the screen into ERROR.
				if (m_state == EState.LOADING_MATCH_DATA)
				{
					m_guiMatch.loadingDialog.Hide();
					m_guiMatch.okDialog.SetText(7291);
					m_guiMatch.okDialog.Show();
					SetState (EState.ERROR);
				}
				else
				{
					CDralaviaDebug.LogError("HandleTurnBasedManagerEvent: Ignoring EVENT_LOAD_MATCH_DATA_FAILED while not in state LOADING_MATCH_DATA.");
				}
				break;
			case CTurnBasedMultiplayerManager.EVENT_SUBMIT_TURN_FAILED:
				if (m_state == EState.SUBMITTING_MATCH_DATA)
				{
					m_guiMatch.loadingDialog.Hide();
					m_guiMatch.okDialog.SetText(7291);
					m_guiMatch.okDialog.Show();
					SetState(EState.ERROR);
				}
				else
				{
					CDralaviaDebug.LogError("HandleTurnBasedManagerEvent: Ignoring EVENT_SUBMIT_TURN_FAILED while not in state SUBMITTING_MATCH_DATA.");
				}
				break;
			default:
				CDralaviaDebug.LogWarning("HandleTurnBasedManagerEvent: Unhandled event: " + aEventId);
				break;
			}
		}
		
		/// <summary>
		/// The opponent has played, so the screen moves from the post-turn OK dialog back to a
		/// fresh load. The new data then decides the next state.
		/// </summary>
		private void OnCurrentMatchNewTurnAvailable()
		{
			if (m_state == EState.POST_TURN)
			{
				m_guiMatch.okDialog.Hide();
				m_guiMatch.loadingDialog.SetText (7290);
				m_guiMatch.loadingDialog.Show();
				LoadMatchData();
			}
			else
			{
				CDralaviaDebug.LogError("OnCurrentMatchNewTurnAvailable: Ignoring received new turn while not in state POST_TURN (If this happens during post match sequence, it should be a CONFIRM_MATCH_END-message and it is ok.).");
			}
		}
		
		private void SubmitMatchData (MatchData aMatchData)
		{
			SubmitMatchData(aMatchData, EPlayerMatchOutcome.NONE);
		}
		/// <summary>
		/// An outcome of NONE means it is derived from the message's result. A win becomes WIN or
		/// LOST depending on whether the winner colour is the local colour, DRAW stays DRAW, and
		/// ABORTED becomes QUIT. Any other result, such as an ongoing game, keeps NONE. Example: a
		/// give-up message naming the remote colour as winner is sent as LOST.
		/// </summary>
		private void SubmitMatchData (MatchData aMatchData, EPlayerMatchOutcome aLocalPlayerOutcome)
		{
			m_boardLogic.resultData = aMatchData.resultData;
			if (aLocalPlayerOutcome == EPlayerMatchOutcome.NONE)
			{	
				switch (aMatchData.resultData.result)
				{
				case EMatchResult.WIN:
					if (aMatchData.resultData.winnerColor == m_localPlayer.color)
					{
						aLocalPlayerOutcome = EPlayerMatchOutcome.WIN;
					}
					else
					{
						aLocalPlayerOutcome = EPlayerMatchOutcome.LOST;
					}
					break;
				case EMatchResult.DRAW:
					aLocalPlayerOutcome = EPlayerMatchOutcome.DRAW;
					break;
				case EMatchResult.ABORTED:
					aLocalPlayerOutcome = EPlayerMatchOutcome.QUIT;
					break;
				}
			}
			// Only the local side's Elo field is written; the opponent reads it from there in
			// ConfigureSelfFromReceivedMatchData.
			if (m_localPlayer.color == Player.PlayerColourNames.White)
			{
				aMatchData.whiteElo = m_localPlayer.GetEloRating();
			}
			else
			{
				aMatchData.blackElo = m_localPlayer.GetEloRating();
			}
			m_matchDataSent = aMatchData;
			CTurnBasedMultiplayerManager.Instance.SubmitTurn(aMatchData, aLocalPlayerOutcome);
			m_guiMatch.loadingDialog.SetText (7299);
			m_guiMatch.loadingDialog.Show();
			// The SUBMITTING_MATCH_DATA state locks the board and ends the board match until the
			// manager reports the submit result.
			SetState(EState.SUBMITTING_MATCH_DATA);
		}
		
		private void OnSubmittingTurnFinished()
		{
			if (m_state == EState.SUBMITTING_MATCH_DATA)
			{
				CDralaviaDebug.Log("Turn submitted successfully.");
				m_guiMatch.loadingDialog.Hide();
				// If the match has ended for the local player, a message with no result only shows
				// an OK dialog. One with a result is handed to the mediator, which leads to the
				// Elo and reward sequence in HandlePlayerMediatorEvent.
				if (CTurnBasedMultiplayerManager.Instance.IsMatchEndedForLocalPlayer())
				{
					SetState(EState.MATCH_ENDED);
					if (m_matchDataSent.resultData.result == EMatchResult.NONE)
					{
						m_guiMatch.okDialog.SetText(7024);
						m_guiMatch.okDialog.Show();
					}
					else
					{
						m_playerMediator.ProcessMatchResult(m_matchDataSent.resultData);
					}
				}
				else
				{
					// The match goes on and it is now the opponent's turn;
					// OnCurrentMatchNewTurnAvailable continues from POST_TURN.
					m_guiMatch.okDialog.SetText(7294);
					m_guiMatch.okDialog.Show();
					SetState(EState.POST_TURN);
				}
			}
			else
			{
				CDralaviaDebug.LogError("OnSubmittingTurnFinished: Ignoring Event while not in state SUBMITTING_MATCH_DATA.");
			}
		}
		
		/// <summary>
		/// Chooses the next state from three checks: whether the data is valid, whether the match
		/// has ended for the local player, and then, for an ongoing match, whether the remote
		/// player ended it or whose turn it is.
		/// </summary>
		private void OnMatchDataReceived (MatchData aMatchData)
		{
			if (m_state == EState.LOADING_MATCH_DATA)
			{
				CDralaviaDebug.Log("MatchData received.");
				m_guiMatch.loadingDialog.Hide();
				m_guiMatch.okDialog.Hide();
				
				// Invalid data is not stored or shown, so m_matchDataReceived stays null, as set
				// by the LOADING_MATCH_DATA state.
				if (aMatchData.isValid)
				{
					ConfigureSelfFromReceivedMatchData(aMatchData);
				}
				
				if (CTurnBasedMultiplayerManager.Instance.IsMatchEndedForLocalPlayer())
				{
					if (aMatchData.isValid)
					{
						m_guiMatch.okDialog.SetText(7295);
						m_guiMatch.okDialog.Show();
						SetState (EState.MATCH_ENDED);
					}
					else
					{
						m_guiMatch.okDialog.SetText(7292);
						m_guiMatch.okDialog.Show();
						SetState(EState.ERROR);
					}
				}
				else
				{
					if (aMatchData.isValid)
					{
						// The remote player's end has to be confirmed by a submit of the local
						// player's own outcome before the match counts as over locally.
						if (CTurnBasedMultiplayerManager.Instance.IsMatchEndedForRemotePlayer())
						{
							ProcessRemotePlayerEndedMatch();
						}
						else
						{
							if (CTurnBasedMultiplayerManager.Instance.IsLocalPlayersTurn())
							{
								ProcessLocalPlayersTurn();
							}
							else
							{
								m_guiMatch.okDialog.SetText(7294);
								m_guiMatch.okDialog.Show();
								SetState(EState.POST_TURN);
							}
						}
					}
					else
					{
						// Invalid data on a still-running match is answered by leaving it with a
						// QUIT outcome, and the screen goes to ERROR.
						CTurnBasedMultiplayerManager.Instance.SubmitTurn(aMatchData, EPlayerMatchOutcome.QUIT);
						m_guiMatch.okDialog.SetText(7292);
						m_guiMatch.okDialog.Show();
						SetState (EState.ERROR);
					}
				}
			}
			else
			{
				CDralaviaDebug.LogError("Ignoring received MatchData while not in state LOADING_MATCH_DATA: " + aMatchData);
			}
		}
		
		/// <summary>
		/// Stores the data as the template for later messages, copies the remote player's Elo from
		/// the field for its colour, and rebuilds the board from the received FEN. The board stops
		/// listening around its re-initialisation and resumes afterwards.
		/// </summary>
		private void ConfigureSelfFromReceivedMatchData(MatchData aMatchData)
		{
			m_matchDataReceived = aMatchData;
			m_boardLogic.resultData = aMatchData.resultData;
			m_guiMatch.ShowActivePlayer(Game.PlayerToPlay.Colour);
			if (m_remotePlayer.color == Player.PlayerColourNames.White)
			{
				m_remotePlayer.SetEloRating(m_matchDataReceived.whiteElo);
			}
			else
			{
				m_remotePlayer.SetEloRating(m_matchDataReceived.blackElo);
			}
			m_boardLogic.StopListening();
			m_boardLogic.boardParams.fen = m_matchDataReceived.FEN;
			m_boardLogic.Init();
			m_boardLogic.StartListening();
			DisplayLastMove(m_matchDataReceived);
			// Names are redrawn last so they show the remote rating set above.
			DisplayPlayerNames();
		}
		
		/// <summary>
		/// Clears any earlier markers and marks each present end of the last move in green; a null
		/// square is skipped.
		/// </summary>
		private void DisplayLastMove (MatchData aMatchData)
		{
			m_guiMatch.boardGui.ClearAllBoardMarkers();
			if (aMatchData.lastMoveFrom != null)
			{
				m_guiMatch.boardGui.SetBoardMarker(aMatchData.lastMoveFrom, EMarkerColor.GREEN);
			}
			if (aMatchData.lastMoveTo != null)
			{
				m_guiMatch.boardGui.SetBoardMarker(aMatchData.lastMoveTo, EMarkerColor.GREEN);
			}
		}
		
		/// <summary>
		/// The received message type decides what the local player is asked: a normal move prompt,
		/// an answer to a draw offer, or a notice that the draw offer was declined.
		/// </summary>
		private void ProcessLocalPlayersTurn()
		{
			switch (m_matchDataReceived.type)
			{
			case MatchData.EMessageType.MOVE_PLAYED:
				PromptLocalPlayerForTurn();
				break;
			case MatchData.EMessageType.DRAW_OFFERED:
				m_localPlayer.ShowDrawRequestAcceptDeclineDialog();
				break;
			case MatchData.EMessageType.DRAW_DECLINED:
				m_localPlayer.ShowOpponentDeclinedDrawRequestDialog();
				break;
			}
		}
        
		/// <summary>
		/// Shows a prompt that includes the local colour text, then enters WAITING_FOR_TURN, which
		/// unlocks the local colour and starts the board match.
		/// </summary>
		private void PromptLocalPlayerForTurn()
		{
			string localPlayerColourText = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7293) + "\n"
											+ CSingleton<CDralaviaLocaManager>.GetInstance().Get(7047)
											+ ": "
											+ ((m_localPlayer.color == Player.PlayerColourNames.White) ? CSingleton<CDralaviaLocaManager>.GetInstance().Get(7048) : CSingleton<CDralaviaLocaManager>.GetInstance().Get(7049));
			m_guiMatch.okDialog.SetTextAsString(localPlayerColourText);
			m_guiMatch.okDialog.Show();
			SetState (EState.WAITING_FOR_TURN);
		}
		
		/// <summary>
		/// The local outcome mirrors the remote one: a remote WIN is a local LOST, a remote LOST is
		/// a local WIN, and a DRAW stays a DRAW. The result is confirmed with a CONFIRM_MATCH_END
		/// message cloned from the received data.
		/// </summary>
		private void ProcessRemotePlayerEndedMatch()
		{
			CDralaviaDebug.Assert (CTurnBasedMultiplayerManager.Instance.GetOutcomeForRemotePlayer() != EPlayerMatchOutcome.NONE);
			CDralaviaDebug.Log("ProcessRemotePlayerEndedMatch()");
			
			m_matchDataSent = m_matchDataReceived.Clone();
			EPlayerMatchOutcome localPlayerMatchOutcome = EPlayerMatchOutcome.NONE;
			switch (CTurnBasedMultiplayerManager.Instance.GetOutcomeForRemotePlayer())
			{
			case EPlayerMatchOutcome.WIN:
				localPlayerMatchOutcome = EPlayerMatchOutcome.LOST;
				break;
			case EPlayerMatchOutcome.LOST:
				localPlayerMatchOutcome = EPlayerMatchOutcome.WIN;
				break;
			case EPlayerMatchOutcome.DRAW:
				localPlayerMatchOutcome = EPlayerMatchOutcome.DRAW;
				break;
			case EPlayerMatchOutcome.QUIT:
				// A quit before turn 5 stays a QUIT and keeps the received result. Example: TurnNo
				// 3 gives QUIT, while TurnNo 5 gives a local WIN by GAVE_UP.
				if (Game.TurnNo < 5)
				{
					localPlayerMatchOutcome = EPlayerMatchOutcome.QUIT;
				}
				else
				{
					localPlayerMatchOutcome = EPlayerMatchOutcome.WIN;
					m_matchDataSent.resultData = new CMatchResultData();
					m_matchDataSent.resultData.result = EMatchResult.WIN;
					m_matchDataSent.resultData.winType = EWinType.GAVE_UP;
					m_matchDataSent.resultData.winnerColor = m_localPlayer.color;
				}
				break;
			case EPlayerMatchOutcome.TIME_EXPIRED:
				localPlayerMatchOutcome = EPlayerMatchOutcome.WIN;
				m_matchDataSent.resultData = new CMatchResultData();
				m_matchDataSent.resultData.result = EMatchResult.WIN;
				m_matchDataSent.resultData.winType = EWinType.GAVE_UP;
				m_matchDataSent.resultData.winnerColor = m_localPlayer.color;
				break;
			}
			m_matchDataSent.type = MatchData.EMessageType.CONFIRM_MATCH_END;
			// The board's result must match the submitted one, because CalculateMatchEloRating
			// reads it later.
			m_boardLogic.resultData = m_matchDataSent.resultData;
			
			CTurnBasedMultiplayerManager.Instance.SubmitTurn(m_matchDataSent, localPlayerMatchOutcome);
			m_guiMatch.loadingDialog.SetText (7299);
			m_guiMatch.loadingDialog.Show();
			SetState(EState.SUBMITTING_MATCH_DATA);
		}
		
		private void HandleBoardLogicEvent(int aEventId, System.Object aEventData)
		{
			if (aEventId == CBoardLogic.EVENT_MOVE_PLAYED)
			{
				CMoveEventData data = aEventData as CMoveEventData;
				// Both colours are Human (see OnLoad), so this passes for either colour; the board
				// GUI only lets the local side move in WAITING_FOR_TURN.
				if (data.piece.Player.Intellegence == Player.PlayerIntellegenceNames.Human)
				{
					// The outgoing message takes the current position and last move from the
					// SharpChess game state. When the board has no result, the result cloned from
					// the received data is kept.
					MatchData md = m_matchDataReceived.Clone ();
					md.type = MatchData.EMessageType.MOVE_PLAYED;
					md.FEN = SharpChess.Model.Fen.GetBoardPosition();
					if (SharpChess.Model.Game.MoveHistory.Last != null)
					{
						md.lastMoveFrom = SharpChess.Model.Game.MoveHistory.Last.From;
						md.lastMoveTo = SharpChess.Model.Game.MoveHistory.Last.To;
					}
					if (m_boardLogic.resultData != null)
					{
						md.resultData = m_boardLogic.resultData.Clone();
					}
					SubmitMatchData(md);
					DisplayLastMove(md);
				}
			}
		}
		
		private void HandleSidebarGuiEvent (int aEventId, System.Object aEventData)
		{
			switch (aEventId)
			{
			// Leaving by the exit button needs no submit; it goes straight to the castle screen.
			case MelveLio.CSuMGameSidebar.EVENT_BUTTON_EXIT:
				GoBack();
				break;
			}
		}
		
		private void HandleLocalPlayerControllerOkDialogEvent(int aEventId, System.Object aEventData)
		{
			CDralaviaDebug.Log("HandleLocalPlayerControllerOkDialogEvent");
			if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
			{
				// In ERROR, every OK press leaves the screen.
				if (m_state == EState.ERROR)
				{
					GoBack();
				}
				else
				{
					switch (m_localPlayer.currentDialog)
					{
					// After the declined-draw notice, the local player still has to move, so the
					// normal move prompt follows.
					case CHumanPlayerController.EDialog.OPPONENT_DECLINED_DRAW_REQUEST:
						PromptLocalPlayerForTurn();
						break;
					case CHumanPlayerController.EDialog.NONE:
						m_guiMatch.okDialog.Hide();
						// An OK press on the Elo dialog advances the reward sequence; other OK
						// presses with no controller dialog only hide the dialog.
						if (m_curRewardSequenceStep == ERewardSequenceState.SHOW_ELO)
						{
							NextRewardSequenceStep();
						}
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Each answer is sent as a clone of the received data with its own message type. Accepting
		/// a draw sets a DRAW result, and giving up sets a WIN for the remote colour, which
		/// SubmitMatchData turns into a local LOST.
		/// </summary>
		private void HandleLocalPlayerControllerEvent(int aEventId, System.Object aEventData)
		{
			switch (aEventId)
			{
			case CPlayerController.EVENT_PLAYER_ACCEPT_DRAW:
				{
					MatchData md = m_matchDataReceived.Clone();
					md.type = MatchData.EMessageType.DRAW_ACCEPTED;
					md.resultData = new CMatchResultData();
					md.resultData.result = EMatchResult.DRAW;
					md.resultData.drawType = EDrawType.BOTH_AGREED;
					SubmitMatchData(md);
				}
				break;
			case CPlayerController.EVENT_PLAYER_DECLINE_DRAW:
				{
					MatchData md = m_matchDataReceived.Clone();
					md.type = MatchData.EMessageType.DRAW_DECLINED;
					SubmitMatchData(md);
				}
				break;
			case CPlayerController.EVENT_PLAYER_REQUEST_DRAW:
				{
					MatchData md = m_matchDataReceived.Clone();
					md.type = MatchData.EMessageType.DRAW_OFFERED;
					SubmitMatchData(md);
				}
				break;
			case CPlayerController.EVENT_PLAYER_GAVEUP:
				{
					MatchData md = m_matchDataReceived.Clone();
					md.type = MatchData.EMessageType.GAVE_UP;
					md.resultData = new CMatchResultData();
					md.resultData.result = EMatchResult.WIN;
					md.resultData.winnerColor = m_remotePlayer.color;
					md.resultData.winType = EWinType.GAVE_UP;
					SubmitMatchData(md);
				}
				break;
			}
		}
		
		private void HandlePlayerMediatorEvent (int aEventId, System.Object aEventData)
		{
			switch (aEventId)
			{
			case CPlayerMediator.EVENT_PLAYERS_CONFIRMED_MATCH_END:
                // The Elo result is computed before StartRewardSequence because ShowEloDialog
                // reads it. FinalResult1 is cut to an int and saved as the player's stored rating.
                m_eloRating = CalculateMatchEloRating();
                CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.eloRating = (int)m_eloRating.FinalResult1;
                CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SavePlayerScoreData();
                StartRewardSequence();
				// Achievements
				CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_20_ONLINE_GAMES, 1);
				CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_50_ONLINE_GAMES, 1);
				// The win achievements count only when the board result is a WIN for the local
				// colour.
				if (m_boardLogic.resultData != null
					&& m_boardLogic.resultData.result == EMatchResult.WIN
					&& m_boardLogic.resultData.winnerColor == m_localPlayer.color)
				{
					CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_ONLINE_GAME_WON, 1);
					CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_20_ONLINE_GAMES_WON, 1);
				}
				break;
			}
		}

        /// <summary>
        /// Locks the board and queues the single SHOW_ELO step. Its OK press empties the queue, so
        /// the next step finishes the sequence.
        /// </summary>
        private void StartRewardSequence()
        {
            SetState(EState.MATCH_ENDED);
            m_rewardSequenceStepQueue = new Queue<ERewardSequenceState>();
            m_rewardSequenceStepQueue.Enqueue(ERewardSequenceState.SHOW_ELO);

            NextRewardSequenceStep();
        }

        /// <summary>
        /// An empty queue sets NONE before finishing, so a further OK press does not advance the
        /// sequence again.
        /// </summary>
        private void NextRewardSequenceStep()
        {
            if (m_rewardSequenceStepQueue.Count > 0)
            {
                SetRewardSequenceState(m_rewardSequenceStepQueue.Dequeue());
            }
            else
            {
                SetRewardSequenceState(ERewardSequenceState.NONE);
                HandleRewardSequenceFinished();
            }
        }

        private void SetRewardSequenceState(ERewardSequenceState aState)
        {
            m_curRewardSequenceStep = aState;
            switch (aState)
            {
                case ERewardSequenceState.SHOW_ELO:
                    ShowEloDialog();
                    break;
            }
        }

        /// <summary>
        /// Formats the dialog text from Point1 and FinalResult1, each cut to an int.
        /// </summary>
        private void ShowEloDialog()
        {
            string local = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7289,
                                                                               (int)m_eloRating.Point1, 
                                                                               (int)m_eloRating.FinalResult1);
            m_guiMatch.okDialog.SetTextAsString(local);
            m_guiMatch.okDialog.Show();
        }

        private void HandleRewardSequenceFinished()
        {
            GoBack();
        }

        /// <summary>
        /// Scores are 1 and 0 for a win, from the winner colour, and 0.5 each for a draw; any other
        /// result leaves both at 0. The local rating and score are passed first, and those are the
        /// ones read back as Point1 and FinalResult1. Example: a local win gives local 1 and remote
        /// 0.
        /// </summary>
        private EloRating CalculateMatchEloRating()
        {
            double localPlayerResult = 0;
            double remotePlayerResult = 0;
            switch (m_boardLogic.resultData.result)
            {
                case EMatchResult.DRAW:
                    {
                        localPlayerResult = 0.5;
                        remotePlayerResult = 0.5;
                        break;
                    }
                case EMatchResult.WIN:
                    {
                        localPlayerResult = m_boardLogic.resultData.winnerColor == m_localPlayer.color ? 1 : 0;
                        remotePlayerResult = m_boardLogic.resultData.winnerColor == m_localPlayer.color ? 0 : 1;
                        break;
                    }
            }
            return new EloRating(m_localPlayer.GetEloRating(),
                                 m_remotePlayer.GetEloRating(), 
                                 localPlayerResult, 
                                 remotePlayerResult);
        }
		
		/// <summary>
		/// Used by the exit button, the OK press in ERROR, and the end of the reward sequence; it
		/// always opens the castle in the online tournament room.
		/// </summary>
		private void GoBack()
		{
			CCastleLogicParams castleParams = new CCastleLogicParams();
			castleParams.startingRoom = ERoom.TOURNAMENTONLINE;
			CGameManager.Instance.SwitchGameState(EGameState.CASTLE, castleParams);
		}
	}
}
