// Stands in for the Unity engine: UnityEngine.Time, a frame clock that advances by a fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static int s_FrameCount;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return Runtime.c_Step; } }
		public static float realtimeSinceStartup { get { return s_Time; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance()
		{
			if (s_FrameCount > 0)
				s_Time += Runtime.c_Step;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_FrameCount = 0;
		}
	}
}
