using Schach_und_Matt;
using UnityEngine;
using Xunit;

// the tutorial: the library's introduction on the first play, its replay by
// the Help button, and the castle hall that ends it
public class TutorialTests
{
	// the rooms' scenes, the intro video's scene and the library with its markers
	static void Scenes()
	{
		CastleTests.RoomScenes();
		TestGame.Scene("VideoScene");
		TestGame.Scene("Scn_Library", "DialogOK:CSuMOkDialog", "DialogOK/DlgText:Text", "DialogYesNo:CSuMYesNoDialog", "DialogYesNo/DlgText:Text",
			"tut_00", "tut_01", "tut_02", "tut_03", "tut_04", "tut_05");
	}

	static CTutorialData Stored() { return CDralaviaMasterManager.Instance.Get<CPersistenceManager>().tutorialData; }

	static int Subtitle() { return TestGame.Find("SubtitleTextBox").GetComponent<CGuiTextComponent>().LocaId; }

	// the next line: the subtitle shown, and the marker the ring stands on (null: none)
	static void Next(int aSubtitle, string aMarker)
	{
		TestGame.Click("FastForward_Button");
		Assert.Equal(aSubtitle, Subtitle());
		Assert.Equal(aMarker != null, TestGame.Shown("Ring_Pressed"));
		if (aMarker != null)
			Assert.Equal(TestGame.Find(aMarker).transform.position.x, TestGame.Find("Ring_Pressed").transform.position.x, 3);
	}

	[Fact]
	public void TheFirstPlayIntroducesTheLibraryLineByLineTheHelpButtonReplaysItAndTheHallEndsTheIntro() { TestGame.Run(IntroBody); }

	static void IntroBody()
	{
		Scenes();
		TestGame.Start();
		TestGame.Click("Btn_Play");
		EngineHost.Frames(5);
		CCastleLogic castle = TestGame.Logic<CCastleLogic>();
		Assert.True(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.Equal(14000, Subtitle());
		Assert.True(TestGame.Shown("Subtitle"));
		Assert.False(TestGame.Shown("Back_Button"));
		Assert.False(TestGame.Shown("Help_Button"));
		for (int id = 14001; id <= 14005; id++)
			Next(id, null);
		for (int i = 0; i < 5; i++)
			Next(14020 + i, "tut_0" + i);
		Next(14025, "tut_04");
		Next(14026, "tut_04");
		Next(14027, null);
		Assert.False(TestGame.Shown("Back_Button"));
		// the way out is shown for the last line, and the ring stays on it when the lines are done
		Next(14028, "tut_05");
		Assert.True(TestGame.Shown("Back_Button"));
		Next(14028, "tut_05");
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.True(TestGame.Shown("Help_Button"));
		Assert.Equal(ETutorialState.STEP_01_LIBRARY, Stored().tutorialState);

		// the Help button replays the library's part of it
		TestGame.Click("Help_Button");
		Assert.True(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.Equal(14020, Subtitle());
		Assert.False(TestGame.Shown("Back_Button"));
		for (int i = 1; i < 5; i++)
			Next(14020 + i, "tut_0" + i);
		Next(14024, "tut_05");
		Assert.False(castle.tutorialLogic.IsTutorialActionSequencePlaying());

		// back in the hall the intro is done and stored, and the hall plays its own help
		TestGame.Click("Back_Button");
		EngineHost.Frames(5);
		Assert.Equal(ERoom.CASTLE_MAIN, castle.getCurrentRoom());
		CDralaviaMasterManager.Instance.Get<CPersistenceManager>().LoadTutorialData();
		Assert.Equal(ETutorialState.INTRODUCTION_COMPLETED, Stored().tutorialState);
		Assert.True(Stored().GetTutorialSceneVisited(ERoom.CASTLE_MAIN.ToString()));
		Assert.True(castle.tutorialLogic.IsTutorialActionSequencePlaying());
		Assert.Equal(14040, Subtitle());
		Assert.False(TestGame.Shown("Button_Scn_Down"));
		Assert.Null(TestGame.Logic<CLogicShowError>());
	}
}
