/*
 * Adapts the Prime31 Android Facebook plugin to the CFacebookManager interface. Each override
 * forwards straight to a FacebookAndroid or Facebook.instance call, translating the game's own
 * enums (EAudience, EHTTPMethod) into the plugin's types where they differ. Init has to run first,
 * because it attaches this object's handlers to the plugin's FacebookManager callbacks before
 * starting the plugin. Those handlers turn plugin results into the base class's DialogFinished,
 * LoginFinished and ReauthorizationFinished events, each given a success flag and a message. The
 * inherited m_State moves from NOT_INITIALIZED to INITIALIZED only inside Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;

public class CFacebookPrime31Manager : CFacebookManager
{
	public CFacebookPrime31Manager()
	{
		// Stays NOT_INITIALIZED until Init runs; the constructor makes no plugin call.
		m_State = EState.NOT_INITIALIZED;
	}
	
	//=======================================================================================================================
	// override functions
	//=======================================================================================================================
	public override void Init()
	{
		// Handlers are attached before FacebookAndroid.init, so the forwarding methods below are
		// already wired when the plugin starts.
		RegisterCallbacks();
		FacebookAndroid.init();
		// Set as soon as the init call returns, without waiting for any reply from the plugin.
		m_State = EState.INITIALIZED;
	}
	
	public override bool IsSessionValid()
	{
		return FacebookAndroid.isSessionValid();	
	}
	
	public override string GetAccessToken()
	{
		return FacebookAndroid.getAccessToken();
	}

	public override List<object> GetSessionPermissions()
	{
		return FacebookAndroid.getSessionPermissions();
	}

	public override void Login() 
	{
		FacebookAndroid.login();	
	}
	
	public override void Login(string[] readPermissions)
	{
		FacebookAndroid.loginWithReadPermissions(readPermissions);
	}
	
	public override void ReauthorizeWithReadPermissions (string[] permissions)
	{
		FacebookAndroid.reauthorizeWithReadPermissions(permissions);
	}
	
	public override void ReauthorizeWithPublishPermissions (string[] permission, EAudience defaultAudience)
	{
		// An EAudience value that matches none of the three branches below leaves the audience as
		// NONE.
		FacebookSessionDefaultAudience fbDefaultAudience = FacebookSessionDefaultAudience.NONE;
		if(EAudience.ONLY_ME == defaultAudience)
		{
			fbDefaultAudience = FacebookSessionDefaultAudience.ONLY_ME;
		}
		else if(EAudience.FRIENDS == defaultAudience)
		{
			fbDefaultAudience = FacebookSessionDefaultAudience.FRIENDS;
		}
		else if(EAudience.EVERYONE == defaultAudience)
		{
			fbDefaultAudience = FacebookSessionDefaultAudience.EVERYONE;
		}
		
		FacebookAndroid.reauthorizeWithPublishPermissions(permission, fbDefaultAudience);
	}

	public override void Logout() 
	{
		FacebookAndroid.logout();
	}
	
	public override void ShowDialog(string dialogType, Dictionary<string, string> parameters)
	{
		FacebookAndroid.showDialog(dialogType, parameters);
	}
	
	public override void GraphRequest(string path, EHTTPMethod method, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		// GET is the fallback: only POST and PUT are mapped explicitly, so any other EHTTPMethod
		// value is sent as GET.
		HTTPVerb HTTP_Verb = HTTPVerb.GET;
		if(EHTTPMethod.POST == method)
		{
			HTTP_Verb = HTTPVerb.POST;
		}
		else if(EHTTPMethod.PUT == method)
		{
			HTTP_Verb = HTTPVerb.PUT;
		}
		
		// The caller's completion handler is handed to the plugin unchanged, not wrapped by this
		// class.
		Facebook.instance.graphRequest(path, HTTP_Verb, parameters, completionHandler);
	}
	
	//=======================================================================================================================
	// helper functions
	//=======================================================================================================================
	private void RegisterCallbacks()
	{
		FacebookManager.AddDialogCompletedWithUrlHandler(OnDialogCompletedWithUrl);
		FacebookManager.AddDialogFailedHandler(OnDialogFailed);
		FacebookManager.AddLoginFailedHandler(OnLoginFailed);
		FacebookManager.AddSessionOpenedHandler(OnLoginSucceeded);
		FacebookManager.AddReauthorizationFailedHandler(OnReauthorizationFailed);
		FacebookManager.AddReauthorizationSucceededHandler(OnReauthorizationSucceeded);
	}
	
	//=======================================================================================================================
	// callback functions
	//=======================================================================================================================
	private void OnDialogCompletedWithUrl(String url)
	{
		// Dialog results map to DialogFinishedEvent: success carries the returned URL, and failure
		// carries the plugin's message.
		DialogFinishedEvent(true, url);
	}
	
	private void OnDialogFailed(String msg)
	{
		DialogFinishedEvent(false, msg);
	}
	
	private void OnLoginFailed(String msg)
	{
		// Login failure forwards the plugin's message, and the session-opened callback below
		// counts as login success.
		LoginFinishedEvent(false, msg);
	}
	
	private void OnLoginSucceeded()
	{
		// The session-opened callback has no message, so string.Empty fills the message slot of
		// the event.
		LoginFinishedEvent(true, string.Empty);
	}

	private void OnReauthorizationFailed(String msg)
	{
		ReauthorizationFinishedEvent(false, msg);
	}
	
	private void OnReauthorizationSucceeded()
	{
		// As with login, a successful reauthorization reports an empty message.
		ReauthorizationFinishedEvent(true, string.Empty);
	}
};
