// Stands in for the Android Google Play game services plug-in (with the studio's static Add…/Remove… callback
// registration): nobody is signed in, so sign-in, achievements and scores all fail, from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope
{
	AllTime
}

/// <summary>
/// One achievement: type 0 standard, 1 incremental; state 0 unlocked.
/// </summary>
public class GPGAchievementMetadata
{
	public string achievementId;
	public int type;
	public int state;
	public int completedSteps;
	public int numberOfSteps;
}

public static class PlayGameServices
{
	/// <summary>
	/// Always false in this stub, whereas the plug-in reports whether the player is signed in to
	/// Google Play game services.
	/// </summary>
	public static bool isSignedIn()
	{
		return false;
	}

	/// <summary>
	/// No sign-in screen opens; every call posts a failure for the next frame, so
	/// authentication-succeeded handlers never run in this stub.
	/// </summary>
	public static void authenticate()
	{
		Debug.Log("PlayGameServices.authenticate(): not signed in");
		CPluginCallbacks.Post(() => GPGManager.OnAuthenticationFailed("not signed in"));
	}

	/// <summary>
	/// Always a new empty list here, so callers find no achievement unlocked or in progress.
	/// </summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		return new List<GPGAchievementMetadata>();
	}

	/// <summary>
	/// The notification flag is ignored; the failure carries the achievement id back so handlers
	/// can tell which call failed.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		CPluginCallbacks.Post(() => GPGManager.OnUnlockAchievementFailed(achievementId, "not signed in"));
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		CPluginCallbacks.Post(() => GPGManager.OnIncrementAchievementFailed(achievementId, "not signed in"));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		CPluginCallbacks.Post(() => GPGManager.OnSubmitScoreFailed(leaderboardId, "not signed in"));
	}

	/// <summary>
	/// Shows no achievements screen in this stub, only a log line; the leaderboard screen below
	/// likewise.
	/// </summary>
	public static void showAchievements()
	{
		Debug.Log("PlayGameServices.showAchievements(): not signed in");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Debug.Log("PlayGameServices.showLeaderboard(" + leaderboardId + "): not signed in");
	}
}

/// <summary>
/// The game services plug-in's callbacks, registered through static Add…/Remove… methods.
/// </summary>
public static class GPGManager
{
	private static Action<string> s_AuthenticationFailed;
	private static Action<string> s_AuthenticationSucceeded;
	private static Action s_UserSignedOut;
	private static Action<string, string> s_UnlockAchievementFailed;
	private static Action<string, bool> s_UnlockAchievementSucceeded;
	private static Action<string, string> s_IncrementAchievementFailed;
	private static Action<string, bool> s_IncrementAchievementSucceeded;
	private static Action<string, string> s_SubmitScoreFailed;
	private static Action<string, Dictionary<string, object>> s_SubmitScoreSucceeded;

	public static void AddAuthenticationFailedEvent(Action<string> h) { s_AuthenticationFailed += h; }
	public static void RemoveAuthenticationFailedEvent(Action<string> h) { s_AuthenticationFailed -= h; }
	public static void AddAuthenticationSucceededEvent(Action<string> h) { s_AuthenticationSucceeded += h; }
	public static void RemoveAuthenticationSucceededEvent(Action<string> h) { s_AuthenticationSucceeded -= h; }
	public static void AddUserSignedOutEvent(Action h) { s_UserSignedOut += h; }
	public static void RemoveUserSignedOutEvent(Action h) { s_UserSignedOut -= h; }
	public static void AddUnlockAchievementFailedEvent(Action<string, string> h) { s_UnlockAchievementFailed += h; }
	public static void RemoveUnlockAchievementFailedEvent(Action<string, string> h) { s_UnlockAchievementFailed -= h; }
	public static void AddUnlockAchievementSucceededEvent(Action<string, bool> h) { s_UnlockAchievementSucceeded += h; }
	public static void RemoveUnlockAchievementSucceededEvent(Action<string, bool> h) { s_UnlockAchievementSucceeded -= h; }
	public static void AddIncrementAchievementFailedEvent(Action<string, string> h) { s_IncrementAchievementFailed += h; }
	public static void RemoveIncrementAchievementFailedEvent(Action<string, string> h) { s_IncrementAchievementFailed -= h; }
	public static void AddIncrementAchievementSucceededEvent(Action<string, bool> h) { s_IncrementAchievementSucceeded += h; }
	public static void RemoveIncrementAchievementSucceededEvent(Action<string, bool> h) { s_IncrementAchievementSucceeded -= h; }
	public static void AddSubmitScoreFailedEvent(Action<string, string> h) { s_SubmitScoreFailed += h; }
	public static void RemoveSubmitScoreFailedEvent(Action<string, string> h) { s_SubmitScoreFailed -= h; }
	public static void AddSubmitScoreSucceededEvent(Action<string, Dictionary<string, object>> h) { s_SubmitScoreSucceeded += h; }
	public static void RemoveSubmitScoreSucceededEvent(Action<string, Dictionary<string, object>> h) { s_SubmitScoreSucceeded -= h; }

	internal static void OnAuthenticationFailed(string error)
	{
		if (s_AuthenticationFailed != null)
			s_AuthenticationFailed(error);
	}

	internal static void OnUnlockAchievementFailed(string id, string error)
	{
		if (s_UnlockAchievementFailed != null)
			s_UnlockAchievementFailed(id, error);
	}

	internal static void OnIncrementAchievementFailed(string id, string error)
	{
		if (s_IncrementAchievementFailed != null)
			s_IncrementAchievementFailed(id, error);
	}

	internal static void OnSubmitScoreFailed(string id, string error)
	{
		if (s_SubmitScoreFailed != null)
			s_SubmitScoreFailed(id, error);
	}
}
