/*
 * Platform-neutral Flurry analytics facade, reached through CDralaviaMasterManager. Its own
 * methods only log NETWORK warnings saying Flurry is not available, and a platform subclass
 * overrides them with real plugin calls. It stores the API key for subclasses to read through
 * GetApiKey. The shorter LogEvent overloads all forward to the three-argument form, so a subclass
 * that overrides just that one receives every event.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class CFlurryManager : CDralaviaManagerBase
{
	public static CFlurryManager Instance
	{
		get
		{
			// Resolved through the master manager on every access rather than cached in this
			// class.
			return CDralaviaMasterManager.Instance.Get<CFlurryManager>();
		}
	}

	/// <summary>
	/// Null until SetApiKey runs; nothing here checks it before use.
	/// </summary>
	protected string m_ApiKey;
	
	public virtual void SetApiKey(string apiKey)
	{
		m_ApiKey = apiKey;
	}
	
	public virtual string GetApiKey()
	{
		return m_ApiKey;
	}
	
	public virtual void StartSession()
	{
		CDralaviaDebug.LogWarning("CFlurryManager::StartSession()", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
	
	public virtual void LogEvent(string eventName)
	{
		// Defaults: no parameters (null) and not timed.
		LogEvent(eventName, null, false);
	}
	
	public virtual void LogEvent(string eventName, bool isTimed)
	{
		// Passes null parameters, which the Android subclass turns into the parameterless plugin
		// call.
		LogEvent(eventName, null, isTimed);
	}
	
	public virtual void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		LogEvent(eventName, parameters, false);
	}

	public virtual void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		// Parameters are turned into JSON with toJson for the log line, and a null dictionary
		// prints as the text null.
		CDralaviaDebug.LogWarning("CFlurryManager::LogEvent(" + eventName + ", " + (parameters != null ? parameters.toJson() : "null") + ", " + isTimed + ")", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
	
	public virtual void EndTimedEvent(string eventName)
	{
		CDralaviaDebug.LogWarning("CFlurryManager::EndTimedEvent(" + eventName + ")", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
	
	public virtual void LogError(string errorId, string msg, string errorClass)
	{
		CDralaviaDebug.LogWarning("CFlurryManager::LogError(" + errorId + ", " + msg + ", " + errorClass + ")", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
	
	public virtual void SetUserID(string id)
	{
		CDralaviaDebug.LogWarning("CFlurryManager::SetUserID(" + id + ")", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
	
	public virtual void SetAge(int age)
	{
		CDralaviaDebug.LogWarning("CFlurryManager::SetAge(" + age + ")", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
	
	public virtual void SetGender(string gender)
	{
		CDralaviaDebug.LogWarning("CFlurryManager::SetGender(" + gender + ")", CDralaviaLogType.NETWORK);
		CDralaviaDebug.LogWarning("Flurry is not available at this platform", CDralaviaLogType.NETWORK);
	}
}
