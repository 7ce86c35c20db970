using UnityEngine;

/// <summary>
/// Base of the managers that CDralaviaMasterManager owns: it calls OnAddManager once the manager
/// is registered, OnUpdateManager every frame and OnRemoveManager when the application quits.
/// The OnApplication hooks are the engine's messages, which reach every manager.
/// </summary>
public class CDralaviaManagerBase : MonoBehaviour
{
	protected virtual void OnAddManager()
	{
	}

	protected virtual void OnRemoveManager()
	{
	}

	protected virtual void OnUpdateManager(float aTimeElapsed)
	{
	}

	protected virtual void OnApplicationQuit()
	{
	}

	protected virtual void OnApplicationPause()
	{
	}

	protected virtual void OnApplicationFocus()
	{
	}

	// the calls of CDralaviaMasterManager
	internal void CallAddManager()
	{
		OnAddManager();
	}

	internal void CallRemoveManager()
	{
		OnRemoveManager();
	}

	internal void CallUpdateManager(float aTimeElapsed)
	{
		OnUpdateManager(aTimeElapsed);
	}
}
