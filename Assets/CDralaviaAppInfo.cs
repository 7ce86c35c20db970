using UnityEngine;

/// <summary>
/// Facts about the running application.
/// </summary>
public static class CDralaviaAppInfo
{
	// true when the game runs inside the Unity editor
	public static bool IsInEditor()
	{
		return Application.isEditor;
	}
}
