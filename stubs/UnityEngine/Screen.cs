// Stands in for the Unity engine: UnityEngine.Screen and the device settings around it (plain state).
namespace UnityEngine
{
	/// <summary>
	/// Plain static screen and device state: the size stays 1024x768 and setters only store values.
	/// </summary>
	public static class Screen
	{
		internal static int s_Width = 1024;
		internal static int s_Height = 768;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		/// <summary>
		/// Always 0 here; Unity reports the device's density and gives 0 only where it is unknown.
		/// </summary>
		public static float dpi { get { return 0f; } }

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = s_Width;
				r.height = s_Height;
				return r;
			}
		}

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		// the movie is not shown: returns at once
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path);
			return true;
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public static class QualitySettings
	{
		// the project's quality levels
		static string[] s_Names = { "MobileFast", "MobileSimple" };
		static int s_Level = 1;

		public static string[] names { get { return (string[])s_Names.Clone(); } }
		public static void SetQualityLevel(int index) { s_Level = index; }
	}

	public static class Profiler
	{
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}
}
