/*
 * Plays through the castle as a player would. ToLookout starts the game, registers the scenes from
 * RoomScenes, marks the intro done and taps Play. Each test then taps buttons by name through Tap.
 * It checks the current room, the screen logics present, and the persisted tutorial and purchase
 * data. The scenes hold only the listed objects and components. One test runs twice on the same
 * folder, so the second run starts from what the first one left.
 */
using System.Collections.Generic;
using Schach_und_Matt;
using UnityEngine;
using Xunit;

// the castle: the rooms and the way back, the room help, the paid rooms,
// the tournament room and the online lobby
public class CastleTests
{
	// the HUD, the help scene of the tutorial and the rooms walked through, with what their OnStart looks up
	internal static void RoomScenes()
	{
		TestGame.HudScenes();
		// Each entry is an object path, optionally followed by a colon and its components, with an
		// Animation's clip names in brackets.
		TestGame.Scene("Scn_Lookout", "Ocean", "Button_Castle:CGuiButton", "Button_Tournament:CGuiButton", "loc_00", "loc_01", "loc_02");
		List<string> castle = new List<string> { "Ring_NewIAP:CGuiElement,Animation[RingIdle]", "Button_Scn_Up:CGuiButton", "Button_Scn_Down:CGuiButton",
			"Castle_Sprite:CGuiElement,Animation[CastleAnim_Down CastleAnim_Up]", "Button_Scn_Library:CGuiButton", "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text" };
		// Each of the six rooms adds its button and six marker children (Normal and Pressed, each
		// with g_, s_ and b_), 42 entries in all.
		foreach (string room in new[] { "Barn", "Bedroom", "Kitchen", "Saloon", "Tower", "Weapons" })
		{
			castle.Add("Button_Scn_" + room + ":CGuiButton");
			foreach (string marker in new[] { "Normal/g_", "Normal/s_", "Normal/b_", "Pressed/g_", "Pressed/s_", "Pressed/b_" })
				castle.Add("Button_Scn_" + room + "/" + marker);
		}
		for (int i = 1; i <= 3; i++)
			castle.AddRange(new[] { "Button_Scn_InApp_" + i + ":CGuiButton", "Button_Scn_InApp_" + i + "/LockImage" });
		// The castle scene gets 7 + 42 + 6 = 55 entries.
		TestGame.Scene("Scn_Castle", castle.ToArray());
		TestGame.Scene("Scn_Tower");
		TestGame.Scene("Scn_WineCellar");
		TestGame.Scene("Scn_Library", "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text", "DialogYesNo:CSuMYesNoDialog", "DialogYesNo/DlgText:Text");
		TestGame.AchievementBoxScene();
		TestGame.Scene("Scn_Tournament", "HotSeat:CGuiButton", "Online-Multiplayer:CGuiButton");
		TestGame.Scene("Scn_Online", "DialogLoading:CSuMLoadingDialog", "DialogLoading/DlgText:Text", "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text",
			"LiveUpdate_Turns", "LiveUpdate_Turns/Number:Text", "Btn_Aktuelle Spiele");
	}

	// the start, and Play on the main menu once the intro is done: the castle at its lookout
	static CCastleLogic ToLookout(params ERoom[] aVisited)
	{
		TestGame.Start();
		RoomScenes();
		CTutorialData tutorial = Persistence().tutorialData;
		// The state is set before Play is tapped, so the menu leads into the castle rather than
		// the introduction.
		tutorial.tutorialState = ETutorialState.INTRODUCTION_COMPLETED;
		foreach (ERoom room in aVisited)
			tutorial.SetTutorialSceneVisited(room.ToString(), true);
		Tap("Btn_Play");
		return TestGame.Logic<CCastleLogic>();
	}

	// a tap, and the frames that the next room's scene takes to load
	static void Tap(string aName)
	{
		TestGame.Click(aName);
		// The checks after each tap rely on these five frames being enough for the next room's
		// scene to load.
		EngineHost.Frames(5);
	}

	static CPersistenceManager Persistence() { return CDralaviaMasterManager.Instance.Get<CPersistenceManager>(); }

	static int Subtitle() { return TestGame.Find("SubtitleTextBox").GetComponent<CGuiTextComponent>().LocaId; }

	static CGuiElement Element(string aName) { return TestGame.Find(aName).GetComponent<CGuiElement>(); }

	[Fact]
	public void FromTheLookoutThePlayerWalksToARoomAndTheLibraryAndBackToTheMenu() { TestGame.Run(NavigationBody); }

	static void NavigationBody()
	{
		// LOOKOUT, CASTLE_MAIN and TOWER are marked visited, so their help sequences do not start
		// on entry.
		CCastleLogic castle = ToLookout(ERoom.LOOKOUT, ERoom.CASTLE_MAIN, ERoom.TOWER);
		Assert.NotNull(TestGame.Logic<CLookoutRoomLogic>());
		Tap("Button_Castle");
		Assert.NotNull(TestGame.Logic<CCastleRoomLogic>());
		Tap("Button_Scn_Tower");
		Assert.NotNull(TestGame.Logic<CTowerRoomLogic>());
		// Entering the tower removes the hall's logic.
		Assert.Null(TestGame.Logic<CCastleRoomLogic>());
		Tap("Back_Button");
		// Back from the tower returns to the hall, from which the library is entered.
		Tap("Button_Scn_Library");
		Assert.NotNull(TestGame.Logic<CLibraryRoomLogic>());
		Assert.NotNull(TestGame.Logic<CGuiAchievementsBox>());
		// Back steps through the rooms in reverse: library to hall, then hall to lookout.
		foreach (ERoom room in new[] { ERoom.CASTLE_MAIN, ERoom.LOOKOUT })
		{
			Tap("Back_Button");
			Assert.Equal(room, castle.getCurrentRoom());
		}
		// The achievements box belongs to the library and goes when the library is left.
		Assert.Null(TestGame.Logic<CGuiAchievementsBox>());
		// Back from the lookout leaves the castle for the main menu.
		Tap("Back_Button");
		Assert.Null(TestGame.Logic<CCastleLogic>());
		Assert.NotNull(TestGame.Logic<CMenuMain>());
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void TheHelpButtonPlaysTheRoomHelpAndARoomPlaysItOnItsFirstVisitOnly() { TestGame.Run(HelpBody); }

	static void HelpBody()
	{
		CCastleLogic castle = ToLookout(ERoom.LOOKOUT, ERoom.CASTLE_MAIN);
		// Both rooms are marked visited, so the lookout plays nothing until Help is tapped.
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Tap("Help_Button");
		Assert.True(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.Equal(14045, Subtitle());
		// The Back button is hidden while the help plays.
		Assert.False(Element("Back_Button").RenderActive);
		// the next speech, with the ring on the first marker of the map
		Tap("FastForward_Button");
		Assert.Equal(14046, Subtitle());
		Assert.True(Element("Ring_Pressed").RenderActive);
		// The ring is placed on loc_00's x, compared to three decimals.
		Assert.Equal(TestGame.Find("loc_00").transform.position.x, TestGame.Find("Ring_Pressed").transform.position.x, 3);
		// Five more skips run the help to its end, which hides the ring and shows Back again.
		for (int i = 0; i < 5; i++)
			Tap("FastForward_Button");
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.False(Element("Ring_Pressed").RenderActive);
		Assert.True(Element("Back_Button").RenderActive);

		// the hall was seen before; the tower's first visit plays its help and is remembered
		Tap("Button_Castle");
		// The hall is marked visited, so entering it starts nothing.
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Tap("Button_Scn_Tower");
		Assert.True(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.Equal(14065, Subtitle());
		// The first visit is saved under the room's name, TOWER.
		Assert.True(Persistence().tutorialData.GetTutorialSceneVisited("TOWER"));
		// a muted speech ends after five seconds
		EngineHost.Frames(2 * 155);
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Tap("Back_Button");
		// Going back and in again, the now-visited tower plays no help.
		Tap("Button_Scn_Tower");
		Assert.Equal(ERoom.TOWER, castle.getCurrentRoom());
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());
	}

	[Fact]
	public void APaidRoomStaysShutUntilBoughtAndRoomOneOpensOnceAllLessonsAreDone()
	{
		string folder = TestGame.NewFolder();
		// Both runs share one folder, so the second run loads what the first one saved.
		TestGame.Run(UnpaidBody, folder);
		TestGame.Run(RoomOneBody, folder);
	}

	static void UnpaidBody()
	{
		CCastleLogic castle = ToLookout(ERoom.LOOKOUT, ERoom.CASTLE_MAIN);
		Tap("Button_Castle");
		// Element finds one LockImage by name; with nothing bought, it is locked.
		Assert.True(Element("LockImage").RenderActive);
		Assert.False(Element("DialogOK").RenderActive);
		// Tapping an unbought room shows the OK dialog and keeps the player in the hall.
		Tap("Button_Scn_InApp_2");
		Assert.Equal(ERoom.CASTLE_MAIN, castle.getCurrentRoom());
		Assert.True(Element("DialogOK").RenderActive);
		Tap("Button_Scn_InApp_1");
		Assert.Equal(ERoom.CASTLE_MAIN, castle.getCurrentRoom());
		// the last of the six piece lessons reports this when it is done
		CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_LESSON_ALL, 1);
		// Quit ends this run, so the next one starts from what this run left in the folder.
		EngineHost.Quit();
	}

	static void RoomOneBody()
	{
		CCastleLogic castle = ToLookout(ERoom.LOOKOUT, ERoom.CASTLE_MAIN);
		Assert.True(Persistence().purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_1));
		Tap("Button_Castle");
		// a room bought and not yet entered is ringed
		Assert.True(Element("Ring_NewIAP").RenderActive);
		Assert.False(TestGame.Find("Button_Scn_InApp_1").transform.Find("LockImage").GetComponent<CGuiElement>().RenderActive);
		Assert.True(TestGame.Find("Button_Scn_InApp_2").transform.Find("LockImage").GetComponent<CGuiElement>().RenderActive);
		Tap("Button_Scn_InApp_1");
		Assert.Equal(ERoom.IAP_1_WINE_CELLAR, castle.getCurrentRoom());
		Assert.NotNull(TestGame.Logic<CWineCellarRoomLogic>());
		// Entering the room clears its not-yet-played mark; room 2 stays unbought.
		Assert.False(Persistence().purchaseData.IsPurchasedButNotPlayed(CSuMConstants.IAP_PRODUCT_ID_ROOM_1));
		Assert.False(Persistence().purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_2));
	}

	[Fact]
	public void TheLookoutLeadsToTheTournamentRoomWhoseOnlineLobbyShowsTheTurnsAndWhoseHotSeatStartsTheMatch() { TestGame.Run(TournamentBody); }

	static void TournamentBody()
	{
		// TOURNAMENT and TOURNAMENTONLINE are marked visited, so no help starts in either room.
		CCastleLogic castle = ToLookout(ERoom.LOOKOUT, ERoom.TOURNAMENT, ERoom.TOURNAMENTONLINE);
		Tap("Button_Tournament");
		Assert.NotNull(TestGame.Logic<CTournamentRoomLogic>());
		// The tournament room is still part of the castle state.
		Assert.Equal(EGameState.CASTLE, CGameManager.Instance.getCurrentState());
		Tap("Online-Multiplayer");
		Assert.NotNull(TestGame.Logic<CTournamentOnlineRoomLogic>());
		// the lobby waits for the manager's sync, then shows the number of matches where it is the player's turn
		Assert.True(Element("DialogLoading").RenderActive);
		Assert.False(Element("LiveUpdate_Turns").RenderActive);
		// Seventy frames cover the manager's sync; the five frames from Tap alone are not checked
		// for it.
		EngineHost.Frames(70);
		Assert.False(Element("DialogLoading").RenderActive);
		Assert.True(Element("LiveUpdate_Turns").RenderActive);
		Assert.Equal("99", TestGame.Find("LiveUpdate_Turns").transform.Find("Number").GetComponent<CGuiTextBox>().Text);
		Tap("Back_Button");
		Assert.Equal(ERoom.TOURNAMENT, castle.getCurrentRoom());
		Tap("HotSeat");
		// HotSeat switches the game state and ends the castle.
		Assert.Equal(EGameState.MATCH_HOTSEAT, CGameManager.Instance.getCurrentState());
		Assert.NotNull(TestGame.Logic<CHotseatMatchLogic>());
		Assert.Null(TestGame.Logic<CCastleLogic>());
	}

	[Fact]
	public void TheLobbysCurrentMatchesOpenTheManagersMatch() { TestGame.Run(MatchesBody); }

	static void MatchesBody()
	{
		TestGame.Start();
		RoomScenes();
		Persistence().tutorialData.SetTutorialSceneVisited("TOURNAMENTONLINE", true);
		// Switching straight into the castle at the online room skips the lookout and the
		// tournament room.
		CGameManager.Instance.SwitchGameState(EGameState.CASTLE, new CCastleLogicParams { startingRoom = ERoom.TOURNAMENTONLINE });
		// The same 70 frames as in TournamentBody let the lobby sync before its button is tapped.
		EngineHost.Frames(70);
		Tap("Btn_Aktuelle Spiele");
		Assert.Equal(EGameState.MATCH_ONLINE_MP_ASYNC, CGameManager.Instance.getCurrentState());
		Assert.NotNull(TestGame.Logic<CGamecenterMatchLogic>());
		Assert.Null(TestGame.Logic<CCastleLogic>());
	}
}
