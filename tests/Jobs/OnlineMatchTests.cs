using System.Reflection;
using Schach_und_Matt;
using Schach_und_Matt.Multiplayer;
using SharpChess.Model;
using UnityEngine;
using Xunit;

// the online turn-based match against the dummy manager that the game creates
public class OnlineMatchTests
{
	// The dummy never offers a draw: this listener, added before the match's, turns the next turn it
	// hands over into the opponent's offer, made on the position the player left instead of a move.
	class OfferingOpponent : IDralaviaEventListener
	{
		public string offerOn;

		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			MatchData turn = aEventData as MatchData;
			if (aEventId == CTurnBasedMultiplayerManager.EVENT_LOAD_MATCH_DATA_FINISHED && offerOn != null)
			{
				turn.type = MatchData.EMessageType.DRAW_OFFERED;
				turn.FEN = offerOn;
				offerOn = null;
			}
		}
	}

	// the match scene with what CGuiOnlineMatch and its sidebar look up, and the lobby it goes back to
	static void Scenes()
	{
		MatchTests.MatchScene("MatchOnlineScene", "GameSidebar", new[] { "DialogHolder" }, "PlayerWhiteText:Text", "PlayerBlackText:Text",
			"DialogHolder/DialogLoading:CSuMLoadingDialog", "DialogHolder/DialogLoading/DlgText:Text");
		TestGame.HudScenes();
		TestGame.Scene("Scn_Online", "DialogLoading:CSuMLoadingDialog", "DialogLoading/DlgText:Text", "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text",
			"LiveUpdate_Turns", "LiveUpdate_Turns/Number:Text");
	}

	static int Says(string aDialog) { return TestGame.Find(aDialog).transform.Find("DlgText").GetComponent<CGuiTextComponent>().LocaId; }

	static string Loca(int aId, params object[] aArgs) { return CDralaviaLocaManager.GetInstance().Get(aId, aArgs); }

	static string Text(string aDialog) { return TestGame.Find(aDialog).transform.Find("DlgText").GetComponent<CGuiTextBox>().Text; }

	static CSuMBoardGui Board() { return TestGame.Find("BoardImage").GetComponent<CSuMBoardGui>(); }

	// the frames until the manager's turn arrives: its two seconds, then the three of the load
	static void AwaitTurn()
	{
		EngineHost.Frames(65);
		Assert.Equal(Loca(7294), Text("DialogOK"));
		EngineHost.Frames(65 + 95);
	}

	[Fact]
	public void AMoveIsAnsweredAnOfferedDrawDeclinedAndGivingUpEndsTheMatchWithTheEloExchanged() { TestGame.Run(MatchBody); }

	static void MatchBody()
	{
		TestGame.Start();
		Scenes();
		CDralaviaMasterManager.Instance.Get<CPersistenceManager>().tutorialData.SetTutorialSceneVisited("TOURNAMENTONLINE", true);
		OfferingOpponent opponent = new OfferingOpponent();
		CTurnBasedMultiplayerManager.Instance.AddDralaviaEventListener(opponent);
		// the lobby's random game
		CTurnBasedMultiplayerManager.Instance.StartNormalMatchMaking();
		EngineHost.Frames(5);
		Assert.True(TestGame.Shown("DialogLoading"));
		Assert.Equal(7290, Says("DialogLoading"));
		EngineHost.Frames(95);
		Assert.False(TestGame.Shown("DialogLoading"));
		Assert.Equal(Loca(7293) + "\n" + Loca(7047) + ": " + Loca(7048), Text("DialogOK"));
		Assert.Equal("Local Player Name (" + Loca(7302, 1000) + ")", TestGame.Find("PlayerWhiteText").GetComponent<CGuiTextBox>().Text);
		Assert.True(Board().AllowWhiteToMove);
		TestGame.Click("Btn_DlgOk");
		Assert.False(TestGame.Shown("DialogOK"));

		// the move is sent; the opponent offers a draw instead of answering, which is declined
		TestGame.Drag("e2", "e4");
		Assert.False(Board().AllowWhiteToMove);
		Assert.Equal(7299, Says("DialogLoading"));
		opponent.offerOn = Fen.GetBoardPosition();
		AwaitTurn();
		Assert.True(TestGame.Shown("DialogYesNo"));
		Assert.Equal(7013, Says("DialogYesNo"));
		TestGame.Click("Btn_DlgNo");
		Assert.Equal(7210, Says("DialogOK"));
		TestGame.Click("Btn_DlgOk");
		// then it answers the move
		AwaitTurn();
		Assert.Same(Game.PlayerWhite, Game.PlayerToPlay);
		Assert.Equal(Piece.PieceNames.Pawn, SharpChess.Model.Board.GetSquare("e4").Piece.Name);
		Assert.NotEqual(opponent.offerOn, Fen.GetBoardPosition());
		Assert.True(Board().AllowWhiteToMove);
		TestGame.Click("Btn_DlgOk");

		// giving up: the opponent had no rating, so all 120 points go
		TestGame.Click("Btn_GiveUpGame");
		TestGame.Click("Btn_GiveUp");
		Assert.Equal(7057, Says("DialogYesNo"));
		TestGame.Click("Btn_DlgYes");
		EngineHost.Frames(65);
		Assert.Equal(EPlayerMatchOutcome.LOST, CTurnBasedMultiplayerManager.Instance.GetOutcomeForLocalPlayer());
		Assert.Equal(7206, Says("DialogOK"));
		TestGame.Click("Btn_DlgOk");
		Assert.Equal(Loca(7289, -120, 880), Text("DialogOK"));
		Assert.Equal(880, CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.eloRating);
		TestGame.Click("Btn_DlgOk");
		EngineHost.Frames(5);
		Assert.Null(TestGame.Logic<CGamecenterMatchLogic>());
		Assert.NotNull(TestGame.Logic<CTournamentOnlineRoomLogic>());
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void AnOpponentWhoseTimeRanOutLosesAndTheRatingCountsTheWin() { TestGame.Run(TimeBody); }

	static void TimeBody()
	{
		TestGame.Start();
		Scenes();
		CDralaviaMasterManager.Instance.Get<CPersistenceManager>().tutorialData.SetTutorialSceneVisited("TOURNAMENTONLINE", true);
		CTurnBasedMultiplayerManager.Instance.StartNormalMatchMaking();
		EngineHost.Frames(100);
		TestGame.Click("Btn_DlgOk");
		TestGame.Drag("e2", "e4");
		// the dummy keeps no clock: the opponent's timer runs out while it is to move
		object match = typeof(CDummyTurnBasedMultiplayerManager).GetField("m_match", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CTurnBasedMultiplayerManager.Instance);
		match.GetType().GetField("remotePlayersOutcome").SetValue(match, EPlayerMatchOutcome.TIME_EXPIRED);
		AwaitTurn();
		EngineHost.Frames(65);
		Assert.Equal(EPlayerMatchOutcome.WIN, CTurnBasedMultiplayerManager.Instance.GetOutcomeForLocalPlayer());
		Assert.Equal(7207, Says("DialogOK"));
		TestGame.Click("Btn_DlgOk");
		// a win over an opponent with no rating gains nothing, and loses nothing
		Assert.Equal(Loca(7289, 0, 1000), Text("DialogOK"));
		Assert.Equal(1000, CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.eloRating);
	}
}
