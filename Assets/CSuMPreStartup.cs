/*
 * Gets the game's Android expansion (OBB) package in place and then moves on to the scene at build
 * index 1. Awake checks for the package, starting the download activity if it is missing. Both
 * outcomes set m_bAndroidObbDownloadStarted, and Update then waits for GetMainOBBPath to return a
 * non-null path before loading the scene. In the editor the OBB steps are skipped and the scene
 * loads at once.
 */
using UnityEngine;

public class CSuMPreStartup : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////

	protected virtual void Awake()
	{
		AdjustAudioBuffer();
		
		StartOBBLogic();
	}

	//////////////////////////////////////////////////////////////////////

	private bool m_bAndroidObbDownloadStarted = false;
	/// <summary>
	/// Starts at float.MinValue, so Time.time minus it is far above the interval and the time term
	/// in Update passes on the first check.
	/// </summary>
	private float m_fAndroidObbLastTry = float.MinValue;
	private static float ANDROID_OBB_TRY_INTERVAL = 0.5f;

	//////////////////////////////////////////////////////////////////////	
	
	protected virtual void Update()
	{
		// All three conditions must hold: StartOBBLogic has run, the expansion path now resolves,
		// and at least ANDROID_OBB_TRY_INTERVAL seconds have passed since m_fAndroidObbLastTry.
		if ((m_bAndroidObbDownloadStarted) && (CGooglePlayDownloader.GetMainOBBPath(CGooglePlayDownloader.GetExpansionFilePath()) != null) && ((Time.time - m_fAndroidObbLastTry) >= ANDROID_OBB_TRY_INTERVAL))
		{
			CDralaviaDebug.Log("Checking if the obb is already available");
			StartGameLogic();
		}
	}

	//////////////////////////////////////////////////////////////////////

	private void StartOBBLogic()
	{
		// The editor has no expansion file, so the game scene loads directly and the flag that
		// Update polls stays false.
		if (CDralaviaAppInfo.IsInEditor())
		{
			CDralaviaDebug.LogWarning("Skipping obb download logic, because running in the editor.");
			StartGameLogic();
			return;
		}

		// this is Android specific. don't use in iOS context!
		CGooglePlayDownloader.Initialize(CSuMConstants.ANDROID_BASE64_LICENSE_KEY);

		// Check if OBB Expansion file is available
		string path = CGooglePlayDownloader.GetMainOBBPath(CGooglePlayDownloader.GetExpansionFilePath());
		CDralaviaDebug.Log("Looking for obb package, result: '" + path + "'");

		// The branches differ only in whether FetchOBB opens the download activity; in both cases
		// Update does the actual scene load.
		if (path == null)
		{
			CDralaviaDebug.Log("Obb package not found, starting download activity");
			CGooglePlayDownloader.FetchOBB();
			m_bAndroidObbDownloadStarted = true;
		}
		else
		{
			CDralaviaDebug.Log("Obb package found, waiting for it to become available");
			m_bAndroidObbDownloadStarted = true;
		}
	}

	//////////////////////////////////////////////////////////////////////
	
	private void AdjustAudioBuffer()
	{
	}
	
	//////////////////////////////////////////////////////////////////////

	private void StartGameLogic()
	{
		// Loads the scene at build index 1, so this startup scene must come before it in the build
		// order.
		Application.LoadLevel(1);
	}

}
