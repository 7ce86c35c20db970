/*
 * Runs one chess match between the human and a computer captain. OnLoad creates the board, GUI and
 * tutorial logics from the saved position and the params. OnStart then wires every listener,
 * builds both player controllers, assigns them to colours through the mediator and starts the
 * match. Events from the mediator, sidebar, dialogs and board all arrive through OnDralaviaEvent
 * and are routed by their source. When the players confirm the end of a match that has moves, the
 * Elo rating and accumulated score are saved. A queue of reward dialogs is then shown one at a
 * time, and each advances only when its own dialog is confirmed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharpChess.Model;

using Schach_und_Matt.Utils;

namespace Schach_und_Matt
{
	public class CCaptainMatchLogic : CLogic, IDralaviaEventListener, ITutorialScene
	{
		/// <summary>
		/// Key under which GoBack saves the board position and OnLoad loads it again, so a left
		/// match is resumed from the same position.
		/// </summary>
		public const string MATCH_SAVE_ID = "matchCaptain";

		/// <summary>
		/// Default values are used until OnParams receives a non-null params object.
		/// </summary>
		private CCaptainMatchLogicParams m_params = new CCaptainMatchLogicParams();

		private CGuiCaptainMatch m_guiMatch;

		private CBoardLogic m_boardLogic;
		private CPlayerMediator m_playerMediator;
		private CTutorialLogic m_tutorialLogic;

		private CHumanPlayerController m_humanPlayer;
		private CCaptainPlayerController m_cpuPlayer;

		private enum ERewardSequenceState
		{
			NONE,
			SHOW_FIGURE_UNLOCKED,
			SHOW_SCORE,
			SHOW_ELO,
		}

		/// <summary>
		/// Dialog handlers advance the reward sequence only while this matches their dialog. This
		/// matters because okDialog is also handed to the human player controller, so an OK pressed
		/// outside the sequence leaves it alone.
		/// </summary>
		private ERewardSequenceState m_curRewardSequenceStep = ERewardSequenceState.NONE;

		/// <summary>
		/// Rebuilt by each StartRewardSequence call, and NextRewardSequenceStep reads it, so it
		/// exists only after a match has finished.
		/// </summary>
		private Queue<ERewardSequenceState> m_rewardSequenceStepQueue;

		/// <summary>
		/// Set when the match end is confirmed, before the reward sequence starts, because
		/// ShowEloDialog reads it later.
		/// </summary>
		private EloRating m_eloRating;

		public CTutorialLogic tutorialLogic
		{
			get
			{
				return m_tutorialLogic;
			}
		}

		public override void OnParams(CLogicParams _Params)
		{
			base.OnParams(_Params);

			if (_Params != null)
			{
				m_params = _Params as CCaptainMatchLogicParams;
			}
		}

		public override void OnLoad()
		{
			base.OnLoad();

			CBoardLogicParams boardLogicParams = new CBoardLogicParams();

			// The saved position becomes the starting FEN, so play continues where GoBack last
			// stored it.
			boardLogicParams.fen = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().LoadMatch(MATCH_SAVE_ID);
			// The human plays the colour given in the params and the computer takes the other, so
			// exactly one side is Human.
			boardLogicParams.intellegenceWhite = m_params.humanColor == Player.PlayerColourNames.White ? Player.PlayerIntellegenceNames.Human : Player.PlayerIntellegenceNames.Computer;
			boardLogicParams.intellegenceBlack = m_params.humanColor == Player.PlayerColourNames.White ? Player.PlayerIntellegenceNames.Computer : Player.PlayerIntellegenceNames.Human;

			// Board and GUI logics are only created here; OnStart connects them, because it needs
			// the GUI's board, dialogs and sidebar.
			m_boardLogic = CLogicManager.Instance.AddLogic<CBoardLogic>(boardLogicParams);
			m_guiMatch = CLogicManager.Instance.AddLogic<CGuiCaptainMatch>();

			CTutorialLogicParams tutorialLogicParams = new CTutorialLogicParams(this);

			m_tutorialLogic = CLogicManager.Instance.AddLogic<CTutorialLogic>(tutorialLogicParams);
		}

		public override void OnStart()
		{
			base.OnStart();

			m_guiMatch.gameSidebar.SetTrainingModeEnabled(false);

			m_guiMatch.gameSidebar.AddDralaviaEventListener(this);
			m_guiMatch.figureUnlockedDialog.AddDralaviaEventListener(this);
			m_guiMatch.okDialog.AddDralaviaEventListener(this);
			m_guiMatch.scoreDialog.AddDralaviaEventListener(this);

			// The board gets the match GUI's board view before Init runs and before this class
			// listens to it.
			m_boardLogic.boardGui = m_guiMatch.boardGui;
			m_boardLogic.boardGui.HighlightLegalMovesOnDrag = false;
			m_boardLogic.Init();
			m_boardLogic.AddDralaviaEventListener(this);

			m_humanPlayer = new CHumanPlayerController();
			m_humanPlayer.giveUpDialog = m_guiMatch.giveUpDialog;
			m_humanPlayer.okDialog = m_guiMatch.okDialog;
			m_humanPlayer.yesNoDialog = m_guiMatch.yesNoDialog;
			m_humanPlayer.promotionDialog = m_guiMatch.promotionDialog;
			m_humanPlayer.gameSidebar = m_guiMatch.gameSidebar;

			// The captain shares the tutorial logic created in OnLoad.
			m_cpuPlayer = new CCaptainPlayerController();
			m_cpuPlayer.tutorialLogic = tutorialLogic;
			CDralaviaDebug.Log("Setting captain to diffuculy level: " + m_params.difficultyLevel);
			m_cpuPlayer.SetDifficultyLevel(m_params.difficultyLevel);

			m_playerMediator = new CPlayerMediator();
			m_playerMediator.AddDralaviaEventListener(this);
			m_playerMediator.boardLogic = m_boardLogic;
			// The same human color choice that set the board intelligences decides which
			// controller the mediator treats as white.
			if (m_params.humanColor == Player.PlayerColourNames.White)
			{
				m_playerMediator.whitePlayer = m_humanPlayer;
				m_playerMediator.blackPlayer = m_cpuPlayer;
			}
			else
			{
				m_playerMediator.whitePlayer = m_cpuPlayer;
				m_playerMediator.blackPlayer = m_humanPlayer;
			}
			m_playerMediator.Init();

			// The board starts listening before the match starts, so events from the first move
			// are not missed.
			m_boardLogic.StartListening();
			m_boardLogic.StartMatch();

			// The side to move comes from the loaded position, so black may be marked active first
			// when a saved match resumes.
			m_guiMatch.SetActivePlayer(Game.PlayerToPlay == Game.PlayerWhite ? Player.PlayerColourNames.White : Player.PlayerColourNames.Black);

			CTrackingManager.Instance.OnPirateMatchStarted();
		}

		public override void OnEnd()
		{
			base.OnEnd();

			m_playerMediator.DeInit();
		}

		private void ReStartMatch()
		{
			m_boardLogic.ResetBoard();

			m_playerMediator.Reset();

			m_boardLogic.StartMatch();
		}

		/// <summary>
		/// Sources are compared by reference; events from any other source are ignored.
		/// </summary>
		public void OnDralaviaEvent(object aSource, int aEventId, System.Object aEventData)
		{
			if (aSource == m_playerMediator)
			{
				HandlePlayerMediatorEvent(aEventId, aEventData);
			}
			else if (aSource == m_guiMatch.gameSidebar)
			{
				HandleSidebarGuiEvent(aEventId, aEventData);
			}
			else if (aSource == m_guiMatch.figureUnlockedDialog)
			{
				HandleFigureUnlockedDialogEvent(aEventId, aEventData);
			}
			else if (aSource == m_guiMatch.okDialog)
			{
				HandleOkDialogEvent(aEventId, aEventData);
			}
			else if (aSource == m_guiMatch.scoreDialog)
			{
				HandleScoreDialogEvent(aEventId, aEventData);
			}
			else if (aSource == m_boardLogic)
			{
				HandleBoardLogicEvent(aEventId, aEventData);
			}
		}

		private void HandleScoreDialogEvent(int aEventId, object aEventData)
		{
			// OK and Facebook both close the dialog, and either one advances the sequence only
			// while the score step is current.
			if (aEventId == MelveLio.CSuMScoreDialog.EVENT_BUTTON_OK)
			{
				m_guiMatch.scoreDialog.Hide();

				if (m_curRewardSequenceStep == ERewardSequenceState.SHOW_SCORE)
				{
					NextRewardSequenceStep();
				}
			}
			else if (aEventId == MelveLio.CSuMScoreDialog.EVENT_BUTTON_FACEBOOK)
			{
				CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
				// Posts this match's score together with the new accumulated total; the callback
				// only logs the outcome.
				CFacebookUtils.PublishHighscore(m_humanPlayer.score, persistence.playerScoreData.accumulatedScore, OnScorePostedToFacebook);
				m_guiMatch.scoreDialog.Hide();

				if (m_curRewardSequenceStep == ERewardSequenceState.SHOW_SCORE)
				{
					NextRewardSequenceStep();
				}
			}
		}

		private void HandleOkDialogEvent(int aEventId, object aEventData)
		{
			if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
			{
				m_guiMatch.okDialog.Hide();

				if (m_curRewardSequenceStep == ERewardSequenceState.SHOW_ELO)
				{
					NextRewardSequenceStep();
				}
			}
		}

		private void HandleFigureUnlockedDialogEvent(int aEventId, object aEventData)
		{
			if (aEventId == MelveLio.CSuMFigureUnlockedDialog.EVENT_ANSWER_OK)
			{
				m_guiMatch.figureUnlockedDialog.Hide();

				if (m_curRewardSequenceStep == ERewardSequenceState.SHOW_FIGURE_UNLOCKED)
				{
					NextRewardSequenceStep();
				}
			}
		}

		private void HandleBoardLogicEvent(int aEventId, object aEventData)
		{
			switch (aEventId)
			{
				case CBoardLogic.EVENT_MOVE_PLAYED:
					// Keeps the sidebar's active-player marker in step with the side to move after
					// each move.
					m_guiMatch.SetActivePlayer(Game.PlayerToPlay == Game.PlayerWhite ? Player.PlayerColourNames.White : Player.PlayerColourNames.Black);
					break;
				// The result here only feeds tracking; saving and rewards wait for the mediator's
				// confirmation event.
				case CBoardLogic.EVENT_MATCH_FINISHED:
					CMatchResultData matchResultData = (CMatchResultData)aEventData;
					switch (matchResultData.result)
					{
						case EMatchResult.DRAW:
							CTrackingManager.Instance.OnMatchDraw(matchResultData.drawType);
							break;
						case EMatchResult.WIN:
							// A win by the other colour counts as the human's loss.
							if (matchResultData.winnerColor == m_params.humanColor)
							{
								CTrackingManager.Instance.OnMatchWon(matchResultData.winType);
							}
							else
							{
								CTrackingManager.Instance.OnMatchLost(matchResultData.winType);
							}
							break;
						case EMatchResult.ABORTED:
							CTrackingManager.Instance.OnMatchAborted();
							break;
					}
					break;
			}
		}

		private void HandleSidebarGuiEvent(int aEventId, object aEventData)
		{
			switch (aEventId)
			{
				case MelveLio.CSuMGameSidebar.EVENT_BUTTON_EXIT:
					GoBack();
					break;
			}
		}

		private void HandlePlayerMediatorEvent(int aEventId, System.Object aEventData)
		{
			switch (aEventId)
			{
				case CPlayerMediator.EVENT_PLAYERS_CONFIRMED_MATCH_END:

					// No rating or score is stored in this case; GoBack only saves the position
					// and leaves.
					if (Game.TurnNo == 0)
					{
						//player gave up
						GoBack();
					}
					else
					{
						CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
						// The truncated FinalResult1 becomes the stored rating, and this match's
						// score is added to the running total that is then sent to the
						// leaderboard.
						m_eloRating = CalculateMatchEloRating();
						persistence.playerScoreData.eloRating = (int)m_eloRating.FinalResult1;
						persistence.playerScoreData.accumulatedScore += m_humanPlayer.score;

						persistence.SavePlayerScoreData();

						CSocialGamingManager.Instance.ReportScore(CSuMConstants.LEADERBOARD_DEFAULT_ID, persistence.playerScoreData.accumulatedScore);

						StartRewardSequence();
					}
					break;
			}
		}

		private void StartRewardSequence()
		{
			CDralaviaDebug.Log("StartRewardSequence");

			m_rewardSequenceStepQueue = new Queue<ERewardSequenceState>();

			// The figure-unlocked step is queued only for a human win while saveGameData.gameWon
			// is false.
			if (m_boardLogic.resultData.result == EMatchResult.WIN && m_boardLogic.resultData.winnerColor == m_params.humanColor)
			{
				if (!CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.gameWon)
				{
					m_rewardSequenceStepQueue.Enqueue(ERewardSequenceState.SHOW_FIGURE_UNLOCKED);
				}
			}

			// The score step is skipped for a score of zero, and the Elo step is always last. For
			// example, a first human win with score 0 queues SHOW_FIGURE_UNLOCKED and then
			// SHOW_ELO.
			if (m_humanPlayer.score > 0)
			{
				m_rewardSequenceStepQueue.Enqueue(ERewardSequenceState.SHOW_SCORE);
			}

			m_rewardSequenceStepQueue.Enqueue(ERewardSequenceState.SHOW_ELO);

			NextRewardSequenceStep();
		}

		private void NextRewardSequenceStep()
		{
			// Each call shows the next queued dialog. Once the queue is empty, the state is set to
			// NONE first so later dialog presses no longer advance anything.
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
				case ERewardSequenceState.SHOW_FIGURE_UNLOCKED:
					ShowFigureUnlockedDialog();
					break;
				case ERewardSequenceState.SHOW_SCORE:
					ShowScoreDialog();
					break;
				case ERewardSequenceState.SHOW_ELO:
					ShowEloDialog();
					break;
			}
		}

		private void ShowFigureUnlockedDialog()
		{
			CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			CDralaviaDebug.Assert(persistence.saveGameData.captainLevel > 0);

			// captainLevel is 1-based and the dialog's figure index is 0-based, so level 3 shows
			// figure 2.
			int captainIndex = persistence.saveGameData.captainLevel - 1;
			CDralaviaDebug.Log("ShowFigureUnlockedDialog " + captainIndex);
			
			m_guiMatch.figureUnlockedDialog.SetFigure(captainIndex);
			m_guiMatch.figureUnlockedDialog.Show();

			int num, i;

			// The achievements are topped up to captainLevel rather than incremented by one. With
			// level 5 and 3 steps completed, progress rises by 2; the eight-pieces achievement is
			// updated only up to level 8.
			if (persistence.saveGameData.captainLevel <= 8)
			{
				num = CSocialGamingManager.Instance.GetAchievementNumCompletedSteps(CSuMConstants.ACH_ID_EIGHT_PIECES);
				if (num < persistence.saveGameData.captainLevel)
				{
					i = persistence.saveGameData.captainLevel - num;
					CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_EIGHT_PIECES, i);
				}
			}

			num = CSocialGamingManager.Instance.GetAchievementNumCompletedSteps(CSuMConstants.ACH_ID_ALL_PIECES);
			if (num < persistence.saveGameData.captainLevel)
			{
				i = persistence.saveGameData.captainLevel - num;
				CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_ALL_PIECES, i);
			}

			// The first-piece achievement is granted only when the captain level is exactly 1.
			if (persistence.saveGameData.captainLevel == 1)
			{
				CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_FIRST_PIECE, 1);
			}
		}

		private void ShowScoreDialog()
		{
			m_guiMatch.scoreDialog.SetScore(m_humanPlayer.score);
			m_guiMatch.scoreDialog.Show();
		}

		private void ShowEloDialog()
		{
			// Human Point1 and FinalResult1 are truncated to int and passed into the localized
			// text.
			string eloText = CDralaviaLocaManager.GetInstance().Get(7289, (int)m_eloRating.Point1, (int)m_eloRating.FinalResult1);
			m_guiMatch.okDialog.SetTextAsString(eloText);
			m_guiMatch.okDialog.Show();
		}

		private void HandleRewardSequenceFinished()
		{
			CDralaviaDebug.Log("Reward sequence finished");

			// After Game.New, both colours are blocked from moving, the active marker is hidden
			// and give-up is removed, so the sidebar's exit is the remaining way out.
			Game.New();

			m_boardLogic.boardGui.AllowBlackToMove = false;
			m_boardLogic.boardGui.AllowWhiteToMove = false;

			m_guiMatch.gameSidebar.HideActivePlayerMarker();
			m_guiMatch.gameSidebar.HideGiveUpButton();
		}

		private EloRating CalculateMatchEloRating()
		{
			// Win 1 against 0 and draw 0.5 each; an ABORTED or other result leaves both at 0.
			double humanResult = 0;
			double cpuResult = 0;

			switch (m_boardLogic.resultData.result)
			{
				case EMatchResult.DRAW:
					humanResult = cpuResult = 0.5;
					break;
				case EMatchResult.WIN:
					humanResult = m_boardLogic.resultData.winnerColor == m_params.humanColor ? 1 : 0;
					cpuResult = m_boardLogic.resultData.winnerColor == m_params.humanColor ? 0 : 1;
					break;
			}

			// The human is passed as the first player, so the members ending in 1 describe the
			// human's rating.
			return new EloRating(m_humanPlayer.GetEloRating(), m_cpuPlayer.GetEloRating(), humanResult, cpuResult);
		}

		private void GoBack()
		{
			// After a finished match, HandleRewardSequenceFinished has already run Game.New, so
			// the position saved then is the one Game.New leaves.
			CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveMatch(MATCH_SAVE_ID, Fen.GetBoardPosition());

			CCastleLogicParams gameLogicParams = new CCastleLogicParams();
			// The castle opens in the captain room and is told it is being entered from a chess
			// game.
			gameLogicParams.startingRoom = ERoom.CAPTAIN;
			gameLogicParams.bComingBackFromChessGame = true;

			CGameManager.Instance.SwitchGameState(EGameState.CASTLE, gameLogicParams);
		}

		private void OnScorePostedToFacebook(bool aSuccess)
		{
			CDralaviaDebug.Log("OnScorePostedToFacebook" + aSuccess);
		}

		public string GetTutorialSceneId()
		{
			// Fixed ID under which the tutorial logic identifies this scene.
			return "CAPTAIN_MATCH";
		}

		public Vector3 GetTutorialMarkerPosition(string aMarkerId)
		{
			// A marker ID must name a GUI element of the match GUI; otherwise an exception is
			// thrown, and a found marker gives its transform's world position.
			CGuiElement markerGuiElement = m_guiMatch.FindElement(aMarkerId);

			if (markerGuiElement == null)
			{
				throw new System.Exception("Tutorial Marker " + aMarkerId + "not found.");
			}

			return markerGuiElement.transform.position;
		}

		/// <summary>
		/// Both tutorial hooks are empty here, so no preparation runs before or after the
		/// tutorial's action sequences.
		/// </summary>
		public void PreStartTutorialActionSequence(ETutorialState aTutorialState)
		{
		}

		public void PostTutorialActionSequence(ETutorialState aTutorialState)
		{
		}
	}
}
