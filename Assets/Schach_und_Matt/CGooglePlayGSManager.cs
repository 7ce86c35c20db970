/*
 * Connects the game's social-gaming layer to Google Play Game Services. It maps internal
 * achievement and leaderboard identifiers to remote ones through CSuMConstants tables and forwards
 * sign-in, unlock, increment, score and UI calls to PlayGameServices. It also turns the service's
 * callbacks into events on the base class's dispatcher. Callbacks are attached in OnAddManager and
 * detached in OnRemoveManager. Remote achievement metadata is cached under internal identifiers on
 * sign-in and on LoadAchievements, and ReportAchievement compares local progress with that cache,
 * recording each sent report in a pending map that the matching callback clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Schach_und_Matt
{
	public class CGooglePlayGSManager : CSocialGamingManager
	{
		/// <summary>
		/// Last fetched remote metadata, keyed by internal identifier; ReportAchievement reads it
		/// to choose unlock or increment and to compute step deltas, and success callbacks update
		/// entries in place.
		/// </summary>
		private Dictionary<String, GPGAchievementMetadata> m_achievementDataRemote;
		/// <summary>
		/// Reports sent but not yet answered, keyed by internal identifier; an entry blocks a
		/// second report of the same achievement until a success or failure callback removes it.
		/// </summary>
		private Dictionary<String, GPGAchievementMetadata> m_achievementDataProgress;

		public CGooglePlayGSManager()
		{
			m_achievementDataProgress = new Dictionary<string, GPGAchievementMetadata>();
			m_achievementDataRemote = new Dictionary<string, GPGAchievementMetadata>();
		}

		//--------------------------------------
		private string getAchievementIdentifier(string identifier)
		{
			// The dictionary indexer throws KeyNotFoundException for an identifier missing from
			// the table.
			return CSuMConstants.ACHIEVEMENT_GOOGLE_IDS[identifier];
		}
		//--------------------------------------
		private string getAchievementInternalIdentifier(string identifier)
		{
			// Reverse lookup by linear scan of the values; an identifier with no entry comes back
			// unchanged, so unmapped remote achievements are cached under their remote id.
			foreach (var item in CSuMConstants.ACHIEVEMENT_GOOGLE_IDS)
			{
				if (item.Value == identifier)
					return item.Key;
			}

			return identifier;
		}
		//--------------------------------------
		private string getLeaderboardIdentifier(string identifier)
		{
			return CSuMConstants.LEADERBOARD_GOOGLE_IDS[identifier];
		}
		//--------------------------------------
		private string getLeaderboardInternalIdentifier(string identifier)
		{
			// Reverse leaderboard lookup by linear scan, returning the input unchanged when no
			// value matches.
			foreach (var item in CSuMConstants.LEADERBOARD_GOOGLE_IDS)
			{
				if (item.Value == identifier)
					return item.Key;
			}

			return identifier;
		}
		//--------------------------------------
		protected override void OnAddManager()
		{
			base.OnAddManager();

			// Nine callbacks are attached here and the same nine are detached in OnRemoveManager,
			// so a handler added here needs a matching removal there.
			GPGManager.AddAuthenticationFailedEvent(OnAuthenticationFailed);
			GPGManager.AddAuthenticationSucceededEvent(OnAuthenticationSucceeded);
			GPGManager.AddUserSignedOutEvent(OnUserSignedOut);
			GPGManager.AddUnlockAchievementFailedEvent(OnUnlockAchievementFailed);
			GPGManager.AddUnlockAchievementSucceededEvent(OnUnlockAchievementSucceeded);
			GPGManager.AddIncrementAchievementFailedEvent(OnIncrementAchievementFailed);
			GPGManager.AddIncrementAchievementSucceededEvent(OnIncrementAchievementSucceeded);
			GPGManager.AddSubmitScoreFailedEvent(OnSubmitScoreFailed);
			GPGManager.AddSubmitScoreSucceededEvent(OnSubmitScoreSucceeded);
		}
		//--------------------------------------
		protected override void OnRemoveManager()
		{
			base.OnRemoveManager();

			GPGManager.RemoveAuthenticationFailedEvent(OnAuthenticationFailed);
			GPGManager.RemoveAuthenticationSucceededEvent(OnAuthenticationSucceeded);
			GPGManager.RemoveUserSignedOutEvent(OnUserSignedOut);
			GPGManager.RemoveUnlockAchievementFailedEvent(OnUnlockAchievementFailed);
			GPGManager.RemoveUnlockAchievementSucceededEvent(OnUnlockAchievementSucceeded);
			GPGManager.RemoveIncrementAchievementFailedEvent(OnIncrementAchievementFailed);
			GPGManager.RemoveIncrementAchievementSucceededEvent(OnIncrementAchievementSucceeded);
			GPGManager.RemoveSubmitScoreFailedEvent(OnSubmitScoreFailed);
			GPGManager.RemoveSubmitScoreSucceededEvent(OnSubmitScoreSucceeded);
		}
		//--------------------------------------
		public override bool IsAvailable
		{
			get
			{
				// Always true, so Authenticate always starts the service sign-in.
				return true;
			}
		}
		//--------------------------------------
		public override bool IsAuthenticated
		{
			get
			{
				return PlayGameServices.isSignedIn();
			}
		}
		//--------------------------------------
		public override void Authenticate()
		{
			if(IsAvailable)
			{
				PlayGameServices.authenticate();
			}
		}
		//--------------------------------------
		protected override void ReportAchievement(CAchievementData _data)
		{
			// A pending entry means a report is still in flight; the new call is dropped rather
			// than queued.
			if (m_achievementDataProgress.ContainsKey(_data.Identifier))
			{
				CDralaviaDebug.LogError("Already reporting this achievement.");
			}
			else
			{
				GPGAchievementMetadata dataRemote = null;
				// The cache is filled only after sign-in or LoadAchievements, so before either,
				// every report ends here without contacting the service.
				if (m_achievementDataRemote.ContainsKey(_data.Identifier))
				{
					dataRemote = m_achievementDataRemote[_data.Identifier];
				}
				else
				{
					CDralaviaDebug.LogError("Achievement not available on remote side.");
					return;
				}

				// A type of 0 takes the unlock path; any other type takes the increment path.
				if (dataRemote.type == 0)
				{
					// An unfinished achievement of this type sends nothing and leaves no pending
					// entry.
					if (_data.IsCompleted())
					{
						var gpgData = new GPGAchievementMetadata();
						gpgData.type = 0;
						// LoadAchievements reads state 0 as completed, so on success the cached
						// copy becomes completed.
						gpgData.state = 0;
						m_achievementDataProgress.Add(_data.Identifier, gpgData);

						PlayGameServices.unlockAchievement(getAchievementIdentifier(_data.Identifier), true);
					}
				}
				else
				{
					// The service takes a delta, not a total: with 3 steps cached remotely and 5
					// reached locally, 2 steps are sent and 5 is recorded as pending.
					int numNewSteps = _data.CompletedSteps - (int)dataRemote.completedSteps;

					// A zero or negative delta sends nothing, so local progress at or below the
					// cached count is not reported.
					if (numNewSteps <= 0)
					{
						CDralaviaDebug.LogWarning("Warning: numNewSteps < 0: " + numNewSteps);
						return;
					}

					var gpgData = new GPGAchievementMetadata();
					gpgData.type = 1;
					gpgData.completedSteps = dataRemote.completedSteps + numNewSteps;
					m_achievementDataProgress.Add(_data.Identifier, gpgData);

					PlayGameServices.incrementAchievement(getAchievementIdentifier(_data.Identifier), numNewSteps);
				}
			}
		}
		//--------------------------------------
		public override void ShowAchievements()
		{
			PlayGameServices.showAchievements();
		}
		//--------------------------------------
		public override void LoadAchievements()
		{
			List<GPGAchievementMetadata> data = PlayGameServices.getAllAchievementMetadata();
			List<CRemoteAchievementData> convertedData = new List<CRemoteAchievementData>();

			m_achievementDataRemote.Clear();

			foreach (var _item in data)
			{
				// Dictionary.Add throws ArgumentException if two remote achievements map to the
				// same internal identifier.
				m_achievementDataRemote.Add(getAchievementInternalIdentifier(_item.achievementId), _item);

				// A step count of 0 yields Progress 1, and a state of 0 is reported as completed.
				convertedData.Add(
					new CRemoteAchievementData(getAchievementInternalIdentifier(_item.achievementId))
					{
						CompletedSteps = (int)_item.completedSteps,
						NumberOfSteps = (int)_item.numberOfSteps,
						Progress = (_item.numberOfSteps != 0) ? (float)(_item.completedSteps / _item.numberOfSteps) : 1f,
						IsCompleted = _item.state == 0
					});
			}
			
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_LOAD_ACHIEVEMENTS_FINISHED, new CSocialGamingLoadAchievementsFinishedData(convertedData));
		}
		//--------------------------------------
		public override void ReportScore(string leaderboardIdentifier, long score)
		{
			PlayGameServices.submitScore(getLeaderboardIdentifier(leaderboardIdentifier), score);
		}
		//--------------------------------------
		public override void ShowLeaderboard(string leaderboardId)
		{
			PlayGameServices.showLeaderboard(getLeaderboardIdentifier(leaderboardId), GPGLeaderboardTimeScope.AllTime);
		}
		//--------------------------------------
		private void OnAuthenticationSucceeded(string user_id)
		{
			CDralaviaDebug.Log("Authentication with google play game services succeeded; userid: " + user_id);

			// Refills the cache the same way as LoadAchievements, without the load-finished event,
			// so reports can proceed right after sign-in.
			List<GPGAchievementMetadata> data = PlayGameServices.getAllAchievementMetadata();

			m_achievementDataRemote.Clear();

			foreach (var _item in data)
			{
				m_achievementDataRemote.Add(getAchievementInternalIdentifier(_item.achievementId), _item);
			}

			m_EventDispatcher.DispatchDralaviaEvent(EVENT_AUTH_PLAYER_FINISHED);
		}
		//--------------------------------------
		private void OnAuthenticationFailed(string err)
		{
			CDralaviaDebug.Log("Authentication with google play game services failed; error: " + err);
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_AUTH_PLAYER_FAILED, new CSocialGamingAuthFailedData(err));
		}
		//--------------------------------------
		private void OnUserSignedOut()
		{
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_PLAYER_LOGGED_OUT);
		}
		//--------------------------------------
		private void OnIncrementAchievementFailed(string id, string error)
		{
			// Dropping the pending entry lets the achievement be reported again; the cache keeps
			// its old values.
			string achievementId = getAchievementInternalIdentifier(id);
			if (m_achievementDataProgress.ContainsKey(achievementId))
			{
				m_achievementDataProgress.Remove(achievementId);
			}

			m_EventDispatcher.DispatchDralaviaEvent(EVENT_REPORT_ACHIEVEMENT_FAILED, new CSocialGamingReportAchievementFailedData(error));
		}
		//--------------------------------------
		private void OnIncrementAchievementSucceeded(string id, bool unlocked)
		{
			string achievementId = getAchievementInternalIdentifier(id);
			// Without a pending entry the finished event is still sent, and the cache is left
			// untouched.
			if (m_achievementDataProgress.ContainsKey(achievementId))
			{
				var gpgData = m_achievementDataProgress[achievementId];

				// Either kind of pending entry is copied into the cache, so the next
				// ReportAchievement computes its delta from the newly sent total.
				if (gpgData.type == 0)
				{
					m_achievementDataRemote[achievementId].state = gpgData.state;
				}
				else
				{
					m_achievementDataRemote[achievementId].completedSteps = gpgData.completedSteps;
				}

				m_achievementDataProgress.Remove(achievementId);
			}

			m_EventDispatcher.DispatchDralaviaEvent(EVENT_REPORT_ACHIEVEMENT_FINISHED, new CSocialGamingReportAchievementFinishedData(achievementId));
		}
		//--------------------------------------
		private void OnUnlockAchievementFailed(string id, string error)
		{
			string achievementId = getAchievementInternalIdentifier(id);
			if (m_achievementDataProgress.ContainsKey(achievementId))
			{
				m_achievementDataProgress.Remove(achievementId);
			}

			m_EventDispatcher.DispatchDralaviaEvent(EVENT_REPORT_ACHIEVEMENT_FAILED, new CSocialGamingReportAchievementFailedData(error));
		}
		//--------------------------------------
		private void OnUnlockAchievementSucceeded(string id, bool unlocked)
		{
			// Pending entries are handled exactly as in the increment success callback.
			string achievementId = getAchievementInternalIdentifier(id);
			if (m_achievementDataProgress.ContainsKey(achievementId))
			{
				var gpgData = m_achievementDataProgress[achievementId];

				if (gpgData.type == 0)
				{
					m_achievementDataRemote[achievementId].state = gpgData.state;
				}
				else
				{
					m_achievementDataRemote[achievementId].completedSteps = gpgData.completedSteps;
				}

				m_achievementDataProgress.Remove(achievementId);
			}

			m_EventDispatcher.DispatchDralaviaEvent(EVENT_REPORT_ACHIEVEMENT_FINISHED, new CSocialGamingReportAchievementFinishedData(achievementId));
		}
		//--------------------------------------
		private void OnSubmitScoreFailed(string id, string err)
		{
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_REPORT_SCORE_FAILED, new CSocialGamingReportScoreFailedData(err));
		}
		//--------------------------------------
		private void OnSubmitScoreSucceeded(string id, Dictionary<string, object> infos)
		{
			// The remote leaderboard id is mapped back so listeners receive the internal
			// identifier.
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_REPORT_SCORE_FINISHED, new CSocialGamingReportScoreFinishedData(getLeaderboardInternalIdentifier(id)));
		}
	}
}
