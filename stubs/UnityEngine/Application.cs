// Stands in for the Unity engine: UnityEngine.Application as the Android device build (scenes come from the host's registered builders).
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(int index) { Runtime.RequestLoad(index, null, false); }
		public static void LoadLevel(string name) { Runtime.RequestLoad(-1, name, false); }
		public static void LoadLevelAdditive(int index) { Runtime.RequestLoad(index, null, true); }
		public static void LoadLevelAdditive(string name) { Runtime.RequestLoad(-1, name, true); }

		public static bool isLoadingLevel { get { return Runtime.IsLoading; } }
		public static int loadedLevel { get { return Runtime.s_LoadedLevel; } }

		/// <summary>
		/// isPlaying is fixed at true and isEditor at false in this stub, unlike Unity, where the
		/// editor outside play mode gives isPlaying false and isEditor true.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		public static string dataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (!string.IsNullOrEmpty(path))
					return path;
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				{
					string assets = Path.Combine(d.FullName, "Assets");
					if (Directory.Exists(assets))
						return assets;
				}
				return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-player");
				Directory.CreateDirectory(path);
				return path;
			}
		}


		public static NetworkReachability internetReachability
		{
			get
			{
				try
				{
					return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				}
				catch (Exception)
				{
					return NetworkReachability.NotReachable;
				}
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				if (Enum.TryParse<SystemLanguage>(Locale.EnglishLanguageName(CultureInfo.CurrentUICulture), out language))
					return language;
				return SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// Only logs the address in this stub, unlike Unity, which hands it to the device to open,
		/// for instance in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		// the device build ends here; the player program decides what a quit means for it
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.Quit();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	// languages by their English names
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		Unknown
	}
}
