using System.Collections.Generic;
using Schach_und_Matt;
using SharpChess.Model;
using UnityEngine;
using Xunit;

// the matches and the chess rules they rest on, played through the board GUI
public class MatchTests
{
	const string START = "rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq - 0 1";

	// the random source of the game with fixed rolls: NextDouble gives the roll, Next(n) the last of n
	class Roll : System.Random
	{
		readonly double m_roll;
		public Roll(double aRoll) { m_roll = aRoll; }
		public override double NextDouble() { return m_roll; }
		public override int Next(int aCount) { return aCount - 1; }
	}

	// the board's prefabs and a match scene: the board in the middle (its layers at the board's
	// origin), the sidebar with its two live buttons beside it, the dialogs of each holder
	internal static void MatchScene(string aScene, string aSidebar, string[] aHolders, params string[] aMore)
	{
		TestGame.BoardPrefabs();
		string board = "Layer01_GUI@0,0/BoardImage@0,0", bar = "Layer01_GUI/" + aSidebar;
		List<string> specs = new List<string> { board + ":CSuMBoardGui,CGuiImage", board + "/Markers@0,0", board + "/Pieces@0,0", board + "/Circles@0,0",
			board + "/Highlights@0,0", bar + ":CSuMGameSidebar", bar + "/Left/PlayerWhite:CGuiImage", bar + "/Left/PlayerBlack:CGuiImage", bar + "/Right/PlayerWhite",
			bar + "/Right/PlayerBlack", bar + "/Btn_TakeBack", bar + "/Btn_Help", bar + "/Btn_GiveUpGame@-450,-300", bar + "/BackInGame@-450,300:CGuiButton",
			bar + "/TimeBG", bar + "/TimeText" };
		foreach (string holder in aHolders)
		{
			specs.AddRange(new[] { holder + "/DialogYesNo:CSuMYesNoDialog", holder + "/DialogYesNo/DlgText:Text", holder + "/DialogYesNo/Btn_DlgYes@-100,0",
				holder + "/DialogYesNo/Btn_DlgNo@100,0", holder + "/DialogOK:CSuMOkDialog", holder + "/DialogOK/DlgText:Text", holder + "/DialogOK/Btn_DlgOk",
				holder + "/DialogGiveUp:CSuMGiveUpDialog", holder + "/DialogGiveUp/DlgText:Text", holder + "/DialogGiveUp/Btn_GiveUp",
				holder + "/DialogGiveUp/Btn_Remis", holder + "/DialogGiveUp/Btn_Close", holder + "/DialogPromotion:CSuMPromotionDialog" });
			foreach (string piece in new[] { "Btn_Rook", "Btn_Queen", "Btn_Knight", "Btn_Bishop" })
			{
				specs.Add(holder + "/DialogPromotion/" + piece);
				foreach (string state in new[] { "/Normal/Black", "/Normal/White", "/Pressed/Black", "/Pressed/White" })
					specs.Add(holder + "/DialogPromotion/" + piece + state);
			}
		}
		specs.AddRange(aMore);
		TestGame.Scene(aScene, specs.ToArray());
	}

	// the computer's scenes: the captain's match scene (also the training match's) and the help overlay
	static void ComputerMatchScenes()
	{
		MatchScene("MatchCaptainScene", "GameSidebar", new[] { "DialogHolder" }, "DialogHolder/DialogPoints:CSuMScoreDialog", "DialogHolder/DialogPoints/DlgText:Text",
			"DialogHolder/DialogPoints/Btn_DlgOk", "DialogHolder/DialogPoints/Btn_Facebook", "DialogHolder/DialogFigures:CSuMFigureUnlockedDialog",
			"DialogHolder/DialogFigures/DlgText:Text", "DialogHolder/DialogFigures/Figure:CGuiImage", "DialogHolder/DialogFigures/Btn_DlgOk");
		TestGame.HudScenes();
	}

	// the name of the piece the board shows on a square, or null
	static string Shown(string aSquare)
	{
		Square square = Board.GetSquare(aSquare);
		Vector3 at = CSuMBoardGui.GetPixelPositionAtSquare(square.Rank, square.File);
		foreach (Transform piece in TestGame.Find("Pieces").transform)
			if (piece.GetComponent<CGuiButton>().RenderActive && piece.localPosition.x == at.x && piece.localPosition.y == at.y)
				return piece.name;
		return null;
	}

	// the number of pieces the board shows
	static int Visible()
	{
		int count = 0;
		foreach (Transform piece in TestGame.Find("Pieces").transform)
			if (piece.GetComponent<CGuiButton>().RenderActive)
				count++;
		return count;
	}

	static GameObject Child(string aParent, string aPath)
	{
		GameObject found = TestGame.Find(aParent);
		foreach (string name in aPath.Split('/'))
			found = CUnityUtils.FindGameObject(found, name);
		return found;
	}

	// the text a dialog shows
	static string Text(string aHolder, string aDialog)
	{
		return Child(aHolder, aDialog + "/DlgText").GetComponent<CGuiTextBox>().Text;
	}

	static string Loca(int aId, params object[] aArgs)
	{
		return CDralaviaLocaManager.GetInstance().Get(aId, aArgs);
	}

	static CMatchResultData Result()
	{
		return TestGame.Logic<CBoardLogic>().resultData;
	}

	// the hot-seat match from a stored position, as the tournament room's HotSeat button starts it
	static void Hotseat(string aFen)
	{
		PlayerPrefs.SetString(CHotseatMatchLogic.MATCH_SAVE_ID, aFen);
		CGameManager.Instance.SwitchGameState(EGameState.MATCH_HOTSEAT, null);
		EngineHost.Frames(5);
	}

	// the hot-seat match's scenes and those of the lookout it goes back to
	static void StartHotseat()
	{
		TestGame.Start();
		TestGame.HudScenes();
		TestGame.Scene("Scn_Lookout", "Ocean", "Button_Castle:CGuiButton", "Button_Tournament:CGuiButton", "loc_00", "loc_01", "loc_02");
		MatchScene("MatchHotseatScene", "GameSidebarWhite", new[] { "DialogWhiteHolder", "DialogBlackHolder" });
	}

	[Fact]
	public void HotseatPlaysTheLegalMovesOfTheSideToMoveAndResumesThePositionStoredOnLeaving() { TestGame.Run(HotseatBody); }

	static void HotseatBody()
	{
		StartHotseat();
		// the tournament room's HotSeat button, nothing stored yet
		CGameManager.Instance.SwitchGameState(EGameState.MATCH_HOTSEAT, null);
		EngineHost.Frames(5);
		Assert.Equal("Piece_White_Pawn", Shown("e2"));

		TestGame.Drag("e2", "e5");
		Assert.Equal(START, Fen.GetBoardPosition());
		Assert.Equal("Piece_White_Pawn", Shown("e2"));

		TestGame.Drag("e2", "e4");
		Assert.Same(Game.PlayerBlack, Game.PlayerToPlay);
		Assert.Equal("Piece_White_Pawn", Shown("e4"));
		Assert.Null(Shown("e2"));
		// not white's turn
		TestGame.Drag("d2", "d4");
		Assert.Equal("Piece_White_Pawn", Shown("d2"));
		TestGame.Drag("e7", "e5");
		Assert.Same(Game.PlayerWhite, Game.PlayerToPlay);
		Assert.Equal("Piece_Black_Pawn", Shown("e5"));

		string fen = Fen.GetBoardPosition();
		TestGame.Click("BackInGame");
		Assert.Null(TestGame.Logic<CHotseatMatchLogic>());
		Assert.Equal(fen, PlayerPrefs.GetString(CHotseatMatchLogic.MATCH_SAVE_ID));

		CGameManager.Instance.SwitchGameState(EGameState.MATCH_HOTSEAT, null);
		EngineHost.Frames(5);
		Assert.Equal(fen, Fen.GetBoardPosition());
		Assert.Equal("Piece_Black_Pawn", Shown("e5"));
		TestGame.Drag("g1", "f3");
		Assert.Equal("Piece_White_Knight", Shown("f3"));
		// a capture: the taken pawn leaves the board
		TestGame.Drag("d7", "d6");
		TestGame.Drag("f3", "e5");
		Assert.Equal(Piece.PieceNames.Knight, Board.GetSquare("e5").Piece.Name);
		Assert.Equal("Piece_White_Knight", Shown("e5"));
		Assert.Equal(31, Visible());
	}

	[Fact]
	public void CheckmateStalemateAndTheDrawRulesEndTheMatchWithTheirResult() { TestGame.Run(EndsBody); }

	static void EndsBody()
	{
		StartHotseat();
		// fool's mate: black wins, each side's dialog tells its own result
		Hotseat(START);
		TestGame.Drag("f2", "f3");
		TestGame.Drag("e7", "e5");
		TestGame.Drag("g2", "g4");
		TestGame.Drag("d8", "h4");
		Assert.Equal(EMatchResult.WIN, Result().result);
		Assert.Equal(Player.PlayerColourNames.Black, Result().winnerColor);
		Assert.Equal(EWinType.CHECK_MATE, Result().winType);
		Assert.Equal(Loca(7204), Text("DialogWhiteHolder", "DialogOK"));
		Assert.Equal(Loca(7205), Text("DialogBlackHolder", "DialogOK"));
		TestGame.Drag("e2", "e3");
		Assert.Equal("Piece_White_Pawn", Shown("e2"));

		// the draws the board claims for the side to move
		string[][] draws = {
			new[] { "7k/8/6K1/5Q2/8/8/8/8 w - - 0 1", "f5", "f7" },
			new[] { "k7/8/8/8/8/8/1p6/K7 w - - 0 1", "a1", "b2" },
			new[] { "k7/8/8/8/8/8/8/KR6 w - - 99 80", "b1", "b2" } };
		EDrawType[] types = { EDrawType.BLACK_STALE_MATE, EDrawType.INSUFFICIENT_MATERIAL, EDrawType.FIFTY_MOVE };
		for (int i = 0; i < draws.Length; i++)
		{
			Hotseat(draws[i][0]);
			Assert.Null(Result());
			TestGame.Drag(draws[i][1], draws[i][2]);
			Assert.Equal(EMatchResult.DRAW, Result().result);
			Assert.Equal(types[i], Result().drawType);
			Assert.Equal(Loca(7213), Text("DialogWhiteHolder", "DialogOK"));
			Assert.Equal(Loca(i == 0 ? 7214 : 7213), Text("DialogBlackHolder", "DialogOK"));
		}

		// the start position a third time
		Hotseat(START);
		foreach (string move in new[] { "g1f3", "g8f6", "f3g1", "f6g8", "g1f3", "g8f6", "f3g1" })
			TestGame.Drag(move.Substring(0, 2), move.Substring(2));
		Assert.Null(Result());
		TestGame.Drag("f6", "g8");
		Assert.Equal(EDrawType.THREE_MOVE_REPETITION, Result().drawType);
	}

	[Fact]
	public void CastlingMovesTheRookEnPassantTakesThePawnAndThePromotionDialogPicksThePiece() { TestGame.Run(SpecialMovesBody); }

	static void SpecialMovesBody()
	{
		StartHotseat();
		// the king may not pass the square f1 that the rook on f8 attacks; b1 is no square he passes
		Hotseat("1r3r2/4k3/8/8/8/8/8/R3K2R w KQ - 0 1");
		TestGame.Drag("e1", "g1");
		Assert.Equal("Piece_White_King", Shown("e1"));
		Assert.Equal("Piece_White_Rook", Shown("h1"));
		Assert.Same(Game.PlayerWhite, Game.PlayerToPlay);
		TestGame.Drag("e1", "c1");
		Assert.Equal("Piece_White_King", Shown("c1"));
		Assert.Equal("Piece_White_Rook", Shown("d1"));

		Hotseat("4k3/1P1p4/8/4P3/8/8/8/4K2R w K - 0 1");
		TestGame.Drag("e1", "g1");
		Assert.Equal("Piece_White_King", Shown("g1"));
		Assert.Equal("Piece_White_Rook", Shown("f1"));
		Assert.Null(Board.GetSquare("h1").Piece);

		TestGame.Drag("d7", "d5");
		TestGame.Drag("e5", "d6");
		Assert.Equal("Piece_White_Pawn", Shown("d6"));
		Assert.Null(Shown("d5"));
		Assert.Null(Board.GetSquare("d5").Piece);
		TestGame.Drag("e8", "d8");

		// the pawn waits on b7 for its owner's choice; the other side's dialog stays shut
		TestGame.Drag("b7", "b8");
		Assert.Same(Game.PlayerWhite, Game.PlayerToPlay);
		Assert.True(Child("DialogWhiteHolder", "DialogPromotion").GetComponent<CGuiElement>().RenderActive);
		Assert.False(Child("DialogBlackHolder", "DialogPromotion").GetComponent<CGuiElement>().RenderActive);
		TestGame.Click(Child("DialogWhiteHolder", "DialogPromotion/Btn_Knight"));
		Assert.False(Child("DialogWhiteHolder", "DialogPromotion").GetComponent<CGuiElement>().RenderActive);
		Assert.Equal(Piece.PieceNames.Knight, Board.GetSquare("b8").Piece.Name);
		Assert.Equal("Piece_White_Knight", Shown("b8"));
		Assert.Same(Game.PlayerBlack, Game.PlayerToPlay);
	}

	[Fact]
	public void InTrainingTheComputerAnswersWithItsMoveOrTakesItBackForARandomOne() { TestGame.Run(TrainingBody); }

	static void TrainingBody()
	{
		TestGame.Start();
		ComputerMatchScenes();
		// a roll over the random share: the engine's own move
		CRandom.instance = new Roll(0.99);
		// the library's Knight
		CGameManager.Instance.SwitchGameState(EGameState.MATCH_TRAINING, null);
		EngineHost.Frames(5);
		TestGame.Drag("e2", "e4");
		Moves legal = new Moves();
		Game.PlayerBlack.GenerateLegalMoves(legal);
		EngineHost.Frames(150);
		Move reply = Game.MoveHistory.Last;
		Assert.Equal(2, Game.MoveHistory.Count);
		Assert.Contains(legal, m => m.From == reply.From && m.To == reply.To);
		Assert.Equal("Piece_Black_" + reply.Piece.Name, Shown(reply.To.Name));
		Assert.Same(Game.PlayerWhite, Game.PlayerToPlay);
		Assert.True(TestGame.Logic<CBoardLogic>().boardGui.AllowWhiteToMove);

		// a roll under it: the engine's move is taken back and the last legal move played instead
		CRandom.instance = new Roll(0);
		TestGame.Drag("d2", "d4");
		legal = new Moves();
		Game.PlayerBlack.GenerateLegalMoves(legal);
		Move random = legal[legal.Count - 1];
		Piece[] before = new Piece[64];
		for (int i = 0; i < 64; i++)
			before[i] = Board.GetSquare(i % 8, i / 8).Piece;
		EngineHost.Frames(150);
		Assert.Equal(4, Game.MoveHistory.Count);
		Assert.Same(random.Piece, random.To.Piece);
		for (int i = 0; i < 64; i++)
		{
			Square square = Board.GetSquare(i % 8, i / 8);
			if (square != random.From && square != random.To)
				Assert.Same(before[i], square.Piece);
		}
		Assert.Same(Game.PlayerWhite, Game.PlayerToPlay);
	}

	[Fact]
	public void AWinOverTheGhostUnlocksTheCaptain() { TestGame.Run(GhostDefeatedBody); }

	static void GhostDefeatedBody()
	{
		TestGame.Start();
		ComputerMatchScenes();
		CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
		Assert.False(persistence.saveGameData.captainUnlocked);
		PlayerPrefs.SetString(CTrainingMatchLogic.MATCH_SAVE_ID, "k7/8/1K6/8/8/8/8/7R w - - 0 1");
		CGameManager.Instance.SwitchGameState(EGameState.MATCH_TRAINING, null);
		EngineHost.Frames(5);
		TestGame.Drag("h1", "h8");
		Assert.Equal(Loca(7205), Text("DialogHolder", "DialogOK"));
		persistence.LoadGame();
		Assert.True(persistence.saveGameData.captainUnlocked);
		Assert.Equal(-1, persistence.saveGameData.lastSeenCaptainLevelDrago);
	}

	[Fact]
	public void ACaptainMatchWonEndsWithTheFigureTheScoreAndTheEloChange() { TestGame.Run(CaptainBody); }

	static void CaptainBody()
	{
		TestGame.Start();
		ComputerMatchScenes();
		PlayerPrefs.SetString(CCaptainMatchLogic.MATCH_SAVE_ID, "k7/8/1K6/8/8/8/8/7R w - - 0 1");
		CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
		persistence.saveGameData.captainLevel = 14;
		// the captain room's Knight, here at level 5
		CGameManager.Instance.SwitchGameState(EGameState.MATCH_CAPTAIN, new CCaptainMatchLogicParams { difficultyLevel = 5 });
		EngineHost.Frames(5);
		// the gold figures' sprites (engine content)
		tk2dSprite figure = Child("DialogHolder", "DialogFigures/Figure").GetComponent<tk2dSprite>();
		figure.Collection = new GameObject("Figures").AddComponent<tk2dSpriteCollectionData>();
		figure.Collection.spriteNames = new[] { "PawnGold", "BishopGold", "KnightGold", "RookGold", "QueenGold", "KingGold" };
		TestGame.Drag("h1", "h8");
		Assert.Equal(Loca(7205), Text("DialogHolder", "DialogOK"));
		TestGame.Click(Child("DialogHolder", "DialogOK/Btn_DlgOk"));
		// the level won is stored and its figure, the 15th, shown
		persistence.LoadGame();
		Assert.Equal(15, persistence.saveGameData.captainLevel);
		Assert.Equal("QueenGold", figure.Collection.spriteNames[figure.spriteId]);
		TestGame.Click(Child("DialogHolder", "DialogFigures/Btn_DlgOk"));
		// the black pieces missing from the stored position count as taken (78), the king left as won (40)
		Assert.Equal(Loca(7281, 118), Text("DialogHolder", "DialogPoints"));
		TestGame.Click(Child("DialogHolder", "DialogPoints/Btn_DlgOk"));
		// 1000 against the captain's 1000 + 5 * 60: the win brings 120 - round(120 / (1 + 10^(300/400)))
		Assert.Equal(Loca(7289, 102, 1102), Text("DialogHolder", "DialogOK"));
		Assert.Equal(1102, persistence.playerScoreData.eloRating);
	}
}
