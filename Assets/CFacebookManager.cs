/*
 * Defines a Facebook access layer whose base behaviour reports NOT_SUPPORTED and throws
 * NotSupportedException from every session, login, logout, dialog and Graph call, so it only works
 * through a class that overrides these members. The non-virtual posting helpers build Graph
 * parameter dictionaries and send them through the four-argument GraphRequest, so overriding that
 * one method serves all of them. Results of login, dialogs and reauthorization reach callers
 * through three events. Callers register with the Add/Remove methods, and derived code fires the
 * events through the protected raisers. The instance is looked up through the master manager on
 * each access.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class CFacebookManager : CDralaviaManagerBase
{
    public enum EState { NOT_INITIALIZED, INITIALIZED, NOT_SUPPORTED }
    /// <summary>
    /// The values are spaced by ten, from NONE = 0 to EVERYONE = 30, so any code that casts or
    /// compares them sees those numbers rather than 0 to 3.
    /// </summary>
    public enum EAudience { NONE = 0, ONLY_ME = 10, FRIENDS = 20, EVERYONE = 30 }
    public enum EHTTPMethod { GET = 0, POST = 1, PUT = 2 }

    private event Action<bool, string> m_LoginFinishedEvent;
    /// <summary>
    /// The constructor and Init both set NOT_SUPPORTED, and nothing in this class assigns
    /// INITIALIZED, so only a derived class can change the state.
    /// </summary>
    protected CFacebookManager.EState m_State;
    private event Action<bool, string> m_DialogFinishedEvent;
    private event Action<bool, string> m_ReauthorizationFinishedEvent;

    public static CFacebookManager Instance
    {
        // Resolved through the master manager on every read rather than held in a field, so it
        // returns whichever instance is registered there at the time.
        get { return CDralaviaMasterManager.Instance.Get<CFacebookManager>(); }
    }

    public CFacebookManager()
    {
        m_State = CFacebookManager.EState.NOT_SUPPORTED;
    }

    public CFacebookManager.EState GetState()
    {
        return m_State;
    }
    /// <summary>
    /// The base version leaves the manager unusable by setting NOT_SUPPORTED, so callers can check
    /// GetState before calling the members that throw.
    /// </summary>
    public virtual void Init()
    {
        m_State = CFacebookManager.EState.NOT_SUPPORTED;
    }

    public virtual bool IsSessionValid()
    {
        throw new System.NotSupportedException();
    }

    public virtual string GetAccessToken()
    {
        throw new System.NotSupportedException();
    }

    public virtual List<object> GetSessionPermissions()
    {
        throw new System.NotSupportedException();
    }

    public virtual void Login()
    {
        throw new System.NotSupportedException();
    }

    public virtual void Login(string[] readPermissions)
    {
        throw new System.NotSupportedException();
    }
    
    public virtual void ReauthorizeWithReadPermissions(string[] permissions)
    {
        throw new System.NotSupportedException();
    }

    public virtual void ReauthorizeWithPublishPermissions(string[] permission, EAudience defaultAudience)
    {
        throw new System.NotSupportedException();
    }

	public virtual void Logout()
	{
		throw new System.NotSupportedException();
	}

    public virtual void ShowDialog(string dialogType, Dictionary<string, string> parameters)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Single Graph entry point: the shorter overloads and every posting helper below end here, so
    /// without an override all of them throw NotSupportedException.
    /// </summary>
    public virtual void GraphRequest(string path, EHTTPMethod method, Dictionary<string, object> parameters, Action<string, object> completionHandler)
    {
        throw new System.NotSupportedException();
    }

    public void GraphRequest(string path, Action<string, object> completionHandler)
    {
        // The two-argument form defaults to GET and then passes null parameters through the
        // overload below.
        GraphRequest(path, EHTTPMethod.GET, completionHandler);
    }
    
    public void GraphRequest(string path, EHTTPMethod method, Action<string, object> completionHandler)
    {
		Dictionary<string, object> parameters = null;
        GraphRequest(path, method, parameters, completionHandler);
    }

    public void PostMessage(string message, Action<string, object> completionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>()
		{
            { "message", message }
        };

        GraphRequest("me/feed", EHTTPMethod.POST, dictionary, completionHandler);
    }

    public void PostMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>() 
		{
            { "message", message },
            { "link", link },
            { "name", linkName }
        };

        GraphRequest("me/feed", EHTTPMethod.POST, dictionary, completionHandler);
    }

    public void PostMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>() 
		{
            { "message", message },
            { "link", link },
            { "name", linkName },
            { "picture", linkToImage },
            { "caption", caption }
        };

        GraphRequest("me/feed", EHTTPMethod.POST, dictionary, completionHandler);
    }

    public void PostImage(byte[] image, string message, Action<string, object> completionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>() 
		{
            { "picture", image },
            { "message", message }
        };

        GraphRequest("me/photos", EHTTPMethod.POST, dictionary, completionHandler);
    }

    public void PostImageToAlbum(byte[] image, string caption, string albumId, Action<string, object> completionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>()
		{
            { "picture", image },
			{ "message", caption }
        };

        // The album id is concatenated into the path, so album 123 gives 123/photos. The caption
        // is sent under the message key.
        GraphRequest(albumId + "/photos", EHTTPMethod.POST, dictionary, completionHandler);
    }
    
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLoginFinishedHandler(Action<bool, string> handler)
    {
        // Removing first makes registration idempotent: adding the same delegate twice still
        // leaves one subscription, so it runs once per event. The Synchronized attribute locks
        // this instance for the whole method.
        m_LoginFinishedEvent -= handler;
        m_LoginFinishedEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLoginFinishedHandler(Action<bool, string> handler)
    {
        m_LoginFinishedEvent -= handler;
    }
    
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDialogFinishedHandler(Action<bool, string> handler)
    {
        m_DialogFinishedEvent -= handler;
        m_DialogFinishedEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDialogFinishedHandler(Action<bool, string> handler)
    {
       m_DialogFinishedEvent -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddReauthorizationFinishedHandler(Action<bool, string> handler)
    {
        m_ReauthorizationFinishedEvent -= handler;
        m_ReauthorizationFinishedEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveReauthorizationFinishedHandler(Action<bool, string> handler)
    {
        m_ReauthorizationFinishedEvent -= handler;
    }

    protected void LoginFinishedEvent(bool success, string msg)
    {
        // The null check skips invocation when nobody is subscribed. The raisers are protected, so
        // only derived code reports results.
        if (m_LoginFinishedEvent != null) //Listener events from Facebook
        {
            m_LoginFinishedEvent(success, msg);
        }
    }

    protected void DialogFinishedEvent(bool success, string msg)
    {
        if (m_DialogFinishedEvent != null)
        {
            m_DialogFinishedEvent(success, msg);
        }
    }
    
    protected void ReauthorizationFinishedEvent(bool success, string msg)
    {
        if(m_ReauthorizationFinishedEvent != null)
        {
            m_ReauthorizationFinishedEvent(success, msg);
        }
    }
}
