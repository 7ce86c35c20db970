using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public class CGoogleAnalyticsManager : CDralaviaManagerBase
{
#region Constants

	public const string m_sBaseURL			= "http://www.google-analytics.com/collect?";
	public const string m_sTrackingCode		= "UA-XXXXXXXX-X";
	public const string m_sAppName			= "Schach_und_Matt";
	public const string m_sAppVersion		= "0.1";
	
#endregion
	
	
#region Static Variables
	
	private static CGoogleAnalyticsManager	sm_instance								= null;
	
#endregion
	

#region Instance-related Variables
	
	/// <summary>
	/// Replaced in OnAddManager; every hit sends it as the client id, so hits from one install are
	/// grouped together.
	/// </summary>
	private System.Guid					m_Guid									= new System.Guid();
	
	private Queue<string>				m_requestQueue							= new Queue<string>();
	/// <summary>
	/// Holds the single request in flight; null means the next queued URL may be sent.
	/// </summary>
	private WWW							m_wwwRequest							= null;
	
	/// <summary>
	/// Set by LogAppView and sent as the screen name of each later event; empty until the first app
	/// view.
	/// </summary>
	private string						m_sCurrentView							= "";
	/// <summary>
	/// Holds the URL most recently queued or sent, for logging and for GetLastRequest.
	/// </summary>
	private string						m_sLastRequest							= "";
	
#endregion
		
#region Instance Methods
	
	public static CGoogleAnalyticsManager Instance
	{
		get
		{
			if (sm_instance == null)
			{
				sm_instance = CDralaviaMasterManager.Instance.Get<CGoogleAnalyticsManager>();
			}
			return sm_instance;
		}
	}
	
	protected override void OnAddManager ()
	{
		// The GUID is kept across runs under the "GUID" key; a stored value that is not a valid
		// GUID string makes the Guid constructor throw.
		if (PlayerPrefs.HasKey("GUID"))
		{
			m_Guid = new System.Guid(PlayerPrefs.GetString("GUID"));
		}
		else
		{
			m_Guid = System.Guid.NewGuid();
			PlayerPrefs.SetString("GUID", m_Guid.ToString());
		}
	}
	
	
	public string GetGUID()
	{
		return m_Guid.ToString();
	}
	
	public int GetQueueLength()
	{
		return m_requestQueue.Count;
	}
	
	public string GetLastRequest()
	{
		return m_sLastRequest;
	}
	
	
	protected override void OnUpdateManager(float aTimeElapsed)
	{
		// Each update does one step: it starts the next queued request when idle, otherwise it
		// polls the running one. A finished request is cleared on one update and the next one is
		// sent on the following update, so at most one request is in flight.
		if (m_wwwRequest == null)
		{
			if (m_requestQueue.Count > 0)
			{
				string queuedRequest = m_requestQueue.Dequeue();
				m_wwwRequest = new WWW (queuedRequest);
				
				CDralaviaDebug.LogInfo("Send www-Request: " + queuedRequest);
				m_sLastRequest = queuedRequest;
			}
		}
		else
		{
			if (m_wwwRequest.isDone == true)
			{
				CDralaviaDebug.LogInfo("Send www-Request -> DONE: " + m_sLastRequest);
				// A failed request is only logged; it is not queued again.
				if (m_wwwRequest.error != null) {
					CDralaviaDebug.LogError("GoogleAnalytics WWW-Error: " + m_wwwRequest.error);
				}
				
				m_wwwRequest = null;
			}
		}
	}
	
	public void LogAppView(string AppPage, bool startNewSession)
	{
		// An empty page name is ignored; a null one throws on Length.
		if (AppPage.Length == 0) 
			return;
		
		System.Random randomInt = new System.Random();
		Dictionary<string,string>	trackingParameters;
		
		// "z" gets a random number below 1000000000, so identical hits still produce distinct
		// URLs. Text values are URL-escaped, while the GUID and the fixed tokens are inserted as
		// they are.
		trackingParameters = new Dictionary<string,string>() 
		{
			{ "v", "1" },
			{ "z", randomInt.Next(1000000000).ToString() },
			{ "tid", m_sTrackingCode},
			{ "an", WWW.EscapeURL(m_sAppName) },
			{ "av", WWW.EscapeURL(m_sAppVersion) },
			{ "cid", m_Guid.ToString() },
			{ "t", "appview" },
			{ "cd", WWW.EscapeURL(AppPage) }
		};
		
		if (startNewSession == true)
		{
			// "sc=start" makes this hit begin a new Analytics session.
			trackingParameters.Add("sc", "start");
		}
		
		StringBuilder builder = new StringBuilder();
		// Every pair is written as key=value followed by "&", for example "v=1&t=appview&", so the
		// last character is always a stray "&". The dictionary is never empty, so removing that
		// character is always in range.
		foreach (string Parameter in trackingParameters.Keys) 
			builder.AppendFormat("{0}={1}&", Parameter, trackingParameters[Parameter]);
   
		// remove the trailing ampersand, it's not needed
		builder.Remove((builder.Length - 1), 1);
		
		m_sLastRequest = m_sBaseURL + builder.ToString();
		m_requestQueue.Enqueue(m_sLastRequest);
		
		
		// Recorded after the hit is queued, so later LogEvent calls report this screen.
		m_sCurrentView = AppPage;
	}
	
	public void LogEvent(string sEvent)
	{
		LogEvent(sEvent, "", "");
	}
	
	public void LogEvent(string sEvent, string sEventCat, string sEventAction )
	{
		// An empty event name is ignored; a null name, category or action throws on Length.
		if (sEvent.Length == 0) 
			return;
		
		System.Random randomInt = new System.Random();
		Dictionary<string,string>	trackingParameters;
		
		// The label carries sEvent, and the screen name comes from the last app view. An empty
		// category or action is sent as "none", so LogEvent("help") sends ec=none and ea=none.
		trackingParameters = new Dictionary<string,string>() 
		{
			{ "v", "1" },
			{ "z", randomInt.Next(1000000000).ToString() },
			{ "tid", m_sTrackingCode},
			{ "an", WWW.EscapeURL(m_sAppName) },
			{ "av", WWW.EscapeURL(m_sAppVersion) },
			{ "cid", m_Guid.ToString() },
			{ "cd", WWW.EscapeURL(m_sCurrentView) },
			{ "t", "event" },
			{ "el", WWW.EscapeURL(sEvent) }
		};
		
		// Event if/else begin
		if (sEventCat.Length > 0)
			trackingParameters.Add("ec", WWW.EscapeURL(sEventCat));
		else
			trackingParameters.Add("ec", "none");
		// Event If/else end
		
		// Action If/else begin
		if (sEventAction.Length > 0)
			trackingParameters.Add("ea", WWW.EscapeURL(sEventAction));
		else
			trackingParameters.Add("ea", "none");
		// Action If/else End
				
		StringBuilder builder = new StringBuilder();
		foreach (string Parameter in trackingParameters.Keys) 
			builder.AppendFormat("{0}={1}&", Parameter, trackingParameters[Parameter]);
   
		// remove the trailing ampersand, it's not needed
		builder.Remove((builder.Length - 1), 1);
		
		// The hit is only queued here; OnUpdateManager sends it later.
		m_sLastRequest = m_sBaseURL + builder.ToString();
		m_requestQueue.Enqueue(m_sLastRequest);
	}
	
#endregion
}
