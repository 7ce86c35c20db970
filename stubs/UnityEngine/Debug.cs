// Stands in for the Unity engine: UnityEngine.Debug prints to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object aMessage) { Console.WriteLine(aMessage); }
		public static void LogWarning(object aMessage) { Console.WriteLine("Warning: " + aMessage); }
		public static void LogError(object aMessage) { Console.WriteLine("Error: " + aMessage); }
		public static void LogException(Exception aException) { Console.WriteLine("Exception: " + aException); }
	}
}
