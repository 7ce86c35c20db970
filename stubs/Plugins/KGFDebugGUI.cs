// Stands in for the third-party in-game debug console: only the instance and its log window's visibility flag.
using UnityEngine;

/// <summary>
/// The console's log window.
/// </summary>
[System.Serializable]
public class KGFDataModuleGUILogger
{
	public bool itsVisible = false;
}

/// <summary>
/// The console; itsInstance is null unless one was created (a scene that holds one), and null again once it is destroyed.
/// </summary>
public class KGFDebugGUI : MonoBehaviour
{
	public static KGFDebugGUI itsInstance;

	public KGFDataModuleGUILogger itsDataModuleGUILogger = new KGFDataModuleGUILogger();

	private void Awake()
	{
		itsInstance = this;
	}

	private void OnDestroy()
	{
		if (itsInstance == this)
			itsInstance = null;
	}
}
