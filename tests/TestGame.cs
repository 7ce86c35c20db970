using System;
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

	// the player's start from scene index 1, then a few frames
	public static void Start()
	{
		CPlayerHost.RegisterScenes();
		Application.LoadLevel(1);
		EngineHost.Frames(3);
	}
}
