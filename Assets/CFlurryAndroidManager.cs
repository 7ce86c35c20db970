/*
 * Sends analytics calls to the Prime31 FlurryAndroid plugin and opens and closes the Flurry
 * session from application lifecycle hooks. m_bSessionOpened records whether StartSession ran more
 * recently than EndSession, and the pause, focus and quit overrides read it to choose between the
 * two. StartSession reads the API key from the base class, so SetApiKey must be called before the
 * first session starts.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class CFlurryAndroidManager : CFlurryManager
{
	/// <summary>
	/// True between StartSession and EndSession; false after construction.
	/// </summary>
	protected bool m_bSessionOpened;
	
	//=======================================================================================================================
	// constructor
	//=======================================================================================================================
	public CFlurryAndroidManager()
	: base()
	{
		m_bSessionOpened = false;
	}

	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
		// Closes the session on quit only if one is open, so EndSession is not called twice.
		if(m_bSessionOpened)
		{
			EndSession();
		}
	}

	protected override void OnApplicationPause()
	{
		base.OnApplicationPause();
		
		CDralaviaDebug.Log("OnApplicationPause()");
		
		// Toggles the session: an open one is ended and a closed one is started. For example, two
		// pauses with no focus between them first end the session and then start it again.
		if(m_bSessionOpened)
		{
			EndSession();	
		}
		else 
		{
			StartSession();
		}
	}

	protected override void OnApplicationFocus()
	{
		base.OnApplicationFocus();
		
		CDralaviaDebug.Log("OnApplicationFocus()");
		
		// Starts a session only when none is open, so focus arriving after a pause reopens it, and
		// focus while it is open does nothing.
		if(!m_bSessionOpened)
		{
			StartSession();	
		}
	}
	
	
	//=======================================================================================================================
	// override functions
	//=======================================================================================================================
	public override void StartSession()
	{
		CDralaviaDebug.Log("Flurry: Starting session ..");
		FlurryAndroid.onStartSession(GetApiKey(), false, false);
		m_bSessionOpened = true;
	}
	
	private void EndSession()
	{
		CDralaviaDebug.Log("Flurry: Ending session ..");
		FlurryAndroid.onEndSession();
		m_bSessionOpened = false;
	}
	
	public override void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		// A null dictionary selects the plugin overload that takes no parameters.
		if(parameters == null)
		{
			FlurryAndroid.logEvent(eventName, isTimed);
		}
		else 
		{
			FlurryAndroid.logEvent(eventName, parameters, isTimed);
		}
	}
	
	public override void EndTimedEvent(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}

	public override void LogError(string errorId, string msg, string errorClass)
	{
		FlurryAndroid.onError(errorId, msg, errorClass);
	}
	
	public override void SetUserID(string id)
	{
		FlurryAndroid.setUserID(id);
	}
	
	public override void SetAge(int age)
	{
		FlurryAndroid.setAge(age);
	}

	public override void SetGender(string gender)
	{
		// Only logs a warning; the gender is not sent to Flurry.
		CDralaviaDebug.LogWarning("Flurry is not available at this platform");
	}
};
