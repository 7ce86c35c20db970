// CLessonLogic.cs
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Schach_und_Matt
{
	/// <summary>
	/// Parameters for CLessonLogic. lessonId is required, backTo names the castle room to return
	/// to, and a sublessonIdx other than -1 opens that sublesson directly in sublessonMode.
	/// </summary>
	public class CLessonLogicParams : CLogicParams
	{
		public string lessonId = null;
		public ERoom backTo = ERoom.NONE;
		/// <summary>
		/// The value -1 means nothing is preselected, and OnStart then shows the sublesson list.
		/// </summary>
		public int sublessonIdx = -1;
		public ESubLessonMode sublessonMode = ESubLessonMode.NONE;

		/// <summary>
		/// This constructor leaves sublessonIdx at -1 and the mode at NONE, so the lesson opens on
		/// the sublesson list.
		/// </summary>
		public CLessonLogicParams(string aLessonId, ERoom aBackTo)
		{
			lessonId = aLessonId;
			backTo = aBackTo;
		}

		public CLessonLogicParams(string aLessonId, ERoom aBackTo, int aSublessonIdx, ESubLessonMode aSublessonMode)
		{
			lessonId = aLessonId;
			backTo = aBackTo;
			sublessonIdx = aSublessonIdx;
			sublessonMode = aSublessonMode;
		}

		/// <summary>
		/// All four fields are turned into strings; a null lessonId is stored as a null value.
		/// </summary>
		public override Dictionary<string, string> ToDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			result.Add("lessonId", lessonId);
			result.Add("backTo", backTo.ToString());
			result.Add("sublessonIdx", sublessonIdx.ToString());
			result.Add("sublessonMode", sublessonMode.ToString());
			return result;
		}
	}


	/// <summary>
	/// Drives one room's lessons. It owns the board, lesson GUI and tutorial logics and moves
	/// through the states SELECT_SUBLESSON, SELECT_TEACH_OR_TRAIN, TEACH and TRAIN. It runs the
	/// active sublesson each frame and records progress and achievements.
	/// </summary>
	public class CLessonLogic : CLogic, IDralaviaEventListener, ITutorialScene
	{
		private CTutorialLogic m_tutorialLogic;
		private CGuiLesson m_guiLesson;
		private CBoardLogic m_boardLogic;
		private CRoomLessonData m_roomLessonData;
		/// <summary>
		/// This is the running sublesson. Before it is replaced it is cleaned up, and it is also
		/// cleaned up on stop.
		/// </summary>
		private Lesson.CSubLesson m_subLesson;

		private ELessonState m_lessonState = ELessonState.NONE;

		/// <summary>
		/// Index into m_roomLessonData's sublessons, set from params or from the GUI selection
		/// event before TEACH or TRAIN is entered.
		/// </summary>
		private int m_selectedSublesson = -1;

		/// <summary>
		/// This flag gates OnUpdate and is cleared on stop, on going back and on sublesson
		/// completion.
		/// </summary>
		private bool m_bLessonRunning = false;
		private CLessonLogicParams m_params;
		/// <summary>
		/// Makes sure the lec_01 marker shift in GetTutorialMarkerPosition happens only once.
		/// </summary>
		private bool m_bMarkerAdjusted = false;

		public CLessonLogic()
		{
		}

		public bool lessonRunning { get { return m_bLessonRunning; } }
		public CRoomLessonData roomLessonData { get { return m_roomLessonData; } }

		public override void OnParams(CLogicParams _Params)
		{
			base.OnParams(_Params);

			// An as-cast of another params type gives null, which throws just like a missing
			// lessonId.
			m_params = _Params as CLessonLogicParams;
			if (m_params == null || m_params.lessonId == null)
			{
				throw new Exception("CLessonLogic needs params with lessonId!");
			}

			CDralaviaDebug.Log("Getting Lesson " + m_params.lessonId);

			// The room data is fetched here, so it is available before OnLoad and OnStart run.
			m_roomLessonData = CLessonManager.Instance.GetRoomLessonData(m_params.lessonId);
		}

		public override void OnLoad()
		{
			base.OnLoad();

			// load board logic
			CBoardLogicParams logicParams = new CBoardLogicParams();
			logicParams.intellegenceWhite = SharpChess.Model.Player.PlayerIntellegenceNames.None;
			logicParams.intellegenceBlack = SharpChess.Model.Player.PlayerIntellegenceNames.None;
			m_boardLogic = CLogicManager.Instance.AddLogic<CBoardLogic>(logicParams);
			m_boardLogic.AddDralaviaEventListener(this);

			// load gui
			m_guiLesson = CLogicManager.Instance.AddLogic<CGuiLesson>();
			m_guiLesson.AddDralaviaEventListener(this);

			// tutorial logic
			CTutorialLogicParams parms = new CTutorialLogicParams(this);
			// The tutorial logic gets this object as its ITutorialScene, so it calls back into
			// GetTutorialMarkerPosition and the pre/post sequence hooks.
			parms.doCamAspectAdjustment = false;
			m_tutorialLogic = CLogicManager.Instance.AddLogic<CTutorialLogic>(parms);
		}

		public override void OnStart()
		{
			base.OnStart();
			CDralaviaDebug.Log("CLessonLogic.OnStart()");

			// setup board
			m_boardLogic.boardGui = m_guiLesson.boardGui;
			// Unlike the hotseat match, legal moves are highlighted while a piece is dragged.
			m_boardLogic.boardGui.HighlightLegalMovesOnDrag = true;
			m_boardLogic.achievementsEnabled = false;
			m_boardLogic.Init();
			// white pieces will be synced by the ESubLessons, black pieces should always be synced
			m_boardLogic.SetAutoSyncEnabled(true);

			// The chessbook lesson skips dialog setup. The same id also skips progress saving and
			// returns straight to the castle on back or completion.
			if (m_roomLessonData.id != "chessbook")
				m_guiLesson.ConfigureSublessonDialog(m_roomLessonData);

			// check params for specific sublesson to open immediately
			if (m_params.sublessonIdx != -1)
			{
				m_selectedSublesson = m_params.sublessonIdx;
				// Example: index 2 with TRAIN stores 2 and starts training at once. NONE or any
				// other mode falls back to the teach/train choice.
				switch (m_params.sublessonMode)
				{
					case ESubLessonMode.TEACH:
						SetState(ELessonState.TEACH);
						break;
					case ESubLessonMode.TRAIN:
						SetState(ELessonState.TRAIN);
						break;
					default:
						SetState(ELessonState.SELECT_TEACH_OR_TRAIN);
						break;
				}
			}
			else
			{
				SetState(ELessonState.SELECT_SUBLESSON);
			}
		}

		public override void OnEnd()
		{
			// Ending the logic stops and cleans up any running sublesson.
			StopAndCleanup();
		}

		//******************************************************************************
		// Stop and Cleanup lesson
		//
		private void StopAndCleanup()
		{
			CDralaviaDebug.Log("Cleaning up sublesson actions.");

			// Clearing the flag first keeps OnUpdate from ticking a sublesson that is being
			// cleaned up.
			m_bLessonRunning = false;
			if (m_subLesson != null)
				m_subLesson.Cleanup();
		}
		//******************************************************************************
		// Set the Current State
		//
		private void SetState(ELessonState aState)
		{
			// PlayHelp and GoBack later branch on this stored state.
			m_lessonState = aState;

			switch (aState)
			{
				case ELessonState.SELECT_SUBLESSON:
					// Any running sublesson is stopped before the list is shown.
					StopAndCleanup();

					// configure gui for sublesson select
					m_boardLogic.ResetBoard();
					m_guiLesson.ResetHelpMode();
					m_guiLesson.HideNextButton();
					m_guiLesson.HideTextDialog();
					m_guiLesson.HideSublessonCompletedDialog();
					m_guiLesson.HidePromotionDialog();
					m_guiLesson.HideMultipleChoiceDialog();
					m_guiLesson.ShowSublessonsDialog();
					m_guiLesson.HideYesNoButtons();
					m_guiLesson.SetHelpButtonEnabled(true);

					// check for roomcompleted
					CTrackingManager.Instance.OnLessonSelectionStarted(m_roomLessonData.id);
					// Get Achievements
					if (CLessonManager.Instance.IsRoomLessonCompleted("king") &&
						CLessonManager.Instance.IsRoomLessonCompleted("knight") &&
						CLessonManager.Instance.IsRoomLessonCompleted("pawn") &&
						CLessonManager.Instance.IsRoomLessonCompleted("queen") &&
						CLessonManager.Instance.IsRoomLessonCompleted("rook") &&
						CLessonManager.Instance.IsRoomLessonCompleted("bishop"))
					{
						// This runs on every entry into SELECT_SUBLESSON while all six piece rooms
						// are complete, so the progress increment repeats on each visit.
						CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_LESSON_ALL, 1);

						CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();

						// Room 1 is granted as a purchase; the IsPurchased check avoids rewriting
						// and re-saving an existing purchase.
						if (!persistence.purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_1))
						{
							persistence.purchaseData.SetPurchase(CSuMConstants.IAP_PRODUCT_ID_ROOM_1, 1);
							persistence.SavePurchaseData();
						}
					}

					break;
				// Only hides dialogs; unlike SELECT_SUBLESSON, it neither shows the list nor stops
				// a running sublesson.
				case ELessonState.SELECT_TEACH_OR_TRAIN:
					// configure gui for sublesson select
					m_boardLogic.ResetBoard();
					m_guiLesson.HideTextDialog();
					m_guiLesson.HideNextButton();
					m_guiLesson.HideSublessonsDialog();
					m_guiLesson.HideYesNoButtons();
					break;
				case ELessonState.TEACH:
					// configure gui for play sublesson
					m_boardLogic.ResetBoard();
					// Help stays disabled until the sublesson raises EVENT_NEW_HELP_AVAILABLE.
					m_guiLesson.SetHelpButtonEnabled(false);
					m_guiLesson.HideTextDialog();
					m_guiLesson.HideNextButton();
					m_guiLesson.HideSublessonsDialog();
					m_guiLesson.HideYesNoButtons();

					StartSubLesson(ELessonState.TEACH);
					break;
				// Same as TEACH except for the sublesson class that StartSubLesson creates.
				case ELessonState.TRAIN:
					// configure gui for play sublesson
					m_boardLogic.ResetBoard();
					m_guiLesson.SetHelpButtonEnabled(false);
					m_guiLesson.HideTextDialog();
					m_guiLesson.HideNextButton();
					m_guiLesson.HideSublessonsDialog();
					m_guiLesson.HideYesNoButtons();

					StartSubLesson(ELessonState.TRAIN);
					break;
			}
		}
		//******************************************************************************
		// Start or restart the selected sublesson
		//
		private void StartSubLesson(ELessonState aLessonState)
		{
			CDralaviaDebug.Log("StartSubLesson");

			// CLEANUP CURRENT
			if (m_subLesson != null)
				m_subLesson.Cleanup();

			// CLEANUP BOARD
			m_boardLogic.SetupBoard(string.Empty);

			// LOAD CURRENT
			Lesson.CLessonContext context = new Lesson.CLessonContext();
			// Through the context, the sublesson reaches the board, the GUI and this logic.
			context.boardLogic = m_boardLogic;
			context.guiLesson = m_guiLesson;
			context.lessonLogic = this;

			// m_selectedSublesson must be a valid index here. TEACH builds a CTeachSubLesson and
			// any other state builds a CTrainSubLesson.
			CSubLessonData subLessonData = m_roomLessonData.GetSubLesson(m_selectedSublesson);
			if (aLessonState == ELessonState.TEACH)
				m_subLesson = new Lesson.CTeachSubLesson(subLessonData);
			else
				m_subLesson = new Lesson.CTrainSubLesson(subLessonData);

			// note: do not use Load() method as this is will be called inside the call chaim of the Init event from this listener!
			m_subLesson.AddDralaviaEventListener(this);

			// The order is: subscribe, Prepare, restart board listening, Reset, then Start.
			m_subLesson.Prepare(context);

			// restart listening because the chess model is a singleton and not synced between CLog.Hotseat*
			m_boardLogic.StopListening();
			m_boardLogic.StartListening();

			m_subLesson.Reset();
			m_subLesson.Start(context);

			// The flag is set only after Start, so OnUpdate ticks only a fully started sublesson.
			m_bLessonRunning = true;

			// Tracking receives the saved level count for this sublesson, or 0 for chessbook,
			// which keeps no progress.
			int progress = 0;
			if (m_roomLessonData.id != "chessbook")
			{
				CSaveGameData saveData = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData;
				progress = saveData.GetLessonProgress(m_roomLessonData.id).GetSublessonProgress(m_selectedSublesson);
			}
			CTrackingManager.Instance.OnLessonStarted(aLessonState, m_roomLessonData.id, m_selectedSublesson.ToString(), progress.ToString());
		}

		//******************************************************************************
		// onUpdate
		//
		//******************************************************************************
		public override void OnUpdate()
		{
			// The sublesson is ticked only while one exists and the flag is set.
			if (m_subLesson != null && m_bLessonRunning)
				m_subLesson.Update();
		}

		//******************************************************************************
		// Event handling
		//
		//******************************************************************************
		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			// delegate to specialized handlers 
			if (aSource == m_guiLesson)
				HandleGuiLessonEvent(aEventId, aEventData);
			else if (aSource == m_boardLogic)
				HandleBoardLogicEvent(aEventId, aEventData);
			else if (aSource == m_subLesson)
				HandleSubLessonEvent(aEventId, aEventData);
		}

		//******************************************************************************
		// handle gui lesson events
		//
		private void HandleGuiLessonEvent(int aEventId, object aEventData)
		{
			switch (aEventId)
			{
				case CGuiLesson.EVENT_TEACH_SELECTED:
					// The event data carries the chosen sublesson index as a boxed int.
					m_selectedSublesson = (int)aEventData;
					SetState(ELessonState.TEACH);
					break;
				case CGuiLesson.EVENT_TRAIN_SELECTED:
					m_selectedSublesson = (int)aEventData;
					SetState(ELessonState.TRAIN);
					break;
				case CGuiLesson.EVENT_BACK_PRESSED:
					GoBack();
					break;
				case CGuiLesson.EVENT_HELP_PRESSED:
					PlayHelp();
					break;
				// Confirming the completed dialog returns to the sublesson list.
				case CGuiLesson.EVENT_SUBLESSON_COMPLETED_DIALOG_CONFIRMED:
					SetState(ELessonState.SELECT_SUBLESSON);
					break;
			}
		}

		//******************************************************************************
		// Play help in the current context
		//
		private void PlayHelp()
		{
			// On the list, room help plays; in TEACH or TRAIN, the sublesson's current help text
			// is shown if it has one; in SELECT_TEACH_OR_TRAIN, nothing happens.
			if (m_lessonState == ELessonState.SELECT_SUBLESSON)
			{
				m_tutorialLogic.PlayRoomHelp();
			}
			else if (m_lessonState == ELessonState.TRAIN || m_lessonState == ELessonState.TEACH)
			{
				if (m_subLesson.currentHelpTextAction != null)
					m_guiLesson.ShowHelpPopup(m_subLesson.currentHelpTextAction.locaId);
			}
		}

		//******************************************************************************
		// Goback depending on the current state
		//
		private void GoBack()
		{
			// tracking
			CTrackingManager.Instance.OnLessonAborted();

			m_bLessonRunning = false;
			// Chessbook always leaves for the castle. Other lessons step back one level: from the
			// list to the backTo castle room, and from any other state to the list.
			if (m_params.lessonId == "chessbook")
			{
				CCastleLogicParams gotoCastleParams = new CCastleLogicParams();
				gotoCastleParams.startingRoom = m_params.backTo;
	        	CGameManager.Instance.SwitchGameState(EGameState.CASTLE, gotoCastleParams);
			}
			else switch (m_lessonState)
			{
				case ELessonState.SELECT_SUBLESSON:
					CCastleLogicParams gotoCastle = new CCastleLogicParams();
					gotoCastle.startingRoom = m_params.backTo;
	        		CGameManager.Instance.SwitchGameState(EGameState.CASTLE, gotoCastle);
					break;
				case ELessonState.SELECT_TEACH_OR_TRAIN:
					SetState(ELessonState.SELECT_SUBLESSON);
					break;
				case ELessonState.TRAIN:
				default:
					SetState(ELessonState.SELECT_SUBLESSON);
					break;
			}
		}

		//******************************************************************************
		// handle the board events
		//
		private void HandleBoardLogicEvent(int aEventId, object aEventData)
		{
		}

		//******************************************************************************
		// handle sub lesson events
		//
		private void HandleSubLessonEvent(int aEventId, object aEventData)
		{
			switch (aEventId)
			{
				case Lesson.CSubLesson.EVENT_SUBLESSON_COMPLETE:

					CTrackingManager.Instance.OnLessonCompleted();

					// Updates are stopped and the board is cleared before the next screen is
					// chosen.
					m_bLessonRunning = false;
					m_boardLogic.ResetBoard();
					if (m_params.lessonId == "chessbook")
					{
						CCastleLogicParams gotoCastleParams = new CCastleLogicParams();
						gotoCastleParams.startingRoom = m_params.backTo;
			        	CGameManager.Instance.SwitchGameState(EGameState.CASTLE, gotoCastleParams);
					}
					else
					{
						// Only completed training grants achievements and shows the completed
						// dialog; a completed teach section goes straight back to the list.
						if (m_lessonState == ELessonState.TRAIN)
						{
							CPersistenceManager pm = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
							CLessonProgressData progress = pm.saveGameData.GetLessonProgress(m_roomLessonData.id);
							// The room achievement gains 1 only while the whole room counts as
							// completed; ids outside the six piece rooms map to no achievement.
							if (CLessonManager.Instance.IsRoomLessonCompleted(progress.lessonId))
							{
								string achievementStr = null;
								switch (progress.lessonId)
								{
									case "king":
										achievementStr = CSuMConstants.ACH_ID_LESSON_KING;
										break;
									case "knight":
										achievementStr = CSuMConstants.ACH_ID_LESSON_KNIGHT;
										break;
									case "bishop":
										achievementStr = CSuMConstants.ACH_ID_LESSON_BISHOP;
										break;
									case "pawn":
										achievementStr = CSuMConstants.ACH_ID_LESSON_PAWN;
										break;
									case "queen":
										achievementStr = CSuMConstants.ACH_ID_LESSON_QUEEN;
										break;
									case "rook":
										achievementStr = CSuMConstants.ACH_ID_LESSON_ROOK;
										break;
								}
								if (achievementStr != null)
									CSocialGamingManager.Instance.IncreaseAchievementProgress(achievementStr, 1);
							}

							// Confirming this dialog comes back as
							// EVENT_SUBLESSON_COMPLETED_DIALOG_CONFIRMED and reopens the list.
							m_guiLesson.SetCompletedIconVisible(m_selectedSublesson, true);
							m_guiLesson.ShowSublessonCompletedDialog();
						}
						else
						// go back to sublesson select
						{
							SetState(ELessonState.SELECT_SUBLESSON);
						}
					}
					break;
				case Lesson.CTrainSubLesson.EVENT_LEVEL_COMPLETE:
					if (m_params.lessonId == "chessbook")
						break;
					// Example: finishing level index 2 gives newProgress 3. It is saved only if
					// the stored value is below 3, so replaying earlier levels never lowers
					// progress; tracking receives 2.
					int newProgress = (int)aEventData + 1;	// events are 0 based

					CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
					CLessonProgressData data = persistence.saveGameData.GetLessonProgress(m_roomLessonData.id);

					if (data.GetSublessonProgress(m_selectedSublesson) < newProgress)
					{
						// only set higher values
						CTrackingManager.Instance.OnLessonLevelCompleted(newProgress - 1);
						data.SetSublessonProgress(m_selectedSublesson, newProgress);
						persistence.SaveGame();
					}
					break;
				case Lesson.CSubLesson.EVENT_NEW_HELP_AVAILABLE:
					CDralaviaDebug.LogWarning("EVENT_NEW_HELP_AVAILABLE");
					m_guiLesson.SetHelpButtonEnabled(true);
					break;
			}
		}


		/// <summary>
		/// The tutorial logic identifies this scene by this id.
		/// </summary>
		public string GetTutorialSceneId() { return "LESSON"; }
		public Vector3 GetTutorialMarkerPosition(string aMarkerId)
		{
			// An unknown marker id throws.
			CGuiElement element = m_guiLesson.FindElement(aMarkerId);
			if (element == null)
				throw new Exception("Tutorial Marker " + aMarkerId + "not found.");

			// adjust position depending on lesson config.
			bool hasTeachSection = m_roomLessonData.GetSubLesson(0).HasTeachSection();
			// Without a teach section in sublesson 0, marker lec_01 is moved halfway toward lec_00
			// before the position is read. The move is applied only on the first call.
			if (!hasTeachSection && !m_bMarkerAdjusted)
			{
				m_bMarkerAdjusted = true;
				CGuiElement lec00 = m_guiLesson.FindElement("lec_00");
				CGuiElement lec01 = m_guiLesson.FindElement("lec_01");

				// Example: with lec_00 at x 0 and lec_01 at x 10, lec_01 ends at x 5.
				lec01.transform.position -= (lec01.transform.position - lec00.transform.position) * 0.5f; 
			}

			// For lec_01, the shifted position is returned, since the shift happens before this
			// read.
			return element.transform.position;
		}

		/// <summary>
		/// aTutorialState is not consulted; the first GUI screen stays disabled until
		/// PostTutorialActionSequence.
		/// </summary>
		public void PreStartTutorialActionSequence(ETutorialState aTutorialState)
		{
			// hide the dialog as we expect the player to press the next button somewhere on screen
			// this should make it look "better" to the player...
			m_guiLesson.GuiScreens[0].Enabled(false);
		}

		public void PostTutorialActionSequence(ETutorialState aTutorialState)
		{
			// show the dialog again
			m_guiLesson.GuiScreens[0].Enabled(true);
		}
	}
}
