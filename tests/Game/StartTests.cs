/*
 * Starts the game through TestGame.Start or the scene loader, then checks which managers, data and
 * screen logics exist afterwards.
 */
using UnityEngine;
using Xunit;

// the start (player/): from scene index 1 to the main menu, and the expansion-file check of index 0
public class StartTests
{
	[Fact]
	public void FromIndexOneTheGameRegistersItsManagersAndShowsTheMainMenu() { TestGame.Run(MainMenuBody); }

	static void MainMenuBody()
	{
		TestGame.Start();
		Assert.NotNull(Schach_und_Matt.CLessonManager.Instance.GetRoomLessonData("chessbook"));
		Assert.NotNull(CDralaviaMasterManager.Instance.Get<Schach_und_Matt.CPersistenceManager>().saveGameData);
		// the device's language, its texts read in English where the files lack it
		Assert.NotNull(CDralaviaLocaManager.GetInstance().Language);
		Assert.DoesNotContain("#", CDralaviaLocaManager.GetInstance().Get(7302, 1));
		Assert.NotNull(TestGame.Logic<Schach_und_Matt.CGuiAchievementOverlay>());
		Assert.NotNull(TestGame.Logic<Schach_und_Matt.CMenuMain>());
		// No error-screen logic means the start went through without a failure.
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void WithoutItsSceneTheMainMenuFailsOnItsFirstElementAndTheErrorScreenShowsIt() { TestGame.Run(NoSceneBody); }

	static void NoSceneBody()
	{
		// Passing false leaves out the main menu's scene, so the menu starts and then fails,
		// bringing up the error screen.
		TestGame.Start(false);
		Assert.True(TestGame.Logic<Schach_und_Matt.CMenuMain>().m_bStarted);
		Assert.NotNull(TestGame.Logic<CLogicShowError>());
	}

	[Fact]
	public void FromIndexZeroThePlayerWaitsForTheExpansionFileThatTheLicenceServerRefuses() { TestGame.Run(ExpansionBody); }

	static void ExpansionBody()
	{
		// The scenes are registered by hand here, because TestGame.Start is not called.
		CPlayerHost.RegisterScenes();
		Application.LoadLevel(0);
		EngineHost.Frames(60);
		// After 60 frames the player is still on scene 0 and SuMGameInit has not appeared, since
		// it waits for the expansion file.
		Assert.Equal(0, Application.loadedLevel);
		Assert.Null(GameObject.Find("SuMGameInit"));
		Assert.Null(CGooglePlayDownloader.GetMainOBBPath(CGooglePlayDownloader.GetExpansionFilePath()));
	}
}
