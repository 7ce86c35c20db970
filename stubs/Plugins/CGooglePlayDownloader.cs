// Stands in for the Android expansion-file (OBB) downloader that CSuMPreStartup calls. The download is
// licence-checked; standing in for the licence server, this stand-in always refuses it. It makes no expansion file.
using System.IO;
using UnityEngine;

public static class CGooglePlayDownloader
{
	private static string s_Base64PublicKey;

	public static void Initialize(string base64PublicKey)
	{
		s_Base64PublicKey = base64PublicKey;
	}

	/// <summary>
	/// The app's expansion folder.
	/// </summary>
	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	/// <summary>
	/// The main expansion file (main.*.obb) in that folder, null if there is none.
	/// </summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
			return null;
		string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
		return (files.Length > 0) ? files[0] : null;
	}

	public static void FetchOBB()
	{
		Debug.LogWarning("Expansion file download refused: the licence check failed"
			+ (string.IsNullOrEmpty(s_Base64PublicKey) ? " (no key)" : string.Empty));
	}
}
