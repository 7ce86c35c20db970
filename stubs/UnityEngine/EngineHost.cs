// Stands in for the Unity engine: the host's side of the stand-in (scene and prefab registration, frames, scripted input, quit).
using System;

namespace UnityEngine
{
	public static class EngineHost
	{
		// a builder that makes the scene's GameObjects; name may be null
		public static void RegisterScene(int buildIndex, string name, Action build) { Runtime.RegisterScene(buildIndex, name, build); }

		// additive GUI scenes, loaded by Application.LoadLevelAdditive(name)
		public static void RegisterScene(string name, Action build) { Runtime.RegisterScene(-1, name, build); }

		// Resources.Load(path) returns the built object (kept as a template)
		public static void RegisterPrefab(string resourcePath, Func<GameObject> build)
		{
			Runtime.s_PrefabBuilders[resourcePath] = build;
			Runtime.s_Prefabs.Remove(resourcePath);
		}

		public static void Frame() { Runtime.Frame(); }

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Runtime.Frame();
		}

		// the mouse is finger 0
		public static void MouseDown(float x, float y) { TouchDown(0, x, y); }
		public static void MouseUp(float x, float y) { TouchUp(0, x, y); }

		// puts a finger down, or moves one that is down
		public static void TouchDown(int aFingerId, float aX, float aY) { Input.Queue(Input.EventKind.TouchDown, aFingerId, aX, aY, KeyCode.None); }
		public static void TouchUp(int aFingerId, float aX, float aY) { Input.Queue(Input.EventKind.TouchUp, aFingerId, aX, aY, KeyCode.None); }
		public static void KeyDown(KeyCode k) { Input.Queue(Input.EventKind.KeyDown, 0, 0f, 0f, k); }
		public static void KeyUp(KeyCode k) { Input.Queue(Input.EventKind.KeyUp, 0, 0f, 0f, k); }

		// default 1024x768
		public static void SetScreenSize(int w, int h)
		{
			Screen.s_Width = w;
			Screen.s_Height = h;
		}

		// delivers OnApplicationQuit to every behaviour
		public static void Quit()
		{
			Runtime.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		// tests: destroys every object, forgets registered scenes/prefabs, resets time, input, PlayerPrefs cache
		public static void Reset() { Runtime.Reset(); }
	}
}
