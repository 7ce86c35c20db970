// The start: does the host's part of the device build. It registers the build's two scenes as the
// build settings hold them, loads the first (or the index given as argument), then runs frames and
// takes input commands from standard input, one a line:
//   frames N | click X Y | down X Y | up X Y | key NAME | quit
// Its working folder is the project root (Assets/ is the game's data folder).
using System;
using UnityEngine;

public static class CPlayerHost
{
	// the build settings: index 0 the pre-startup scene, index 1 the game scene
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene(0, "PreStartup", delegate
		{
			new GameObject("PreStartup").AddComponent<CSuMPreStartup>();
		});
		EngineHost.RegisterScene(1, "Game", delegate
		{
			new GameObject("DralaviaMasterManagerStartup").AddComponent<CDralaviaMasterManagerStartup>();
			new GameObject("SuMGameInit").AddComponent<CSuMGameInit>();
		});
	}

	public static int Main(string[] args)
	{
		RegisterScenes();
		Application.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
		EngineHost.Frame();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0)
				continue;
			if (word[0] == "quit")
				break;
			switch (word[0])
			{
			case "frames":
				EngineHost.Frames(int.Parse(word[1]));
				break;
			case "click":
				EngineHost.MouseDown(float.Parse(word[1]), float.Parse(word[2]));
				EngineHost.MouseUp(float.Parse(word[1]), float.Parse(word[2]));
				EngineHost.Frames(2);
				break;
			case "down":
				EngineHost.MouseDown(float.Parse(word[1]), float.Parse(word[2]));
				EngineHost.Frame();
				break;
			case "up":
				EngineHost.MouseUp(float.Parse(word[1]), float.Parse(word[2]));
				EngineHost.Frame();
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), word[1]);
				EngineHost.KeyDown(key);
				EngineHost.KeyUp(key);
				EngineHost.Frames(2);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}

		EngineHost.Quit();
		return 0;
	}
}
