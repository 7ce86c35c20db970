/*
 * Keeps the player's locally saved achievement progress in step with a remote game service, and
 * declares the abstract calls that each platform manager implements for achievements and
 * leaderboards. The constructor records the newest manager as the static Instance and gives it an
 * event dispatcher; on being added, the manager subscribes to its own events. When authentication
 * finishes it loads the remote achievements, and when they arrive it compares them with the local
 * records: local records that are ahead are reported, and remote completions are copied into the
 * local save. Achievements should be registered first, because registration creates the missing
 * saved records and attaches the metadata that the comparison reads.
 */
using System;
using System.Collections.Generic;
using Dralavia;

namespace Schach_und_Matt
{
	/// <summary>
	/// Event payload naming the achievement whose report finished.
	/// </summary>
	public class CSocialGamingReportAchievementFinishedData
	{
		public string Identifier { get; private set; }


		public CSocialGamingReportAchievementFinishedData(string _identifier)
		{
			this.Identifier = _identifier;
		}
	}
	
	/// <summary>
	/// Event payload naming the leaderboard a score was reported to.
	/// </summary>
	public class CSocialGamingReportScoreFinishedData
	{
		public string leaderboardIdentifier { get; private set; }
		
		
		public CSocialGamingReportScoreFinishedData(string _leaderboardIdentifier)
		{
			this.leaderboardIdentifier = _leaderboardIdentifier;
		}
	}

	/// <summary>
	/// Event payload carrying the remote achievements delivered with
	/// EVENT_LOAD_ACHIEVEMENTS_FINISHED.
	/// </summary>
	public class CSocialGamingLoadAchievementsFinishedData
	{
		public List<CRemoteAchievementData> RemoteAchievements { get; private set; }

		public CSocialGamingLoadAchievementsFinishedData(List<CRemoteAchievementData> _remoteAchievements)
		{
			this.RemoteAchievements = _remoteAchievements;
		}
	}

	public abstract class CSocialGamingManager : CDralaviaManagerBase, IDralaviaEventListener
	{
		/// <summary>
		/// Event ids passed to DispatchDralaviaEvent; listeners switch on them, and
		/// EVENT_ACHIEVEMENT_COMPLETED carries the CAchievementData that was just completed.
		/// </summary>
		public const int EVENT_AUTH_PLAYER_FINISHED = 0;
		public const int EVENT_AUTH_PLAYER_FAILED = 1;
		public const int EVENT_PLAYER_LOGGED_OUT = 2;
		public const int EVENT_REPORT_ACHIEVEMENT_FINISHED = 3;
		public const int EVENT_REPORT_ACHIEVEMENT_FAILED = 4;
		public const int EVENT_LOAD_ACHIEVEMENTS_FINISHED = 5;
		public const int EVENT_LOAD_ACHIEVEMENTS_FAILED = 6;
		public const int EVENT_REPORT_SCORE_FINISHED = 7;
		public const int EVENT_REPORT_SCORE_FAILED = 8;
		public const int EVENT_ACHIEVEMENT_COMPLETED = 9;

		public static void AddManager()
		{
			// Registers the Google Play implementation under the name "SocialGamingManager";
			// Instance is then whichever subclass constructor ran last.
			CDralaviaMasterManager.Instance.AddManager<CGooglePlayGSManager>("SocialGamingManager");
		}

		public static CSocialGamingManager Instance { get { return m_instance; } }

		#region Members
		private static CSocialGamingManager m_instance = null;
		
		protected CDralaviaEventDispatcher m_EventDispatcher;
		/// <summary>
		/// Keyed by achievement identifier; registering the same identifier again replaces the
		/// earlier entry.
		/// </summary>
		private Dictionary<string, CAchievementMeta> m_achievementMeta = new Dictionary<string, CAchievementMeta>();
		#endregion
		
		#region Constructors
		public CSocialGamingManager()
		{
			m_instance = this;
			m_EventDispatcher = new CDralaviaEventDispatcher(this);
		}
		#endregion

		#region Properties
		public abstract bool IsAvailable { get; }
		public abstract bool IsAuthenticated { get; }
		#endregion

		#region Methods
		
		#region CDralaviaManagerBase-Implementation
		protected override void OnAddManager()
		{
			base.OnAddManager();
			
			// Listening to its own dispatcher is what lets the auth and load events start the sync
			// in OnDralaviaEvent.
			this.AddDralaviaEventListener(this);
		}
		
		protected override void OnRemoveManager()
		{
			base.OnRemoveManager();
			
			// Only clears Instance if it still points here, so removing an older manager does not
			// null out a newer one.
			if(CSocialGamingManager.m_instance==this)
			{
				CSocialGamingManager.m_instance = null;
			}
		}
		#endregion

		#region CSocialGamingManager
		public abstract void Authenticate();

		/// <summary>
		/// Stores the metadata, creates a saved record for the achievement if none exists yet, and
		/// attaches the metadata to that record; CompareLocalAndRemote later reads NumberOfSteps
		/// from it.
		/// </summary>
		public void RegisterAchievement(CAchievementMeta aAchMeta)
		{
			this.m_achievementMeta[aAchMeta.Identifier] = aAchMeta;
			
			CPersistenceManager tmpPM = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			CAchievementData tmpAchData = tmpPM.playerScoreData.GetAchievementData(aAchMeta.Identifier);
			if(tmpAchData == null)
			{
				tmpAchData = new CAchievementData(aAchMeta.Identifier);
				tmpPM.playerScoreData.SetAchievementData(tmpAchData);
			}
			tmpAchData.meta = aAchMeta;
		}

		/// <summary>
		/// Ids missing from CSuMConstants.ACHIEVEMENT_ENABLED are only logged, and achievements
		/// that are already complete are left as they are. Otherwise the steps are added, saved and
		/// reported. The completed event fires only on the call that completes the achievement,
		/// because later calls stop at the IsCompleted check.
		/// </summary>
		public void IncreaseAchievementProgress(string aAchId, int aSteps)
		{
			CDralaviaDebug.Log("Increasing achievement ["+aAchId+"] progress by "+aSteps);
			if(CSuMConstants.ACHIEVEMENT_ENABLED.IndexOf(aAchId)==-1)
			{
				CDralaviaDebug.Log("Skipping the achievement because it is disabled.");
			}
			else
			{
				CPersistenceManager tmpPM = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
				CAchievementData tmpAchData = tmpPM.playerScoreData.GetAchievementData(aAchId);
				if(tmpAchData.IsCompleted())
				{
					CDralaviaDebug.Log("Achievement ["+aAchId+"] already completed.");
				}
				else
				{
					tmpAchData.CompletedSteps += aSteps;
					
					// Saving before reporting keeps the progress even if the report fails; the
					// next sync reports any local record that is ahead of the remote one.
					tmpPM.SavePlayerScoreData();
					
					ReportAchievement(tmpAchData);
					if(tmpAchData.IsCompleted())
					{
						CDralaviaDebug.Log("Achievement ["+aAchId+"] now completed!");
						m_EventDispatcher.DispatchDralaviaEvent(EVENT_ACHIEVEMENT_COMPLETED,tmpAchData);
					}
				}
			}
		}

		/// <summary>
		/// Expects a saved record for the id, which RegisterAchievement creates.
		/// </summary>
		public int GetAchievementNumCompletedSteps(string aAchId)
		{
			CPersistenceManager tmpPM = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			CAchievementData tmpAchData = tmpPM.playerScoreData.GetAchievementData(aAchId);
			return tmpAchData.CompletedSteps;
		}

		protected abstract void ReportAchievement(CAchievementData data);

		public abstract void ShowAchievements();

		public abstract void LoadAchievements();

		public abstract void ReportScore(string identifier, long score);

		public abstract void ShowLeaderboard(string identifier);
		#endregion

		#region IDralaviaEventListener implementation
		/// <summary>
		/// Only events from the current Instance are handled; the failure, logout and report cases
		/// deliberately do nothing.
		/// </summary>
		public void OnDralaviaEvent(object source, int eventId, object data)
		{
			if(source==CSocialGamingManager.Instance)
			{
				switch(eventId)
				{
				case EVENT_AUTH_PLAYER_FAILED:
					break;
				case EVENT_PLAYER_LOGGED_OUT:
					break;
				case EVENT_AUTH_PLAYER_FINISHED:
					InitCompareLocalAndRemote();
					break;
				case EVENT_LOAD_ACHIEVEMENTS_FINISHED:
					// The cast relies on load-finished events carrying this payload type, as the
					// dummy LoadAchievements sends.
					CSocialGamingLoadAchievementsFinishedData tmpLoadFinishedData = (CSocialGamingLoadAchievementsFinishedData)data;
					CompareLocalAndRemote(tmpLoadFinishedData.RemoteAchievements);
					break;
				case EVENT_REPORT_ACHIEVEMENT_FINISHED:
					break;
				case EVENT_REPORT_ACHIEVEMENT_FAILED:
					break;
				}
			}
		}

		private void InitCompareLocalAndRemote()
		{
			CDralaviaDebug.Log("Synchronizing local and remote achievements.");
			// The dummy manager reports IsAuthenticated as false, so its finished authentication
			// never leads to a load.
			if(CSocialGamingManager.Instance.IsAuthenticated)
			{
				CSocialGamingManager.Instance.LoadAchievements();
			}
		}

		/// <summary>
		/// Remote ids with no local record are only logged. A local record that has more progress,
		/// or that is completed when the remote one is not, is reported. A remote completion that
		/// is missing locally is copied into the local record. The data is saved once, after the
		/// loop, and only if something changed; an empty list changes nothing.
		/// </summary>
		private void CompareLocalAndRemote(List<CRemoteAchievementData> _remoteAchievements)
		{
			CPersistenceManager tmpPM = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			bool tmpDataChanged = false;
			
			foreach(CRemoteAchievementData tmpRemoteAch in _remoteAchievements)
			{
				CAchievementData tmpLocalAch = tmpPM.playerScoreData.GetAchievementData(tmpRemoteAch.Identifier);
				if(tmpLocalAch == null)
				{
					CDralaviaDebug.LogWarning("An achievement with id "+tmpRemoteAch.Identifier+" is not registered locally.");
				}
				else
				{
					//compare achievements on both accounts
					if((tmpLocalAch.GetProgress() > tmpRemoteAch.Progress) || (tmpLocalAch.IsCompleted() && !tmpRemoteAch.IsCompleted))
					{
						ReportAchievement(tmpLocalAch);
					}
					else if(tmpRemoteAch.IsCompleted && !tmpLocalAch.IsCompleted())
					{
						CDralaviaDebug.Log("Achievement "+tmpLocalAch.Identifier+" is solved on remote game service, but not locally. Solving it now.");
						// For example, with 2 of 5 steps done locally and the achievement complete
						// remotely, CompletedSteps becomes 5.
						tmpLocalAch.CompletedSteps = tmpLocalAch.meta.NumberOfSteps;
						tmpDataChanged = true;
					}
				}
			}
			
			if(tmpDataChanged)
			{
				tmpPM.SavePlayerScoreData();
			}
		}
		#endregion
		
		public void AddDralaviaEventListener(IDralaviaEventListener aEventListener)
		{
			m_EventDispatcher.AddDralaviaEventListener(aEventListener);
		}

		public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener)
		{
			m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
		}
		#endregion
	}

	/// <summary>
	/// Reports no service and answers calls locally, dispatching the matching finished event
	/// directly; the Show calls do nothing.
	/// </summary>
	public class CDummySocialGamingManager : CSocialGamingManager
	{
		#region CDralaviaManagerBase-Implementation
		protected override void OnAddManager()
		{
			base.OnAddManager();
		}
		
		protected override void OnRemoveManager()
		{
			base.OnRemoveManager();
		}
		#endregion

		#region Properties
		public override bool IsAvailable { get { return false; } }
		public override bool IsAuthenticated { get { return false; } }
		#endregion

		#region CSocialGamingManager
		public override void Authenticate()
		{
			// This triggers InitCompareLocalAndRemote, which stops there because IsAuthenticated
			// is false.
			this.m_EventDispatcher.DispatchDralaviaEvent(CSocialGamingManager.EVENT_AUTH_PLAYER_FINISHED);
		}

		protected override void ReportAchievement(CAchievementData data)
		{
			CDralaviaDebug.Log("Dummy: ReportAchievement:"+data.ToJSON().ToString());
			// Nothing is uploaded; listeners only receive the finished event with the identifier.
			m_EventDispatcher.DispatchDralaviaEvent(CSocialGamingManager.EVENT_REPORT_ACHIEVEMENT_FINISHED,new CSocialGamingReportAchievementFinishedData(data.Identifier));
		}
		
		public override void ShowAchievements()
		{
		}

		public override void LoadAchievements()
		{
			List<CRemoteAchievementData> tmpAchievementList = new List<CRemoteAchievementData>();
			
			// The empty list gives CompareLocalAndRemote nothing to compare.
			this.m_EventDispatcher.DispatchDralaviaEvent(CSocialGamingManager.EVENT_LOAD_ACHIEVEMENTS_FINISHED, new CSocialGamingLoadAchievementsFinishedData(tmpAchievementList));
		}
		
		public override void ReportScore(string leaderboardIdentifier, long score)
		{
			// The score is discarded; only the finished event is sent.
			this.m_EventDispatcher.DispatchDralaviaEvent(CSocialGamingManager.EVENT_REPORT_SCORE_FINISHED, new CSocialGamingReportScoreFinishedData(leaderboardIdentifier));
		}
		
		public override void ShowLeaderboard(string leaderboardId)
		{
		}
		#endregion
		
	}

}
