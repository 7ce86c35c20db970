using System;
using System.IO;
using MelveLio;
using Schach_und_Matt;
using SimpleJSON;
using UnityEngine;
using Xunit;

// the records: achievements with their overlay and Facebook share, the highscore and figure
// boxes, stored data, the error screen, tracking and cross promotion, with their offline stand-ins
public class RecordsTests
{
	static CPersistenceManager Stored { get { return CDralaviaMasterManager.Instance.Get<CPersistenceManager>(); } }

	// what the game and the stand-ins log while the action runs
	static string Logged(Action aAction)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { aAction(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	static string Text(string aName) { return TestGame.Find(aName).GetComponent<CGuiTextBox>().Text; }

	// the boxes that the library's Btn_Ranking and Btn_Figures add (AddLogic, as the tests do)
	static void BoxScenes()
	{
		TestGame.Scene("Scn_HighscoreBox", "HighscoreBox:CGuiElement,Animation[FiguresAnimOut]", "TextName:Text", "LightTitle", "TextEloScore:Text", "TextHighscore:Text");
		TestGame.Scene("Scn_ChessBox", "ChessBox:CGuiElement,Animation[FiguresAnimOut]", "PawnGold_00", "PawnGold_02", "PawnGold_03", "KingGold");
	}

	static int StoredSteps(string aAchievementId)
	{
		JSONNode achievements = JSON.Parse(PlayerPrefs.GetString("score"))["achievements"];
		for (int i = 0; i < achievements.Count; i++)
			if (achievements[i]["identifier"].Value == aAchievementId)
				return achievements[i]["counter"].AsInt;
		return -1;
	}

	[Fact]
	public void AStepIsStoredTheCompletionShowsTheOverlayAndItsShareEndsAtTheCancelledFacebookLogin() { TestGame.Run(AchievementBody); }

	static void AchievementBody()
	{
		TestGame.Start();
		CSuMAchievementDialog dialog = TestGame.Find("DialogAchievement").GetComponent<CSuMAchievementDialog>();
		CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_EIGHT_PIECES, 1);
		CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_RANDOM_GAME, 1);
		EngineHost.Frames(2);
		Assert.Equal(1, StoredSteps(CSuMConstants.ACH_ID_EIGHT_PIECES));
		Assert.Equal(0, StoredSteps(CSuMConstants.ACH_ID_RANDOM_GAME));
		Assert.False(dialog.RenderActive);

		CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_EIGHT_PIECES, 7);
		EngineHost.Frames(2);
		Assert.Equal(8, StoredSteps(CSuMConstants.ACH_ID_EIGHT_PIECES));
		Assert.True(dialog.RenderActive && dialog.Enabled);
		Assert.Equal("Half a Set", Text("AchNameText"));
		Assert.False(CSocialGamingManager.Instance.IsAuthenticated);

		string log = Logged(delegate { TestGame.Click("Btn_Facebook"); });
		Assert.False(dialog.RenderActive);
		Assert.Contains("FacebookAndroid login: cancelled", log);
		Assert.Contains("OnPublishAchievementComplete: False", log);
	}

	[Fact]
	public void TheHighscoreBoxShowsEloAndRankTitleAndTheFigureBoxTheCaptainsGoldFigures() { TestGame.Run(BoxesBody); }

	static void BoxesBody()
	{
		TestGame.Start();
		BoxScenes();
		Stored.playerScoreData.eloRating = 1260;
		Stored.saveGameData.captainLevel = 3;
		CLogicManager.Instance.AddLogic<CGuiHighscoreBox>();
		CLogicManager.Instance.AddLogic<CGuiChessBox>();
		EngineHost.Frames(3);
		Assert.Equal("Elo: 1260", Text("TextEloScore"));
		Assert.Equal("Squire", Text("TextName"));
		Assert.True(TestGame.Shown("PawnGold_00") && TestGame.Shown("PawnGold_02"));
		Assert.False(TestGame.Shown("PawnGold_03") || TestGame.Shown("KingGold"));
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void ProgressIsReadBackAfterANewStartAndACorruptBlockFallsBackToItsSavedDefaults()
	{
		string folder = TestGame.NewFolder();
		TestGame.Run(SaveBody, folder);
		TestGame.Run(LoadBody, folder);
	}

	static void SaveBody()
	{
		TestGame.Start();
		Stored.saveGameData.GetLessonProgress("rook").SetSublessonProgress(2, 3);
		Stored.saveGameData.captainLevel = 4;
		Stored.SaveGame();
		Stored.playerScoreData.accumulatedScore = 77;
		Stored.SavePlayerScoreData();
		PlayerPrefs.SetString("score", "{\"elo\":\"1300\",\"score\":");
	}

	static void LoadBody()
	{
		TestGame.Start();
		Assert.Equal(3, Stored.saveGameData.GetLessonProgress("rook").GetSublessonProgress(2));
		Assert.Equal(0, Stored.saveGameData.GetLessonProgress("rook").GetSublessonProgress(1));
		Assert.Equal(4, Stored.saveGameData.captainLevel);
		Assert.Equal(1000, Stored.playerScoreData.eloRating);
		Assert.Equal(0, Stored.playerScoreData.accumulatedScore);
		Assert.Equal("1000", JSON.Parse(PlayerPrefs.GetString("score"))["elo"].Value);
	}

	[Fact]
	public void AGameLogicThatThrowsShowsTheErrorScreenUntilATapThenTheGameGoesOn() { TestGame.Run(ErrorBody); }

	static void ErrorBody()
	{
		TestGame.Start();
		// a font, as the GUI scenes bring one: the error screen writes its text with the first it finds
		new GameObject("Font").AddComponent<tk2dFontData>();
		// the figure box without its scene fails on its first element
		CLogicManager.Instance.AddLogic<CGuiChessBox>();
		EngineHost.Frames(3);
		Assert.NotNull(TestGame.Logic<CLogicShowError>());
		Assert.Contains(typeof(NullReferenceException).FullName, TestGame.Find("GuiTextBox").GetComponent<CGuiTextBox>().m_TextMesh.text);
		BoxScenes();
		CLogicManager.Instance.AddLogic<CGuiHighscoreBox>();
		EngineHost.Frames(2);
		Assert.Null(TestGame.Logic<CGuiHighscoreBox>());

		EngineHost.MouseDown(10, 10);
		EngineHost.MouseUp(10, 10);
		EngineHost.Frames(3);
		Assert.Null(TestGame.Logic<CLogicShowError>());
		CLogicManager.Instance.AddLogic<CGuiHighscoreBox>();
		EngineHost.Frames(3);
		Assert.True(TestGame.Logic<CGuiHighscoreBox>().m_bStarted);
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void OfflineTrackingReachesFlurryAndFailsItsAnalyticsRequestAndCrossPromotionShowsNoBanners() { TestGame.Run(OfflineBody); }

	static void OfflineBody()
	{
		string log = Logged(delegate { TestGame.Start(); });
		Assert.Contains("Flurry: start session", log);
		Assert.Contains("GoogleAnalytics WWW-Error: Could not resolve host: www.google-analytics.com", log);
		Assert.Equal("FAILED", CCrossPromotionManager.Instance.GetStateText());

		log = Logged(delegate { TestGame.Click("Btn_Renvefen"); EngineHost.Frames(3); });
		Assert.Contains("Flurry: event", log);
		Assert.Contains("Renvefen", CGoogleAnalyticsManager.Instance.GetLastRequest());
		Assert.Contains("GoogleAnalytics WWW-Error", log);
		Assert.DoesNotContain("Application.OpenURL", log);
		Assert.Equal(0, CCrossPromotionManager.Instance.m_iNumCrossPictures);
		Assert.False(TestGame.Shown("PromoPlane_00"));
		Assert.True(TestGame.Find("Btn_Renvefen").GetComponent<CGuiButton>().Enabled);
	}
}
