using Schach_und_Matt;
using UnityEngine;
using Xunit;

// the main menu's jobs: the sound options, reset profile, the first Play; the credits; the shop
public class MenuTests
{
	static CPersistenceManager Persistence { get { return CDralaviaMasterManager.Instance.Get<CPersistenceManager>(); } }

	[Fact]
	public void TheSoundTogglesMuteTheirCategoriesAndANewStartReadsThemFromThePreferences()
	{
		string folder = TestGame.NewFolder();
		TestGame.Run(TogglesBody, folder);
		TestGame.Run(TogglesReadBackBody, folder);
	}

	static void TogglesBody()
	{
		TestGame.Start();
		TestGame.Click("Btn_Options");
		TestGame.Click("Btn_Sound");
		// at its end "OptionsOut" sends the marker that opens the sound page
		EngineHost.Frames(30);
		TestGame.Find("Options").GetComponent<CGuiElement>().SendGuiEvent("MainOptionsOff");
		EngineHost.Frames(30);
		TestGame.Click("Btn_Audio");
		TestGame.Click("Btn_Music");
		TestGame.Click("Btn_Subtitle");
		Assert.True(CAudioManager.Instance.GetCategoryMute(AudioCategory.SFX));
		Assert.True(CAudioManager.Instance.GetCategoryMute(AudioCategory.SPEECH));
		Assert.True(CAudioManager.Instance.GetCategoryMute(AudioCategory.MUSIC));
		Assert.True(TestGame.Find("OffX_02").GetComponent<CGuiElement>().RenderActive);
	}

	static void TogglesReadBackBody()
	{
		TestGame.Start();
		Assert.True(CAudioManager.Instance.GetCategoryMute(AudioCategory.SFX));
		Assert.True(CAudioManager.Instance.GetCategoryMute(AudioCategory.SPEECH));
		Assert.True(CAudioManager.Instance.GetCategoryMute(AudioCategory.MUSIC));
		Assert.False(Persistence.preferencesData.SubtitlesEnabled);
		Assert.True(TestGame.Find("OffX_00").GetComponent<CGuiElement>().RenderActive);
	}

	[Fact]
	public void ResetProfileClearsTheStoredProgressOnYesAndKeepsItOnNo() { TestGame.Run(ResetBody); }

	static void ResetBody()
	{
		TestGame.Start();
		Persistence.saveGameData.captainLevel = 5;
		Persistence.SaveGame();
		Persistence.tutorialData.tutorialState = ETutorialState.STEP_01_LIBRARY;
		Persistence.SaveTutorialData();
		TestGame.Click("Btn_ResetGame");
		TestGame.Click("Btn_DlgNo");
		Persistence.LoadGame();
		Persistence.LoadTutorialData();
		Assert.Equal(5, Persistence.saveGameData.captainLevel);
		Assert.Equal(ETutorialState.STEP_01_LIBRARY, Persistence.tutorialData.tutorialState);
		TestGame.Click("Btn_ResetGame");
		TestGame.Click("Btn_DlgYes");
		Persistence.LoadGame();
		Persistence.LoadTutorialData();
		Assert.Equal(0, Persistence.saveGameData.captainLevel);
		Assert.Equal(ETutorialState.PRE_START, Persistence.tutorialData.tutorialState);
		Assert.False(TestGame.Find("DialogYesNo").GetComponent<CGuiElement>().RenderActive);
	}

	// a castle room's HUD and help overlay, and the room's dialogs
	static void CastleScenes(string aRoomScene)
	{
		TestGame.HudScenes();
		TestGame.Scene(aRoomScene, "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text", "DialogOK/Btn_DlgOk", "DialogYesNo:CSuMYesNoDialog", "DialogYesNo/DlgText:Text");
	}

	[Fact]
	public void TheFirstPlayShowsTheIntroVideoAndThenTheLibrary() { TestGame.Run(PlayBody); }

	static void PlayBody()
	{
		TestGame.Scene("VideoScene");
		CastleScenes("Scn_Library");
		TestGame.AchievementBoxScene();
		TestGame.Start();
		TestGame.Click("Btn_Play");
		EngineHost.Frames(5);
		Persistence.LoadTutorialData();
		Assert.Equal(ETutorialState.STEP_01_LIBRARY, Persistence.tutorialData.tutorialState);
		Assert.Null(TestGame.Logic<CVideoLogic>());
		Assert.NotNull(TestGame.Logic<CCastleLogic>());
		Assert.NotNull(TestGame.Logic<CLibraryRoomLogic>());
		Assert.Null(TestGame.Logic<CMenuLogic>());
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void TheCreditsShowTheCreditTextsAndCloseBackToTheMenu() { TestGame.Run(CreditsBody); }

	static void CreditsBody()
	{
		TestGame.Scene("Scn_Credits", "Text_Credits", "Btn_Back");
		TestGame.Start();
		CMenuMain menu = TestGame.Logic<CMenuMain>();
		TestGame.Click("Btn_Credits");
		Assert.NotNull(TestGame.Logic<CMenuCredits>());
		Assert.StartsWith("Credits\nGame design\n", TestGame.Find("Scn_Credits/GuiNull/Text_Credits").GetComponent<CGuiTextBox>().Text);
		TestGame.Click("Scn_Credits/GuiNull/Btn_Back");
		Assert.Null(TestGame.Logic<CMenuCredits>());
		Assert.Same(menu, TestGame.Logic<CMenuMain>());
	}

	[Fact]
	public void AfterTheCaptainsOutroTheCreditsCloseToTheMainMenu() { TestGame.Run(GameEndBody); }

	static void GameEndBody()
	{
		TestGame.Scene("Scn_Credits", "Text_Credits", "Btn_Back");
		CastleScenes("Scn_Captain");
		TestGame.Start();
		// the last captain level won: the captain's speech, then the outro dialog
		Persistence.saveGameData.captainUnlocked = true;
		Persistence.saveGameData.captainLevel = 16;
		Persistence.saveGameData.lastSeenCaptainLevelDrago = 15;
		CGameManager.Instance.SwitchGameState(EGameState.CASTLE, new CCastleLogicParams { startingRoom = ERoom.CAPTAIN });
		EngineHost.Frames(160);
		TestGame.Click("Scn_Captain/GuiNull/DialogOK/Btn_DlgOk");
		Assert.NotNull(TestGame.Logic<CMenuCredits>());
		TestGame.Click("Scn_Credits/GuiNull/Btn_Back");
		Assert.Null(TestGame.Logic<CMenuCredits>());
		Assert.Null(TestGame.Logic<CCastleLogic>());
		Assert.NotNull(TestGame.Logic<CMenuMain>());
	}

	[Fact]
	public void TheShopListsTheProductsTheBillingRefusesAPurchaseAndARestoreRestoresNothing() { TestGame.Run(ShopBody); }

	static void ShopBody()
	{
		TestGame.Scene("Scn_InApp", "InApp:CGuiElement,Animation[OptionsIn OptionsOut]", "InApp/InApp_Element", "InApp/InApp_Element/Btn_Buy",
			"InApp/InApp_Element/Btn_Buy/Text_Price", "InApp/InApp_Element/DescriptionTextTitle:Text", "InApp/InApp_Element/DescriptionText:Text",
			"DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text", "DialogOK/Btn_DlgOk", "DialogLoading:CSuMLoadingDialog", "DialogLoading/DlgText:Text",
			"DialogYesNo:CSuMYesNoDialog", "DialogYesNo/DlgText:Text", "DialogYesNo/Btn_DlgYes", "DialogYesNo/Btn_DlgNo", "Btn_Restore");
		TestGame.Start();
		TestGame.Click("Btn_Shop");
		Assert.NotNull(TestGame.Logic<CMenuShop>());
		CGuiTextComponent message = TestGame.Find("Scn_InApp/GuiNull/DialogOK/DlgText").GetComponent<CGuiTextComponent>();
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// without a network the shop lists nothing and closes on the connection dialog
			Assert.Equal(7344, message.LocaId);
			TestGame.Click("Scn_InApp/GuiNull/DialogOK/Btn_DlgOk");
			Assert.Null(TestGame.Logic<CMenuShop>());
			return;
		}
		Assert.Equal("gp1600ia1", TestGame.Find("DescriptionTextTitle").GetComponent<CGuiTextBox>().Text);
		Assert.Equal("0,99 €", TestGame.Find("Text_Price").GetComponent<CGuiTextBox>().Text);
		TestGame.Click("Btn_Buy");
		Assert.Equal(7288, message.LocaId);
		Assert.True(TestGame.Find("Scn_InApp/GuiNull/DialogOK").GetComponent<CGuiElement>().RenderActive);
		TestGame.Click("Scn_InApp/GuiNull/DialogOK/Btn_DlgOk");
		// the scene's restore button sends its name
		TestGame.Find("Btn_Restore").GetComponent<CGuiButton>().EventIdentifier = "Btn_Restore";
		TestGame.Click("Btn_Restore");
		TestGame.Click("Scn_InApp/GuiNull/DialogYesNo/Btn_DlgYes");
		Assert.Equal(7297, message.LocaId);
		Persistence.LoadPurchaseData();
		Assert.False(Persistence.purchaseData.IsPurchased("gp1600ia1"));
	}
}
