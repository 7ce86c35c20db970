// Stands in for the Unity engine: UnityEngine.PlayerPrefs, kept in a file under Application.persistentDataPath and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps preferences in a dictionary loaded on first use from PlayerPrefs.txt, one line per key
	/// with the kind letter, the Base64 key and the Base64 value split by tabs; reading a key under
	/// another kind gives the default.
	/// </summary>
	public static class PlayerPrefs
	{
		// value kinds as stored in the file: s string, i int, f float
		static Dictionary<string, KeyValuePair<char, string>> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, KeyValuePair<char, string>> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, KeyValuePair<char, string>>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3 && parts[0].Length == 1)
								s_Values[Decode(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Decode(parts[2]));
						}
					}
				}
				return s_Values;
			}
		}

		static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		internal static void Reload() { s_Values = null; }

		static void Set(string key, char kind, string value)
		{
			Values[key] = new KeyValuePair<char, string>(kind, value);
			// Every set rewrites the whole file at once, unlike Unity, which writes to disk on
			// Save or on quit.
			Save();
		}

		static string Get(string key, char kind)
		{
			KeyValuePair<char, string> v;
			return Values.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
		}

		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			if (s_Values == null)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in s_Values)
				sb.Append(e.Value.Key).Append('\t').Append(Encode(e.Key)).Append('\t').Append(Encode(e.Value.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
