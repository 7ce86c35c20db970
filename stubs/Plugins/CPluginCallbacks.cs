// Stand-in helper shared by the plug-in stand-ins: runs their callbacks from the frame loop (the next Update),
// as the native plug-ins report back on the main thread, never from another thread.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPluginCallbacks : MonoBehaviour
{
	private static CPluginCallbacks s_Instance;
	private static List<Action> s_Pending = new List<Action>();

	/// <summary>
	/// Queues a callback for the next frame; a hidden object that survives scene loads runs the queue.
	/// </summary>
	public static void Post(Action aCallback)
	{
		s_Pending.Add(aCallback);
		if (s_Instance == null)
		{
			GameObject go = new GameObject("PluginCallbacks");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<CPluginCallbacks>();
		}
	}

	private void Update()
	{
		// Callbacks queued while these run wait for the next frame.
		List<Action> due = new List<Action>(s_Pending);
		s_Pending.Clear();
		foreach (Action a in due)
			a();
	}

	// An engine reset destroys the object: what was still queued is dropped with it.
	private void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
			s_Pending.Clear();
		}
	}
}
