// Stands in for the Unity engine: UnityEngine.Time, a frame clock that advances by a fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static int s_FrameCount;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return Step; } }
		public static float realtimeSinceStartup { get { return s_Time; } }
		public static int frameCount { get { return s_FrameCount; } }
		// above 0, a frame lasts 1/captureFramerate s instead of the fixed step
		public static int captureFramerate { get; set; }

		static float Step { get { return captureFramerate > 0 ? 1f / captureFramerate : Runtime.c_Step; } }

		internal static void Advance()
		{
			if (s_FrameCount > 0)
				s_Time += Step;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_FrameCount = 0;
			captureFramerate = 0;
		}
	}
}
