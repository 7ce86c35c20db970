// Stands in for the Android analytics plug-in: every call is only logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	/// <summary>
	/// Only writes to the Unity log in this stub; the key and flags are ignored and no session
	/// starts with Flurry.
	/// </summary>
	public static void onStartSession(string apiKey, bool initializeInMobi, bool enableTestAds)
	{
		Debug.Log("Flurry: start session");
	}

	public static void onEndSession()
	{
		Debug.Log("Flurry: end session");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry: event " + eventName + (isTimed ? " (timed)" : string.Empty));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("Flurry: event " + eventName + " " + Prime31.Json.encode(parameters) + (isTimed ? " (timed)" : string.Empty));
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: end timed event " + eventName);
	}

	public static void onError(string errorId, string message, string errorClass)
	{
		Debug.Log("Flurry: error " + errorId + " " + message + " " + errorClass);
	}

	public static void setUserID(string userId)
	{
		Debug.Log("Flurry: user id " + userId);
	}

	public static void setAge(int age)
	{
		Debug.Log("Flurry: age " + age);
	}
}
