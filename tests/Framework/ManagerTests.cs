/*
 * Tests framework managers and GUI pieces with the same TestGame.Run harness: each body adds
 * managers, builds objects, steps frames through EngineHost and checks the results. The back-key
 * and free-screen tests follow input to buttons. The image test checks sprite scale, anchors and
 * letterbox reversal on a fixed 1280×720 screen. The scene test drives the device quality test
 * with fixed capture frame rates. BackLogic and EventRecorder collect what reaches them for the
 * assertions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// the framework's managers and GUI pieces that the game doesn't call: back button, images, scene, screen and dev managers
public class ManagerTests
{
	// a GUI logic that records its button releases
	class BackLogic : CLogicGui
	{
		public readonly List<string> m_released = new List<string>();
		/// <summary>
		/// The name must match the scene that BackBody builds with TestGame.Scene.
		/// </summary>
		public BackLogic() { GuiScene = "Scn_Back"; }
		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier) { m_released.Add(_Button.name); }
	}

	// on a screen root: the button events that reach it as engine messages
	class EventRecorder : MonoBehaviour
	{
		public readonly List<CStateObjects.EState> m_states = new List<CStateObjects.EState>();
		/// <summary>
		/// It is reached by method name, as engine messages are, so renaming it would stop it from
		/// recording.
		/// </summary>
		void OnGuiButtonEventMessage(SGuiButtonEventMessage aMessage) { m_states.Add(aMessage.eState); }
	}

	static void AddGuiManagers()
	{
		CDralaviaMasterManager.Instance.AddManager<CInputManager>("InputManager");
		CDralaviaMasterManager.Instance.AddManager<CGuiManager>("GuiManager");
		CDralaviaMasterManager.Instance.AddManager<CLogicManager>("LogicManager");
	}

	[Fact]
	public void TheBackKeyReleasesTheBackButton() { TestGame.Run(BackBody); }

	static void BackBody()
	{
		AddGuiManagers();
		// Btn_Back is given as a CGuiBackButton and Btn_Ok as a plain button. The final assertion
		// shows that only the back button answers Escape.
		TestGame.Scene("Scn_Back", "Btn_Back:CGuiBackButton", "Btn_Ok");
		BackLogic logic = CLogicManager.Instance.AddLogic<BackLogic>();
		EngineHost.Frames(3);
		// On each of two rounds, the count stays at its previous value while Escape is held and
		// rises by one only on key-up.
		for (int i = 1; i <= 2; i++)
		{
			EngineHost.KeyDown(KeyCode.Escape);
			EngineHost.Frames(2);
			Assert.Equal(i - 1, logic.m_released.Count);
			EngineHost.KeyUp(KeyCode.Escape);
			EngineHost.Frames(2);
			Assert.Equal(i, logic.m_released.Count);
		}
		Assert.Equal(new[] { "Btn_Back", "Btn_Back" }, logic.m_released);
	}

	[Fact]
	public void ImagesScaleToASizeKeepTheirAnchorAndReverseTheLetterBox() { TestGame.Run(ImageBody); }

	static void ImageBody()
	{
		// The screen size is fixed so that the letterbox numbers below are exact.
		EngineHost.SetScreenSize(1280, 720);
		CDralaviaMasterManager.Instance.AddManager<CGuiManager>("GuiManager");
		CGuiImage image = new GameObject("Image").AddComponent<CGuiImage>();
		CGuiImageSliced sliced = new GameObject("Sliced").AddComponent<CGuiImageSliced>();
		image.Size = new Vector2(200, 100);
		sliced.Size = new Vector2(60, 300);
		EngineHost.Frames(1);
		Assert.NotNull(image.Sprite);
		Assert.NotNull(sliced.SlicedSprite);
		// A sliced image holds only its sliced sprite and no plain tk2dSprite.
		Assert.Null(sliced.GetComponent<tk2dSprite>());

		// Width 200 scaled to 400 gives scale 2. Height 300 scaled to 150 gives scale 0.5.
		image.ScaleToHSize(400);
		sliced.ScaleToVSize(150);
		image.AlignH = CGuiElement.EAlignH.Left;
		sliced.AlignV = CGuiElement.EAlignV.Top;
		Assert.Equal(2f, image.Sprite.scale.x, 4);
		Assert.Equal(0.5f, sliced.SlicedSprite.scale.y, 4);
		// the anchor stays in element units: half the width and half the height, over the scale
		Assert.Equal(50f, image.Sprite.AnchorOffset.x, 4);
		Assert.Equal(-300f, sliced.SlicedSprite.AnchorOffset.y, 4);

		// on a 16:9 screen the 2:1 image grows by 16:9 over 4:3
		CGuiManager.ReverseLetterBox(image);
		// 1280 / 720 ≈ 1.7778, and 1.7778 / 1.3333 ≈ 1.3333, so scale 2 becomes about 2.667; y
		// must then match x.
		Assert.Equal(2f * (1280f / 720f) / 1.3333f, image.Sprite.scale.x, 3);
		Assert.Equal(image.Sprite.scale.x, image.Sprite.scale.y, 4);
		// a sliced image scales its sliced sprite: the 1:5 image grows by 16:9 over 4:3
		CGuiManager.ReverseLetterBox(sliced);
		// The same factor takes the sliced sprite from 0.5 to about 0.667.
		Assert.Equal(0.5f * (1280f / 720f) / 1.3333f, sliced.SlicedSprite.scale.y, 3);
	}

	static GameObject Effect(string aName)
	{
		GameObject effect = new GameObject(aName);
		// Every effect starts at rate 10, the full rate that the end of SceneBody expects back.
		effect.AddComponent<ParticleSystem>().emissionRate = 10f;
		return effect;
	}

	[Fact]
	public void TheFrameRateTestLowersThePerformanceIndexAndScalesEffectsByPriority() { TestGame.Run(SceneBody); }

	static void SceneBody()
	{
		CDralaviaMasterManager.Instance.AddManager<CSceneManager>("SceneManager");
		GameObject low = Effect("Low"), normal = Effect("Normal"), high = Effect("High");
		CSceneControl control = new GameObject("SceneControl").AddComponent<CSceneControl>();
		control.LowPrioEffects = new[] { low };
		control.NormalPrioEffects = new[] { normal };
		control.HighPrioEffects = new[] { high };
		EngineHost.Frames(1);
		// One frame is enough for the scene manager to pick up the new scene control.
		Assert.Same(control, CSceneManager.Instance.SceneControl);

		// a device at 18 fps: index 0.6
		Time.captureFramerate = 18;
		CSceneManager.Instance.StartDeviceQualityTest();
		EngineHost.Frames(100);
		Assert.Equal(0.6f, CSceneManager.Instance.CustomPerformanceIndex, 3);
		// From the same base of 10, lower-priority effects lose more: 6, then 7.32, then 8.
		Assert.Equal(6f, low.GetComponent<ParticleSystem>().emissionRate, 2);
		Assert.Equal(7.32f, normal.GetComponent<ParticleSystem>().emissionRate, 2);
		Assert.Equal(8f, high.GetComponent<ParticleSystem>().emissionRate, 2);

		// at 12 fps (index 0.4, below the minimum) the low effects are switched off
		Time.captureFramerate = 12;
		CSceneManager.Instance.StartDeviceQualityTest();
		EngineHost.Frames(70);
		Assert.Equal(0.4f, CSceneManager.Instance.CustomPerformanceIndex, 3);
		Assert.False(low.active);
		Assert.Equal(3.3f, normal.GetComponent<ParticleSystem>().emissionRate, 2);
		Assert.Equal(5f, high.GetComponent<ParticleSystem>().emissionRate, 2);

		// the scene's end gives its effects back their full rate
		CSceneManager.Instance.SceneControl = null;
		Assert.True(low.active);
		Assert.Equal(10f, low.GetComponent<ParticleSystem>().emissionRate, 2);
		Assert.Equal(10f, normal.GetComponent<ParticleSystem>().emissionRate, 2);
		Assert.Equal(10f, high.GetComponent<ParticleSystem>().emissionRate, 2);
	}

	[Fact]
	public void AScreenOfNoLogicIsUpdatedByTheScreenManager() { TestGame.Run(ScreenBody); }

	static void ScreenBody()
	{
		AddGuiManagers();
		CDralaviaMasterManager.Instance.AddManager<CScreenManager>("ScreenManager");
		// The screen belongs to no logic, so only the screen manager can pass its button events to
		// the recorder on its root.
		GameObject screen = CGuiCreator.CreateGuiScreen(null);
		EventRecorder recorder = screen.AddComponent<EventRecorder>();
		GameObject button = new GameObject("Btn_Free");
		button.transform.parent = screen.transform.Find("GuiNull");
		button.transform.localPosition = new Vector3(100, 50, 10);
		button.AddComponent<CGuiButton>();
		EngineHost.Frames(2);

		TestGame.Click(button);
		// A click is expected to produce a press, then a return to normal.
		Assert.Equal(new[] { CStateObjects.EState.STATE_PRESSED, CStateObjects.EState.STATE_NORMAL }, recorder.m_states);
	}

	[Fact]
	public void TheDevManagerShowsTheFrameRateAndItsTexts() { TestGame.Run(DevBody); }

	static void DevBody()
	{
		GameObject screen = CGuiCreator.CreateGuiScreen(null);
		// Depth 5 makes this the topmost screen, whose layer the FPS text is expected to take.
		screen.GetComponent<Camera>().depth = 5;
		tk2dFontData font = new GameObject("ArialFont").AddComponent<tk2dFontData>();
		CDralaviaMasterManager.Instance.AddManager<CDevManager>("DevManager");
		CGuiTextBox fps = TestGame.Find("FpsText").GetComponent<CGuiTextBox>();
		// drawn with the topmost screen, in the Arial font
		Assert.Equal(screen.layer, fps.gameObject.layer);
		Assert.Same(font, fps.m_TextMesh.font);

		// a full second of frames at 30 fps
		EngineHost.Frames(65);
		// The expected text uses ToString("F1") too, so it matches in any culture.
		Assert.Equal(30f.ToString("F1"), fps.Text);

		CDevManager.Instance.ShowOutputText("Half Res");
		Assert.Equal("Half Res", TestGame.Find("OutputText").GetComponent<GUIText>().text);
		// Turning the GUI off hides the error and output texts, but the FPS text stays enabled.
		CDevManager.Instance.GUIActive = false;
		Assert.True(fps.enabled);
		Assert.False(CDevManager.errorText.enabled);
		Assert.False(TestGame.Find("OutputText").GetComponent<GUIText>().enabled);

		// a text whose object is gone is built again
		Object.Destroy(TestGame.Find("ErrorText"));
		EngineHost.Frames(2);
		Assert.NotNull(CDevManager.errorText);
		Assert.Same(TestGame.Find("ErrorText"), CDevManager.errorText.gameObject);
	}
}
