// Stands in for the Unity engine: UnityEngine.Resources (text assets from <dataPath>/Resources, prefabs from the host's builders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loads prefabs from Runtime's builders and text assets from dataPath/Resources, trying the
	/// extensions in order and caching by path.
	/// </summary>
	public static class Resources
	{
		static string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json" };
		static Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>();

		internal static void ClearCache() { s_Texts.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				GameObject prefab = Runtime.LoadPrefab(path);
				if ((object)prefab != null)
					return prefab;
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return LoadText(path);
			return null;
		}

		static TextAsset LoadText(string path)
		{
			TextAsset asset;
			if (s_Texts.TryGetValue(path, out asset) && !asset.m_Destroyed)
				return asset;
			string folder = Path.Combine(Application.dataPath, "Resources");
			foreach (string extension in s_TextExtensions)
			{
				string file = Path.Combine(folder, path + extension);
				if (!File.Exists(file))
					continue;
				asset = new TextAsset(File.ReadAllBytes(file));
				asset.name = Path.GetFileName(path);
				s_Texts[path] = asset;
				return asset;
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Runtime.FindObjects(type, true).ToArray(); }


		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing; the flag only makes Runtime report loading until the next frame.
			Runtime.s_Unloading = true;
			return new AsyncOperation();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public byte[] bytes { get { return m_Bytes; } }

		public override string ToString() { return text; }
	}
}
