// Stands in for the Android Facebook plug-in (with the studio's static Add… callback registration):
// nobody is signed in, a login ends as cancelled by the user, and callbacks come from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	NONE,
	ONLY_ME,
	FRIENDS,
	EVERYONE
}

public static class FacebookAndroid
{
	public static void init()
	{
		Debug.Log("FacebookAndroid.init()");
	}

	/// <summary>
	/// Always false in this stub, whereas the plug-in reports whether a Facebook session is open.
	/// </summary>
	public static bool isSessionValid()
	{
		return false;
	}

	public static string getAccessToken()
	{
		return string.Empty;
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>();
	}

	public static void login()
	{
		loginWithReadPermissions(new string[0]);
	}

	/// <summary>
	/// No login screen opens and the permissions are ignored; every login ends on the next frame as
	/// cancelled, unlike the plug-in, which shows Facebook's login.
	/// </summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("FacebookAndroid login: cancelled");
		CPluginCallbacks.Post(() => FacebookManager.OnLoginFailed("cancelled"));
	}

	public static void reauthorizeWithReadPermissions(string[] permissions)
	{
		CPluginCallbacks.Post(() => FacebookManager.OnReauthorizationFailed("not signed in"));
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		CPluginCallbacks.Post(() => FacebookManager.OnReauthorizationFailed("not signed in"));
	}

	public static void logout()
	{
		Debug.Log("FacebookAndroid.logout()");
	}

	// The dialog would ask for a login first, which the user cancels.
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Debug.Log("FacebookAndroid dialog '" + dialogType + "': cancelled");
		CPluginCallbacks.Post(() => FacebookManager.OnDialogFailed("cancelled"));
	}
}

/// <summary>
/// The Facebook plug-in's callbacks, registered through static Add… methods.
/// </summary>
public static class FacebookManager
{
	/// <summary>
	/// The dialog-completed, session-opened and reauthorization-succeeded handlers are stored but
	/// never called in this stub, since nothing here succeeds.
	/// </summary>
	private static Action<string> s_DialogCompletedWithUrl;
	private static Action<string> s_DialogFailed;
	private static Action<string> s_LoginFailed;
	private static Action s_SessionOpened;
	private static Action<string> s_ReauthorizationFailed;
	private static Action s_ReauthorizationSucceeded;

	public static void AddDialogCompletedWithUrlHandler(Action<string> handler) { s_DialogCompletedWithUrl += handler; }
	public static void AddDialogFailedHandler(Action<string> handler) { s_DialogFailed += handler; }
	public static void AddLoginFailedHandler(Action<string> handler) { s_LoginFailed += handler; }
	public static void AddSessionOpenedHandler(Action handler) { s_SessionOpened += handler; }
	public static void AddReauthorizationFailedHandler(Action<string> handler) { s_ReauthorizationFailed += handler; }
	public static void AddReauthorizationSucceededHandler(Action handler) { s_ReauthorizationSucceeded += handler; }

	internal static void OnDialogFailed(string error)
	{
		if (s_DialogFailed != null)
			s_DialogFailed(error);
	}

	internal static void OnLoginFailed(string error)
	{
		if (s_LoginFailed != null)
			s_LoginFailed(error);
	}

	internal static void OnReauthorizationFailed(string error)
	{
		if (s_ReauthorizationFailed != null)
			s_ReauthorizationFailed(error);
	}
}
