/*
 * Tests that drive the lesson game state through the engine host. Each fact runs a static body
 * through TestGame.Run. A body starts the game, registers stub scenes with LessonScenes and
 * switches to a lesson or castle state. It then clicks buttons, drags or taps squares and steps
 * frames before checking the model board, the FEN, the dialogs shown and the stored progress.
 * Stored, Page, Tap, Piece and EventCounter are the shared helpers these bodies lean on.
 */
using System;
using System.IO;
using Schach_und_Matt;
using SharpChess.Model;
using UnityEngine;
using Xunit;

// the lessons: a piece room's lesson taught and trained on the board, a multiple-choice task, and
// the chess book's exercises
public class LessonTests
{
	/// <summary>
	/// Looked up on every access rather than cached, so each test reads the persistence manager
	/// that belongs to the game its TestGame.Start created.
	/// </summary>
	static CPersistenceManager Stored { get { return CDralaviaMasterManager.Instance.Get<CPersistenceManager>(); } }

	// "LessonScene" with the board in the middle and the buttons clicked here beside it, "HelpSceneNoAdj" and the board's prefabs
	static void LessonScenes()
	{
		// Only AnswerButtonTemplate is listed for the multiple-choice dialog, so the
		// AnswerButton_0 and AnswerButton_2 clicked later must be built from it at runtime.
		TestGame.Scene("LessonScene", "BoardImage@0,0:CGuiImage,CSuMBoardGui", "BoardImage/Markers@0,0:CGuiButton", "BoardImage/Pieces@0,0",
			"BoardImage/Circles@0,0", "BoardImage/Highlights@0,0", "SublessonsDialog2", "SublessonsDialog2/ScrollArea@-450,300:CCCGuiScrollAreaHorizontal",
			"SublessonsDialog2/SublessonPage@-2000,0:CSuMSublessonPage", "SublessonsDialog2/SublessonPage/TeachButton@-2000,0:CGuiButton",
			"SublessonsDialog2/SublessonPage/TrainButton@-1950,0:CGuiButton", "SublessonsDialog2/SublessonPage/HeadlineTextBox:Text",
			"SublessonsDialog2/SublessonPage/SublessonNumberTextBox:Text", "SublessonsDialog2/SublessonPage/SublessonDescriptionTextBox:Text",
			"SublessonsDialog2/SublessonPage/SublessonIcon:CGuiImage,tk2dSprite", "SublessonsDialog2/SublessonPage/CheckMark",
			"TextDialog", "TextDialog/GuiTextBox:Text", "DialogSublessonCompleted:CSuMOkDialog", "DialogSublessonCompleted/DlgText:Text", "DialogSublessonCompleted/Btn_DlgOk",
			"DialogMultipleChoice@-450,100:CSuMMultipleChoiceDialog", "DialogMultipleChoice/QuestionTextBox:Text",
			"DialogMultipleChoice/AnswerButtonTemplate@-450,100:CGuiButton,CGuiTextComponent", "DialogPromotion:CSuMPromotionDialog",
			"NextButton@420,300:CGuiButton", "NextButton/Normal:CGuiElement,Animation[Glow]", "HelpInGame@420,200:CGuiButton", "HelpInGame/Normal:CGuiElement,Animation[Glow]",
			"YesNoHolder", "YesNoHolder/YesButton@420,0:CGuiButton", "YesNoHolder/NoButton@420,-100:CGuiButton", "SidebarButtonsHolder",
			"SidebarButtonsHolder/BackInGame@420,100:CGuiButton", "Btn_Restore@420,-200", "PlayerMarkerHolder", "PlayerMarkerHolder/PlayerWhite:CGuiImage",
			"PlayerMarkerHolder/PlayerBlack:CGuiImage", "PagePointsBar:CSuMPagePointsBar", "PagePointsBar/PagePointsHolder", "Layer01_GUI", "lec_00", "lec_01");
		TestGame.Scene("HelpSceneNoAdj", "FastForward_Button:CGuiButton", "Ring_Pressed:CGuiElement,Animation[RingIdle]", "SubtitleTextBox:Text", "Subtitle", "Background");
		TestGame.BoardPrefabs();
		TestGame.Prefab("SwipePagePoint", typeof(CGuiImage), null, "Point_active");
	}

	/// <summary>
	/// Press and release at the same point, each followed by two frames, so the input is read as a
	/// tap on the square and not as a drag; ChoiceBody uses it to mark squares one by one.
	/// </summary>
	static void Tap(string aSquare)
	{
		Vector3 at = TestGame.Square(aSquare);
		EngineHost.MouseDown(at.x, at.y);
		EngineHost.Frames(2);
		EngineHost.MouseUp(at.x, at.y);
		EngineHost.Frames(2);
	}

	// a button of the sublesson page in the scroll area
	static GameObject Page(int aIndex, string aButton)
	{
		// Pages are nested: the first is the scroll area's first child and each further page is a
		// SublessonPage(Clone) child of the one before it, so index n walks n levels down; Page(0,
		// "TrainButton") stays on the first page.
		Transform page = TestGame.Find("ScrollArea").transform.GetChild(0);
		for (int i = 0; i < aIndex; i++)
			page = page.Find("SublessonPage(Clone)");
		return page.Find(aButton).gameObject;
	}

	// counts the events of one id that a dispatcher sends
	class EventCounter : IDralaviaEventListener
	{
		/// <summary>
		/// The only event id this counter counts; events with any other id are ignored.
		/// </summary>
		readonly int m_eventId;
		public int count;

		public EventCounter(int aEventId) { m_eventId = aEventId; }

		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			if (aEventId == m_eventId)
				count++;
		}
	}

	[Fact]
	public void AWaitOfNoSecondsCompletesOnItsFirstUpdateAndOnlyOnce() { TestGame.Run(WaitBody); }

	static void WaitBody()
	{
		// A wait of zero seconds should fire EVENT_COMPLETED on the first Update, and the second
		// Update must not fire it again; a count of exactly 1 checks both.
		Schach_und_Matt.Lesson.Action.CWaitAction wait = new Schach_und_Matt.Lesson.Action.CWaitAction(0);
		EventCounter completions = new EventCounter(Schach_und_Matt.Lesson.Action.CAction.EVENT_COMPLETED);
		wait.AddDralaviaEventListener(completions);
		wait.Execute(null);
		wait.Update();
		wait.Update();
		Assert.Equal(1, completions.count);
	}

	static string Piece(string aSquare)
	{
		// Reads the model board, not the GUI, and gives a name such as "Rook", or null when the
		// square is empty.
		Piece piece = Board.GetSquare(aSquare).Piece;
		return piece == null ? null : piece.Name.ToString();
	}

	[Fact]
	public void ARookSublessonIsTaughtThenTrainedAMoveOtherThanTheAskedOneIsTakenBackAndTheStarIsStored() { TestGame.Run(RookBody); }

	static void RookBody()
	{
		TestGame.Start();
		LessonScenes();
		CGameManager.Instance.SwitchGameState(EGameState.LESSON, new CLessonLogicParams("rook", ERoom.TOWER));
		EngineHost.Frames(5);
		Assert.True(TestGame.Shown("SublessonsDialog2"));

		// teach: two texts and a Next, then the rook shown moving to d8
		TestGame.Click(Page(0, "TeachButton"));
		TestGame.Click("NextButton");
		TestGame.Click("NextButton");
		// Sixty frames let the taught move finish playing before d8 is checked.
		EngineHost.Frames(60);
		Assert.Equal("Rook", Piece("d8"));
		TestGame.Click("NextButton");
		Assert.True(TestGame.Shown("SublessonsDialog2"));

		// train: a1-a5 is not the move asked for and is played and taken back once; a1-a8 and e4xe7 solve the level
		TestGame.Click(Page(0, "TrainButton"));
		TestGame.Click("NextButton");
		// Registered after the training level starts, so it counts only the moves dragged here;
		// a1-a5 must be played once (count 1) and then taken back, leaving the rook on a1 and a5
		// empty.
		EventCounter counter = new EventCounter(CBoardLogic.EVENT_MOVE_PLAYED);
		TestGame.Logic<CBoardLogic>().AddDralaviaEventListener(counter);
		TestGame.Drag("a1", "a5");
		Assert.Equal(1, counter.count);
		Assert.Equal("Rook", Piece("a1"));
		Assert.Null(Piece("a5"));
		TestGame.Drag("a1", "a8");
		Assert.Equal("Rook", Piece("a8"));
		EngineHost.Frames(40);
		TestGame.Click("NextButton");
		// After the first level the stored progress is still 0; it reaches 1 only once e4-e7
		// solves the second level.
		Assert.Equal(0, Stored.saveGameData.GetLessonProgress("rook").GetSublessonProgress(0));
		TestGame.Drag("e4", "e7");
		EngineHost.Frames(40);
		Assert.True(TestGame.Shown("DialogSublessonCompleted"));
		// Reloading the save makes the checks below test what was written to storage, not only
		// what is held in memory.
		Stored.LoadGame();
		Assert.Equal(1, Stored.saveGameData.GetLessonProgress("rook").GetSublessonProgress(0));
		Assert.True(Stored.saveGameData.GetLessonProgress("rook").IsSublessonCompleted(0));
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void AMultipleChoiceTaskWithOneSharedAnswerListIsSolvedByTheRightAnswerInThirdPlaceAndOpensAgainOnAWrongOne() { TestGame.Run(ChoiceBody); }

	static void ChoiceBody()
	{
		TestGame.Start();
		LessonScenes();
		// Sublesson 1 is opened directly in TRAIN mode, which skips the selection dialog that
		// RookBody goes through.
		CGameManager.Instance.SwitchGameState(EGameState.LESSON, new CLessonLogicParams("knight", ERoom.BARN, 1, ESubLessonMode.TRAIN));
		EngineHost.Frames(5);
		// Markers gets an explicit 672 by 672 size so that the taps at square positions fall
		// inside it.
		TestGame.Find("Markers").GetComponent<CGuiElement>().Size = new Vector2(672, 672);

		// the first task: the knight's squares marked on the board and sent
		TestGame.Click("NextButton");
		// These are the eight squares a knight on e5 reaches: d7, f7, c6, g6, c4, g4, d3 and f3.
		foreach (string square in new[] { "f7", "g6", "d7", "c6", "f3", "g4", "d3", "c4" })
			Tap(square);
		TestGame.Click("YesButton");
		EngineHost.Frames(40);

		// the question of lesson_knight.xml: its answers share one <onAnswer answer="*"> list, the right one is the third
		Assert.True(TestGame.Shown("DialogMultipleChoice"));
		// A wrong answer leaves the dialog open and the progress at 0.
		TestGame.Click("AnswerButton_0");
		EngineHost.Frames(40);
		Assert.True(TestGame.Shown("DialogMultipleChoice"));
		Assert.Equal(0, Stored.saveGameData.GetLessonProgress("knight").GetSublessonProgress(1));
		TestGame.Click("AnswerButton_2");
		EngineHost.Frames(40);
		Assert.False(TestGame.Shown("DialogMultipleChoice"));
		Assert.Equal(1, Stored.saveGameData.GetLessonProgress("knight").GetSublessonProgress(1));
		Assert.True(TestGame.Shown("DialogSublessonCompleted"));
	}

	[Fact]
	public void TheChessBookPagesByFourAndOpensAPagesExerciseAsATrainingThatLeadsBackToTheBook() { TestGame.Run(BookBody); }

	static void BookBody()
	{
		TestGame.Start();
		LessonScenes();
		TestGame.HudScenes();
		TestGame.Scene("Scn_Library", "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text", "DialogYesNo:CSuMYesNoDialog", "DialogYesNo/DlgText:Text", "Btn_Book");
		TestGame.AchievementBoxScene();
		TestGame.Scene("Scn_Book", "Forward:CGuiButton", "Backward:CGuiButton", "Lection_1:CGuiButton,CGuiTextComponent", "Lection_2:CGuiButton,CGuiTextComponent",
			"Lection_3:CGuiButton,CGuiTextComponent", "Lection_4:CGuiButton,CGuiTextComponent");
		// The introduction is marked complete and the chess book room as visited before the castle
		// starts in the library.
		Stored.tutorialData.tutorialState = ETutorialState.INTRODUCTION_COMPLETED;
		Stored.tutorialData.SetTutorialSceneVisited(ERoom.CHESSBOOK.ToString(), true);
		CGameManager.Instance.SwitchGameState(EGameState.CASTLE, new CCastleLogicParams { startingRoom = ERoom.LIBRARY });
		EngineHost.Frames(5);

		TestGame.Click("Btn_Book");
		EngineHost.Frames(5);
		Assert.NotNull(TestGame.Logic<CChessbookRoomLogic>());
		// The first page of the book has no Backward button; after Forward, Lection_1 carries the
		// second page's first exercise.
		Assert.False(TestGame.Shown("Backward"));
		TestGame.Click("Forward");
		Assert.Equal(9208, TestGame.Find("Lection_1").GetComponent<CGuiTextComponent>().LocaId);
		Assert.True(TestGame.Shown("Backward"));

		// the third exercise of the second page, sublesson 6: its task is set up at once, with no selection
		TestGame.Click("Lection_3");
		EngineHost.Frames(5);
		// The castle logic has ended and no sublesson selection is shown, because the exercise
		// opens straight into its task.
		Assert.Null(TestGame.Logic<CCastleLogic>());
		Assert.False(TestGame.Shown("SublessonsDialog2"));
		// The trailing space makes the check cover the whole piece-placement field of the FEN.
		Assert.StartsWith("8/8/8/8/8/4p3/4K3/8 ", Fen.GetBoardPosition());
		TestGame.Click("NextButton");
		TestGame.Drag("e2", "e3");
		Assert.Equal("King", Piece("e3"));
		TestGame.Click("NextButton");
		EngineHost.Frames(5);
		// Finishing the exercise returns to the chess book room logic.
		Assert.NotNull(TestGame.Logic<CChessbookRoomLogic>());
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void AFailedTaskComesBackAfterTheLevelsOtherTaskAndTheLastSublessonCountsTheLessonsAchievementsAndFreesTheFirstRoom() { TestGame.Run(FailBody); }

	static void FailBody()
	{
		TestGame.Start();
		LessonScenes();
		// every sublesson of the six lessons done but the bishop's second
		foreach (string id in new[] { "king", "knight", "pawn", "queen", "rook", "bishop" })
			for (int i = 0; i < (id == "bishop" ? 1 : CLessonManager.Instance.GetRoomLessonData(id).numSubLessons); i++)
				Stored.saveGameData.GetLessonProgress(id).SetSublessonProgress(i, CLessonManager.Instance.GetRoomLessonData(id).GetSubLesson(i).GetNumTrainLevels());
		CGameManager.Instance.SwitchGameState(EGameState.LESSON, new CLessonLogicParams("bishop", ERoom.WEAPONS, 1, ESubLessonMode.TRAIN));
		EngineHost.Frames(5);

		// the yes/no task answered wrongly, the multiple choice rightly: the level comes back to the yes/no task
		TestGame.Click("NextButton");
		// Yes is the wrong answer to this task, so the level is not passed even though the
		// multiple choice that follows is answered rightly.
		TestGame.Click("YesButton");
		EngineHost.Frames(40);
		Assert.True(TestGame.Shown("DialogMultipleChoice"));
		TestGame.Click("AnswerButton_0");
		EngineHost.Frames(40);
		Assert.Equal(0, Stored.saveGameData.GetLessonProgress("bishop").GetSublessonProgress(1));
		// The failed yes/no task comes back after the level's other task; No answers it rightly
		// and completes the sublesson.
		TestGame.Click("NextButton");
		Assert.True(TestGame.Shown("YesNoHolder"));
		TestGame.Click("NoButton");
		EngineHost.Frames(40);
		Assert.Equal(1, Stored.saveGameData.GetLessonProgress("bishop").GetSublessonProgress(1));
		Assert.Equal(1, CSocialGamingManager.Instance.GetAchievementNumCompletedSteps(CSuMConstants.ACH_ID_LESSON_BISHOP));
		Assert.Equal(0, CSocialGamingManager.Instance.GetAchievementNumCompletedSteps(CSuMConstants.ACH_ID_LESSON_ALL));

		// confirmed, the sublessons are shown again: all six lessons done
		TestGame.Click("Btn_DlgOk");
		EngineHost.Frames(5);
		Assert.True(TestGame.Shown("SublessonsDialog2"));
		Assert.Equal(1, CSocialGamingManager.Instance.GetAchievementNumCompletedSteps(CSuMConstants.ACH_ID_LESSON_ALL));
		// Finishing every lesson also marks the first room's product as purchased.
		Assert.True(Stored.purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_1));
	}

	[Fact]
	public void APromptPlayTaskIsWonAgainstTheComputerAfterTheRestoreButtonSetItsPositionBack() { TestGame.Run(PlayBody); }

	static void PlayBody()
	{
		TestGame.Start();
		LessonScenes();
		// Rook sublesson 2 is opened directly in TRAIN mode; its task is played against the
		// computer.
		CGameManager.Instance.SwitchGameState(EGameState.LESSON, new CLessonLogicParams("rook", ERoom.TOWER, 2, ESubLessonMode.TRAIN));
		EngineHost.Frames(5);

		// Rh7, the computer answers Kb8, the restore button sets the task's position back
		TestGame.Click("NextButton");
		TestGame.Drag("h1", "h7");
		// A hundred and fifty frames give the computer time to find and play its reply.
		EngineHost.Frames(150);
		Assert.Equal("King", Piece("b8"));
		TestGame.Click("Btn_Restore");
		EngineHost.Frames(5);
		// The restored position puts the rook back on h1 and the kings on a8 and b6, with white to
		// move.
		Assert.StartsWith("k7/8/1K6/8/8/8/8/7R w ", Fen.GetBoardPosition());

		// Rh8 mate solves the task
		TestGame.Drag("h1", "h8");
		// Rh8 is mate; forty frames let the level close and the progress be stored.
		EngineHost.Frames(40);
		Assert.Equal(1, Stored.saveGameData.GetLessonProgress("rook").GetSublessonProgress(2));
		Assert.True(TestGame.Shown("DialogSublessonCompleted"));
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}
}
