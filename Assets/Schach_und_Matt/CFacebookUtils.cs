/*
 * Posts achievement and highscore messages to the player's Facebook feed through CFacebookManager,
 * one post at a time. The public publish methods build a parameter dictionary from localized texts
 * and hand it to PublishFeed. PublishFeed sets a busy flag and keeps the parameters and the
 * completion handler in static fields. Control then runs through a callback chain: log in if the
 * session is not valid, ask for "publish_actions" if that permission is missing, then POST to
 * "me/feed". Every failure step, and the final callback, clears the shared state and calls the
 * handler once, with false or true.
 */
using System;
using System.Collections.Generic;

namespace Schach_und_Matt
{
	public static class CFacebookUtils
	{
		#region MEMBERS

        /// <summary>
        /// Busy flag. While it is set, further publish calls are logged and dropped.
        /// </summary>
        private static bool m_bBlock = false;
        /// <summary>
        /// Holds the feed parameters across the asynchronous login and reauthorization steps until
        /// the graph request is made.
        /// </summary>
        private static Dictionary<string, object> m_PublishParams = null;
        /// <summary>
        /// Handler for the publish in progress. PublishFeed replaces a null handler with an empty
        /// delegate, so the later steps can call it without a null check.
        /// </summary>
        private static Action<bool> m_CompletionHandler = null;

        #endregion // MEMBERS
        
        #region PUBLIC_METHODS
 
		public static void PublishAchievement(CAchievementData data, Action<bool> completionHandler)
		{
	        Dictionary<string, object> prms = new Dictionary<string, object>();
			prms.Add("link", CSuMConstants.STORE_URL);
			prms.Add("name", CDralaviaLocaManager.GetInstance().Get(7306));
	        prms.Add("message", CDralaviaLocaManager.GetInstance().Get(7304));
	        prms.Add("picture", CSuMConstants.FACEBOOK_ACHIEVEMENT_PICTURE_URL);
	        // Caption and description come from the achievement's localized title and description.
	        prms.Add("caption", CDralaviaLocaManager.GetInstance().Get(data.meta.TitleLocaId));
	        prms.Add("description", CDralaviaLocaManager.GetInstance().Get(data.meta.DescriptionLocaId));
	        PublishFeed(prms, completionHandler);
		}

        public static void PublishHighscore(int score, int totalScore, Action<bool> completionHandler)
        {
	        Dictionary<string, object> prms = new Dictionary<string, object>();
			prms.Add("link", CSuMConstants.STORE_URL);
			prms.Add("name", CDralaviaLocaManager.GetInstance().Get(7306));
			// Score and totalScore are passed to the localization lookup as arguments for that
			// text.
			prms.Add("message", CDralaviaLocaManager.GetInstance().Get(7305, score, totalScore));
	        prms.Add("picture", CSuMConstants.FACEBOOK_SCORE_PICTURE_URL);
	        PublishFeed(prms, completionHandler);
        }

        /// <summary>
        /// Compares each session permission, cast to string, with the requested one by exact match.
        /// It logs each permission while scanning and returns false for an empty list.
        /// </summary>
        public static bool HasPermission(string permission)
        {
            List<object> permissions = CFacebookManager.Instance.GetSessionPermissions();
            foreach (object obj in permissions)
            {
                CDralaviaDebug.Log((string)obj);
                if ((string)obj == permission)
                    return true;
            }

            return false;
        }

        #endregion // PUBLIC_METHODS


	    #region PRIVATE_METHODS

        private static void PublishFeed(Dictionary<string, object> prms, Action<bool> completionHandler)
        {
            // A rejected call returns without invoking its completionHandler, so a caller waiting
            // on it gets no answer.
            if (m_bBlock)
            {
			    CDralaviaDebug.LogError("Last publish action did not finished yet.");
			    return;
            }

            m_bBlock = true;
            m_PublishParams = prms; 
            if (completionHandler == null)
            {
                completionHandler = delegate(bool success)
                    {
                    };
            }
            m_CompletionHandler = completionHandler;

            // If Facebook is not initialized, the state is reset and false is reported at once,
            // before PublishFeed returns.
            if (CFacebookManager.Instance.GetState() != CFacebookManager.EState.INITIALIZED)
            {
                CDralaviaDebug.LogError("Facebook is not ready yet.");
                m_bBlock = false;
                m_PublishParams = null;
                m_CompletionHandler(false);
                m_CompletionHandler = null;
            }
            else
            {
                if (!CFacebookManager.Instance.IsSessionValid())
                {
                    // The handler is registered before Login so that the login result reaches
                    // OnLoginFinished. With a valid session, the chain continues at once instead.
                    CFacebookManager.Instance.AddLoginFinishedHandler(OnLoginFinished);
                    CFacebookManager.Instance.Login(new string[] { "basic_info" });
                }
                else
                {
                    OnLoginFinished(true, "");
                }
            }
        }

        private static void OnLoginFinished(bool success, string error)
        {
            // Unregisters itself first, so that a later, unrelated login event does not run this
            // publish chain again.
            CFacebookManager.Instance.RemoveLoginFinishedHandler(OnLoginFinished);

            if (!success)
            {
                CDralaviaDebug.LogError("Error while logging in to facebook: " + error);
                m_bBlock = false;
                m_PublishParams = null;
                m_CompletionHandler(false);
                m_CompletionHandler = null;
            }
            else if (!HasPermission("publish_actions"))
            {
                CFacebookManager.Instance.AddReauthorizationFinishedHandler(OnPublishActionGranted);
                // Missing publish permission leads to reauthorization with a friends audience, and
                // the chain continues in OnPublishActionGranted.
                CFacebookManager.Instance.ReauthorizeWithPublishPermissions(new string[] { "publish_actions" }, CFacebookManager.EAudience.FRIENDS);
            }
            else
            {
                OnPublishActionGranted(true, "");
            }
        }

        private static void OnPublishActionGranted(bool success, string error)
        {
			// Unregisters for the same reason as in OnLoginFinished.
			CFacebookManager.Instance.RemoveReauthorizationFinishedHandler(OnPublishActionGranted);
            
            if (!success)
            {
                CDralaviaDebug.LogError("Error while reauthorizing with facebook: " + error);
                m_bBlock = false;
                m_PublishParams = null;
                m_CompletionHandler(false);
                m_CompletionHandler = null;
            }
            else
            {
                // Posts the stored parameters; the result comes back in OnPublishFeedFinished.
                CFacebookManager.Instance.GraphRequest("me/feed", CFacebookManager.EHTTPMethod.POST, m_PublishParams, OnPublishFeedFinished);
            }
        }

		/// <summary>
		/// Reports true to the handler whatever msg and data contain, and clears the busy flag so
		/// the next publish can start.
		/// </summary>
		static void OnPublishFeedFinished(string msg, object data)
		{
			m_bBlock = false;
			m_PublishParams = null;
			m_CompletionHandler(true);
			m_CompletionHandler = null;
		}

		#endregion //PRIVATE_METHODS
	}
}
