/*
 * Runs the framework through its game loop with xUnit. Most tests pass a body to TestGame.Run,
 * which registers managers on CDralaviaMasterManager, steps the engine with EngineHost.Frames and
 * then asserts on the resulting state. Helper managers, logics and listeners record what reaches
 * them into lists that the assertions read. The GUI tests share AddGuiManagers and the "Scn_Test"
 * scene, which must be registered before a logic that names it is added. The dispatcher,
 * delegate-listener and XML-parser tests run outside the loop and need no managers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dralavia.Xml;
using UnityEngine;
using Xunit;

// the framework: managers, logic, localisation, XML, audio, the GUI's click path and error screen
public class FrameworkTests
{
	/// <summary>
	/// Static and shared by both test managers, so it collects the ticks of every manager in one
	/// sequence; the entries are manager names, which is how the order assertion tells the managers
	/// apart.
	/// </summary>
	static readonly List<string> s_ticks = new List<string>();

	/// <summary>
	/// FirstManager and SecondManager have the same body, so the tick order can only come from the
	/// order they were added in.
	/// </summary>
	class FirstManager : CDralaviaManagerBase
	{
		protected override void OnUpdateManager(float aTimeElapsed) { s_ticks.Add(name); }
	}

	class SecondManager : CDralaviaManagerBase
	{
		protected override void OnUpdateManager(float aTimeElapsed) { s_ticks.Add(name); }
	}

	// a GUI logic that records its button releases
	class ClickLogic : CLogicGui
	{
		public readonly List<string> m_released = new List<string>();
		/// <summary>
		/// The scene name given here must match the one that RegisterTestScene registers, or the
		/// logic has no scene to load.
		/// </summary>
		public ClickLogic() { GuiScene = "Scn_Test"; }
		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier) { m_released.Add(_Button.name); }
	}

	class FailingLogic : CLogic
	{
		/// <summary>
		/// ErrorBody relies on this throw to bring up CLogicShowError.
		/// </summary>
		public override void OnStart() { throw new InvalidOperationException("start failed"); }
	}

	// the managers that the game registers for its GUI
	static void AddGuiManagers()
	{
		// The click and error paths need all three managers: input feeds the GUI's hit test, and
		// the logic manager holds the logics.
		CDralaviaMasterManager.Instance.AddManager<CInputManager>("InputManager");
		CDralaviaMasterManager.Instance.AddManager<CGuiManager>("GuiManager");
		CDralaviaMasterManager.Instance.AddManager<CLogicManager>("LogicManager");
	}

	// "Scn_Test": a screen as CGuiCreator builds it, named like its scene, with one button
	static void RegisterTestScene()
	{
		EngineHost.RegisterScene("Scn_Test", delegate
		{
			GameObject screen = CGuiCreator.CreateGuiScreen(null);
			// The screen is renamed to its scene's name because LogicBody asserts that name and
			// later looks it up with GameObject.Find to confirm that it is gone.
			screen.name = "Scn_Test";
			GameObject button = new GameObject("Btn_Test");
			// The button goes under the screen's "GuiNull" child, which CreateGuiScreen is
			// expected to create.
			button.transform.parent = screen.transform.Find("GuiNull");
			button.transform.localPosition = new Vector3(100, 50, 10);
			button.AddComponent<CGuiButton>();
		});
	}

	// records its events; on event 1 it dispatches event 2 and then adds a listener
	class Relay : IDralaviaEventListener
	{
		/// <summary>
		/// Only the relay that is given m_added also needs a dispatcher; the other relays only
		/// record.
		/// </summary>
		public CDralaviaEventDispatcher m_dispatcher;
		public Relay m_added;
		public readonly List<int> m_got = new List<int>();

		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			m_got.Add(aEventId);
			// Only the first relay reacts, so the nested dispatch and the add happen once, while
			// the outer dispatch of event 1 is still running.
			if (aEventId == 1 && m_added != null)
			{
				m_dispatcher.DispatchDralaviaEvent(2);
				m_dispatcher.AddDralaviaEventListener(m_added);
			}
		}
	}

	[Fact]
	public void AListenerAddedAfterANestedDispatchJoinsOnceTheOuterDispatchHasReachedEveryone()
	{
		CDralaviaEventDispatcher dispatcher = new CDralaviaEventDispatcher();
		Relay added = new Relay(), last = new Relay();
		Relay first = new Relay { m_dispatcher = dispatcher, m_added = added };
		dispatcher.AddDralaviaEventListener(first);
		dispatcher.AddDralaviaEventListener(last);
		// Trace: first gets 1 and dispatches 2 nested, so first and last both get 2; it then adds
		// `added`; the outer dispatch resumes and last gets 1. This gives first [1, 2] and last
		// [2, 1], and `added` gets nothing until event 3.
		dispatcher.DispatchDralaviaEvent(1);
		Assert.Equal(new[] { 1, 2 }, first.m_got);
		Assert.Equal(new[] { 2, 1 }, last.m_got);
		Assert.Empty(added.m_got);
		dispatcher.DispatchDralaviaEvent(3);
		Assert.Equal(new[] { 3 }, added.m_got);
	}

	[Fact]
	public void AnEventListenerIsAddedOnceAndRemovedAgain()
	{
		int calls = 0;
		Action listener = delegate { calls++; };
		Delegate evnt = null;
		CSuMUtils.AddEventListener(ref evnt, listener);
		// The second add of the same delegate must not subscribe it again, so one invoke counts
		// one call, and one remove leaves the event null.
		CSuMUtils.AddEventListener(ref evnt, listener);
		evnt.DynamicInvoke();
		Assert.Equal(1, calls);
		CSuMUtils.RemoveEventListener(ref evnt, listener);
		Assert.Null(evnt);
	}

	[Fact]
	public void ManagersAreTickedInTheOrderTheyWereAddedAndFoundByTheirBaseClass() { TestGame.Run(ManagersBody); }

	static void ManagersBody()
	{
		// Second is added before first, so the expected ["second", "first"] per frame shows that
		// add order, not name, sets the tick order. CFlurryAndroidManager adds nothing to s_ticks.
		CDralaviaMasterManager.Instance.AddManager<SecondManager>("second");
		CDralaviaMasterManager.Instance.AddManager<FirstManager>("first");
		CDralaviaMasterManager.Instance.AddManager<CFlurryAndroidManager>("FlurryManager");
		EngineHost.Frames(2);
		Assert.Equal(new[] { "second", "first", "second", "first" }, s_ticks);
		// The Android manager is found by asking for its base type. A manager type that was never
		// added yields null.
		Assert.IsType<CFlurryAndroidManager>(CDralaviaMasterManager.Instance.Get<CFlurryManager>());
		Assert.Null(CDralaviaMasterManager.Instance.Get<CPaymentManager>());
	}

	[Fact]
	public void ALogicLoadsItsSceneStartsWithItsScreenAndEndsWithIt() { TestGame.Run(LogicBody); }

	static void LogicBody()
	{
		AddGuiManagers();
		RegisterTestScene();
		ClickLogic logic = CLogicManager.Instance.AddLogic<ClickLogic>();
		EngineHost.Frames(3);
		Assert.True(logic.m_bStarted);
		CGuiScreen screen = Assert.Single(logic.GuiScreens);
		Assert.Equal("Scn_Test", screen.name);
		Assert.Same(logic, CLogicManager.Instance.GetLogicBySceneName("Scn_Test"));

		// Two frames after removal, both the logic and its scene's screen object must be gone.
		CLogicManager.Instance.RemoveLogic(logic);
		EngineHost.Frames(2);
		Assert.Null(CLogicManager.Instance.GetLogic<ClickLogic>());
		Assert.Null(GameObject.Find("Scn_Test"));

		// quitting while a logic's scene is still coming in ends
		CLogicManager.Instance.AddLogic<ClickLogic>();
		System.Threading.Thread quit = new System.Threading.Thread(EngineHost.Quit) { IsBackground = true };
		quit.Start();
		Assert.True(quit.Join(5000));
		Assert.Null(CLogicManager.Instance);
	}

	[Fact]
	public void AClickReachesTheLogicThroughInputHitTestAndScreen() { TestGame.Run(ClickBody); }

	static void ClickBody()
	{
		AddGuiManagers();
		RegisterTestScene();
		ClickLogic logic = CLogicManager.Instance.AddLogic<ClickLogic>();
		EngineHost.Frames(3);
		// The button's world position is projected through the logic's GUI camera, so the mouse
		// events below land on it.
		Vector3 at = logic.GuiScreens[0].GuiCamera.WorldToScreenPoint(GameObject.Find("Btn_Test").transform.position);

		// Press and release 300 pixels to the right miss the button, so no release is recorded.
		EngineHost.MouseDown(at.x + 300, at.y);
		EngineHost.MouseUp(at.x + 300, at.y);
		EngineHost.Frames(3);
		Assert.Empty(logic.m_released);

		EngineHost.MouseDown(at.x, at.y);
		// Holding the button over two frames records nothing; only the mouse-up counts as a
		// release.
		EngineHost.Frames(2);
		Assert.Empty(logic.m_released);
		EngineHost.MouseUp(at.x, at.y);
		EngineHost.Frames(3);
		Assert.Equal(new[] { "Btn_Test" }, logic.m_released);
	}

	[Fact]
	public void ALogicThatThrowsInOnStartOpensTheErrorScreen() { TestGame.Run(ErrorBody); }

	static void ErrorBody()
	{
		AddGuiManagers();
		CLogicManager.Instance.AddLogic<FailingLogic>();
		EngineHost.Frames(4);
		Assert.NotNull(CLogicManager.Instance.GetLogic<CLogicShowError>());
		// Exactly one text box exists, the one on the error screen.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(CGuiTextBox)));
		// a tap closes it
		EngineHost.MouseDown(10, 10);
		EngineHost.MouseUp(10, 10);
		EngineHost.Frames(3);
		Assert.Null(CLogicManager.Instance.GetLogic<CLogicShowError>());
	}

	[Fact]
	public void LocaTextsComeFromTheXmlFilesFormattedWithTheirArguments() { TestGame.Run(LocaBody); }

	static void LocaBody()
	{
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chesssystem.xml");
		CDralaviaLocaManager.GetInstance().Language = "eng";
		// The expected text is the file's raw English entry with {0} filled by string.Format, so
		// the manager must format its arguments the same way; the Contains check confirms that
		// 1234 appears at all.
		Assert.Equal(string.Format(RawText("Xml/loc_chesssystem", 7302), 1234), CDralaviaLocaManager.GetInstance().Get(7302, 1234));
		Assert.Contains("1234", CDralaviaLocaManager.GetInstance().Get(7302, 1234));
		// Id 1 is expected to come back as "#" followed by the id.
		Assert.Equal("#1", CDralaviaLocaManager.GetInstance().Get(1));
		// a language that the file does not hold reads the English texts
		CDralaviaLocaManager.GetInstance().Language = "ger";
		// The language setting keeps the requested value even though the texts fall back to
		// English.
		Assert.Equal("ger", CDralaviaLocaManager.GetInstance().Language);
		Assert.Equal(string.Format(RawText("Xml/loc_chesssystem", 7302), 1234), CDralaviaLocaManager.GetInstance().Get(7302, 1234));
	}

	// a text of the file as it stands, read with the framework's parser
	static string RawText(string aResource, int aId)
	{
		// Reads the resource with the framework's own parser and returns the first "eng" child of
		// the first "text" element whose id attribute equals aId's string form, or null if no id
		// matches.
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(((TextAsset)Resources.Load(aResource, typeof(TextAsset))).text);
		foreach (XmlNode text in doc.DocumentElement.GetElementsByTagName("text"))
			if (((XmlElement)text).GetAttribute("id") == aId.ToString())
				return ((XmlElement)text).GetElementsByTagName("eng")[0].Text;
		return null;
	}

	[Fact]
	public void XmlParserReadsLocaAndLessonShapes()
	{
		XmlDocument doc = new XmlDocument();
		// The input covers an XML declaration, a comment, nesting, self-closing elements,
		// attributes with spaces and entity escapes.
		doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<lesson id=\"rook\" titleLoca=\"8000\">\n  <!-- a note -->\n  <sublesson titleLoca=\"8001\">\n    <teach><board fen=\"8/8/8/8/3R4/8/8/8 w - - 0 1\"/>\n      <promptText loca=\"8002\"/></teach>\n    <train><level><task><promptMove correct=\"d4d8\"><onMove move=\"*\"/></promptMove></task></level></train>\n  </sublesson>\n  <text id=\"7\"><eng>A &amp; B &lt;{0}&gt;</eng></text>\n</lesson>");
		XmlElement root = doc.DocumentElement;
		Assert.Equal("lesson", root.Name);
		Assert.Equal("rook", root.GetAttribute("id"));
		// A count of 2 (sublesson and text) means the comment and the whitespace between elements
		// are not counted as child nodes.
		Assert.Equal(2, root.ChildNodes.Count);
		XmlElement teach = (XmlElement)root.GetElementsByTagName("teach")[0];
		Assert.Equal(new[] { "board", "promptText" }, teach.ChildNodes.ConvertAll(n => n.Name));
		Assert.Equal("8/8/8/8/3R4/8/8/8 w - - 0 1", ((XmlElement)teach.ChildNodes[0]).GetAttribute("fen"));
		Assert.Equal("*", ((XmlElement)root.GetElementsByTagName("onMove")[0]).GetAttribute("move"));
		// The entities are decoded: &amp;, &lt; and &gt; become &, < and >.
		Assert.Equal("A & B <{0}>", root.GetElementsByTagName("eng")[0].Text);
		Assert.False(((XmlElement)teach.ChildNodes[0]).HasAttribute("loca"));
		// HasAttribute reports a missing attribute as false, while GetAttributeSafe throws for it.
		Assert.ThrowsAny<Exception>(delegate { ((XmlElement)teach.ChildNodes[0]).GetAttributeSafe("loca"); });
	}

	[Fact]
	public void AudioCategoryVolumeAndMuteAreKeptThroughSerialize() { TestGame.Run(AudioBody); }

	static void AudioBody()
	{
		CAudioManager audio = CDralaviaMasterManager.Instance.AddManager<CAudioManager>("AudioManager");
		audio.SetCategoryVolume(AudioCategory.MUSIC, 0.25f);
		audio.ToggleCategoryMute(AudioCategory.SFX);
		MemoryStream stored = new MemoryStream();
		audio.Serialize(stored);

		// Both settings are changed after serializing, so the checks below can show that
		// DeSerialize restores them.
		audio.SetCategoryVolume(AudioCategory.MUSIC, 1f);
		audio.ToggleCategoryMute(AudioCategory.SFX);
		Assert.False(audio.GetCategoryMute(AudioCategory.SFX));
		stored.Position = 0;
		audio.DeSerialize(stored);
		Assert.True(audio.GetCategoryMute(AudioCategory.SFX));
		// MUSIC only had its volume changed and was never muted.
		Assert.False(audio.GetCategoryMute(AudioCategory.MUSIC));
		MemoryStream again = new MemoryStream();
		audio.Serialize(again);
		// Music was set back to 1 before deserializing, so identical bytes also show that the 0.25
		// volume came back.
		Assert.Equal(stored.ToArray(), again.ToArray());
		// Play reports false for a name it has no sound for.
		Assert.False(audio.Play("no_such_sound"));
	}
}
