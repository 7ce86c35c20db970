using UnityEngine;

// the kinds of messages the framework and the game log
public enum CDralaviaLogType
{
	LOG_DEFAULT,
	LOG_GAME_LOGIC,
	LOG_MESSAGES,
	NETWORK,
	MainUI,
	Payment,
	Fatal
}

// the framework's logging: every part writes its messages through here to UnityEngine.Debug
public static class CDralaviaDebug
{
	public static void Log(object aMessage)
	{
		Debug.Log(aMessage);
	}

	public static void Log(object aMessage, CDralaviaLogType aType)
	{
		Debug.Log("[" + aType + "] " + aMessage);
	}

	public static void LogInfo(object aMessage)
	{
		Debug.Log(aMessage);
	}

	public static void LogInfo(object aMessage, CDralaviaLogType aType)
	{
		Debug.Log("[" + aType + "] " + aMessage);
	}

	public static void LogWarning(object aMessage)
	{
		Debug.LogWarning(aMessage);
	}

	public static void LogWarning(object aMessage, CDralaviaLogType aType)
	{
		Debug.LogWarning("[" + aType + "] " + aMessage);
	}

	public static void LogError(object aMessage)
	{
		Debug.LogError(aMessage);
	}

	public static void LogError(object aMessage, CDralaviaLogType aType)
	{
		Debug.LogError("[" + aType + "] " + aMessage);
	}

	// a failed assert is logged as an error, the game goes on
	public static void Assert(bool aCondition)
	{
		if (!aCondition)
			Debug.LogError("Assertion failed");
	}

	public static void Assert(bool aCondition, string aMessage)
	{
		if (!aCondition)
			Debug.LogError("Assertion failed: " + aMessage);
	}
}
