using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;

// Starts the game as the player does. Each run gets fresh copies of the game's assemblies, as a
// new process would (the game keeps state in statics), and its own PlayerPrefs folder.
public static class TestGame
{
	sealed class Fresh : AssemblyLoadContext
	{
		readonly string m_dir;

		public Fresh(string aDir) : base(true) { m_dir = aDir; }

		protected override Assembly Load(AssemblyName aName)
		{
			string path = Path.Combine(m_dir, aName.Name + ".dll");
			bool shared = aName.Name.StartsWith("xunit") || aName.Name.StartsWith("System") || aName.Name.StartsWith("Microsoft");
			return !shared && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}

	// runs a static test body in a fresh load of the game, with the given PlayerPrefs folder
	public static void Run(Action aBody, string aPrefsFolder = null)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", aPrefsFolder ?? NewFolder());
		string dir = Path.GetDirectoryName(typeof(TestGame).Assembly.Location);
		Fresh context = new Fresh(dir);
		try
		{
			Assembly tests = context.LoadFromAssemblyPath(typeof(TestGame).Assembly.Location);
			MethodInfo body = tests.GetType(aBody.Method.DeclaringType.FullName).GetMethod(aBody.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			body.Invoke(null, null);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			context.Unload();
		}
	}

	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "sum-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// the player's start from scene index 1 with the GUI scenes that every start shows (the main
	// menu's unless told), then a few frames
	public static void Start(bool aMainMenuScene = true)
	{
		CPlayerHost.RegisterScenes();
		Scene("Scn_Background");
		Scene("Scn_AchievementOverlay", "OverlayRoot/DialogAchievement:CSuMAchievementDialog", "OverlayRoot/DialogAchievement/AchNameText:Text",
			"OverlayRoot/DialogAchievement/AchDescText:Text", "OverlayRoot/DialogAchievement/Btn_DlgClose", "OverlayRoot/DialogAchievement/Btn_Facebook");
		Scene(aMainMenuScene ? "Scn_Main" : "Scn_Absent", "LiveUpdate", "LiveUpdate/Number:Text", "Text_AppGiveAway", "Text_Credits", "Text_Feedback", "Text_Kontakt",
			"Text_ResetGame", "Text_Sound", "Btn_Feedback", "Btn_AppGiveAway", "Btn_Renvefen", "Options:CGuiElement,Animation[OptionsIn OptionsOut]",
			"Options/Options_Sound", "Options/Options_Main", "Main", "OffX_00", "OffX_01", "OffX_02", "Btn_Cheat", "OffX_Cheat",
			"DialogYesNo:CSuMYesNoDialog", "DialogYesNo/DlgText:Text", "DialogYesNo/Btn_DlgYes", "DialogYesNo/Btn_DlgNo", "title:CGuiImage,tk2dSprite",
			"Main/Btn_Play", "Main/Btn_Options", "Btn_Back", "Btn_Facebook", "Options/Options_Main/Btn_Sound", "Options/Options_Sound/Btn_Audio",
			"Options/Options_Sound/Btn_Music", "Options/Options_Sound/Btn_Subtitle", "Btn_Kontakt", "Btn_ResetGame", "Btn_Credits", "Btn_Shop");
		Scene("CrossPromotionScene", "ScrollArea:CCCGuiScrollAreaVertical", "OffScreen/PromoElement", "OffScreen/PromoElement/PromoPlane", "OffScreen/PromoElement/PromoButton:CGuiButton",
			"Back_Button:CGuiButton", "PromoPlane_00");
		Application.LoadLevel(1);
		EngineHost.Frames(5);
	}

	// a castle room's HUD and the tutorial's help overlay
	public static void HudScenes()
	{
		Scene("Menu_HUD", "Back_Button:CGuiButton", "Help_Button:CGuiButton");
		Scene("HelpScene", "FastForward_Button:CGuiButton", "Ring_Pressed:CGuiElement,Animation[RingIdle]", "SubtitleTextBox:Text", "Subtitle", "Background");
	}

	// the library's achievement box
	public static void AchievementBoxScene()
	{
		Scene("Scn_AchievementBox", "ScrollArea:CCCGuiScrollAreaVertical", "AchievementBox:CGuiElement,Animation[FiguresAnimIn FiguresAnimOut]",
			"AchievementEntry:CSuMAchievementBoxEntry", "AchievementEntry/TextAchievementTitle:Text", "AchievementEntry/TextAchievementDesc:Text",
			"AchievementEntry/Achievement_Done", "BtnDummy_FocusCatcher", "BtnDummy_FocusCatcher2");
	}

	// The next free place on the 1024x768 GUI: every element built here gets its own, so a click
	// hits one element only.
	static int s_cell;

	/// <summary>
	/// Registers a GUI scene as the engine would load it: a root named like the scene with its
	/// screen and camera (as CGuiCreator builds one) and "GuiNull", and below it one element a spec,
	/// "Path/To/Name[:Type,Type...]" (a step "Name@x,y" is placed at x,y instead of the next free place). A name alone (and a new step of a path) is a CGuiElement, "Btn_..." a CGuiButton,
	/// "Text_..." or the type "Text" a text box; "Animation[A B]" holds the clips A and B (a second each).
	/// </summary>
	public static void Scene(string aName, params string[] aElements)
	{
		EngineHost.RegisterScene(aName, delegate
		{
			GameObject screen = CGuiCreator.CreateGuiScreen(null);
			screen.name = aName;
			foreach (string spec in aElements)
			{
				string[] parts = spec.Split(':');
				Transform parent = screen.transform.Find("GuiNull");
				string[] path = parts[0].Split('/');
				for (int i = 0; i < path.Length; i++)
				{
					string[] step = path[i].Split('@');
					Transform child = parent.Find(step[0]);
					if (child == null)
					{
						child = new GameObject(step[0]).transform;
						child.parent = parent;
						string[] at = step.Length > 1 ? step[1].Split(',') : null;
						child.position = at != null ? new Vector3(float.Parse(at[0]), float.Parse(at[1]), 0) : new Vector3(-480 + 64 * (s_cell % 16), 352 - 64 * (s_cell / 16 % 12), 0);
						s_cell++;
						if (i < path.Length - 1)
							Add(child.gameObject, "CGuiElement");
					}
					parent = child;
				}
				string name = parent.name;
				string types = parts.Length > 1 ? parts[1] : name.StartsWith("Btn_") ? "CGuiButton" : name.StartsWith("Text_") ? "Text" : "CGuiElement";
				foreach (string type in types.Split(','))
					Add(parent.gameObject, type);
				CGuiElement element = parent.GetComponent<CGuiElement>();
				if (element != null)
					element.Size = new Vector2(48, 48);
			}
		});
	}

	static void Add(GameObject aObject, string aType)
	{
		if (aType == "Text")
		{
			aObject.AddComponent<tk2dTextMesh>();
			aObject.AddComponent<CGuiTextBox>();
			aObject.AddComponent<CGuiTextComponent>();
			return;
		}
		if (aType.StartsWith("Animation["))
		{
			Animation animation = aObject.AddComponent<Animation>();
			foreach (string clip in aType.Substring(10).TrimEnd(']').Split(' '))
				animation.AddClip(new AnimationClip { length = 1f }, clip);
			return;
		}
		foreach (Assembly assembly in new[] { typeof(CLogic).Assembly, typeof(GameObject).Assembly, typeof(tk2dSprite).Assembly })
			foreach (Type type in assembly.GetTypes())
				if (type.Name == aType)
				{
					aObject.AddComponent(type);
					return;
				}
		throw new ArgumentException("no component type " + aType);
	}

	// the one object of that name
	public static GameObject Find(string aName)
	{
		GameObject found = GameObject.Find(aName);
		if (found == null)
			throw new ArgumentException("no object " + aName);
		return found;
	}

	// whether the element of that name is shown
	public static bool Shown(string aName) { return Find(aName).GetComponent<CGuiElement>().RenderActive; }

	// a tap on the element of that name, as a finger gives it: down, a frame, up, a few frames
	public static void Click(string aName) { Click(Find(aName)); }

	public static void Click(GameObject element)
	{
		Vector3 at = CGuiElement.GetScreen(element).GuiCamera.WorldToScreenPoint(element.transform.position);
		EngineHost.MouseDown(at.x, at.y);
		EngineHost.Frames(2);
		EngineHost.MouseUp(at.x, at.y);
		EngineHost.Frames(3);
	}

	/// <summary>
	/// Registers the prefab "Prefabs/" + aName: a root of the given type (80 wide) with its
	/// animation clip, and children that are images with a sprite.
	/// </summary>
	public static void Prefab(string aName, Type aRoot, string aClip, params string[] aImages)
	{
		EngineHost.RegisterPrefab("Prefabs/" + aName, delegate
		{
			GameObject root = new GameObject(aName);
			((CGuiElement)root.AddComponent(aRoot)).Size = new Vector2(80, 80);
			if (aClip != null)
				root.AddComponent<Animation>().AddClip(new AnimationClip { length = 1f }, aClip);
			foreach (string image in aImages)
			{
				GameObject child = new GameObject(image);
				child.transform.parent = root.transform;
				child.AddComponent<CGuiImage>();
				child.AddComponent<tk2dSprite>();
			}
			return root;
		});
	}

	// the prefabs that the board (CSuMBoardGui) builds its squares from
	public static void BoardPrefabs()
	{
		Prefab("PieceElement", typeof(CGuiButton), "PieceGlowAnim", "Normal");
		Prefab("MarkerElement", typeof(CGuiElement), "FieldMarkerAnim", "Red", "Green");
		Prefab("CircleElement", typeof(CGuiElement), "FieldCircleAnim", "Normal");
		Prefab("HighlightElement", typeof(CGuiElement), null, "Normal");
	}

	// the screen point of a square's centre on the board
	public static Vector3 Square(string aSquare)
	{
		SharpChess.Model.Square square = SharpChess.Model.Board.GetSquare(aSquare);
		Transform pieces = Find("Pieces").transform;
		Vector3 world = pieces.TransformPoint(CSuMBoardGui.GetPixelPositionAtSquare(square.Rank, square.File));
		return CGuiElement.GetScreen(pieces.gameObject).GuiCamera.WorldToScreenPoint(world);
	}

	// a finger drags the piece of one square onto another: down, moved while held, up
	public static void Drag(string aFrom, string aTo)
	{
		Vector3 from = Square(aFrom), to = Square(aTo);
		EngineHost.MouseDown(from.x, from.y);
		EngineHost.Frames(2);
		EngineHost.MouseDown(to.x, to.y);
		EngineHost.Frames(2);
		EngineHost.MouseUp(to.x, to.y);
		EngineHost.Frames(3);
	}

	// the logic of that type that the game runs now, or null
	public static T Logic<T>() where T : CLogic
	{
		return CLogicManager.Instance.GetLogic<T>();
	}
}
