using UnityEngine;
using MelveLio;

namespace Schach_und_Matt
{
	/// <summary>
	/// Shows the achievement dialog when CSocialGamingManager reports a completed achievement. It
	/// listens to both the manager and the dialog, telling them apart by event source. Close hides
	/// the dialog; the Facebook button hides it and publishes the shown achievement. OnStart must
	/// run before any event arrives, because it finds the dialog and registers both listeners.
	/// </summary>
	internal class CGuiAchievementOverlay : CLogicGuiBase, IDralaviaEventListener
	{
		private CSuMAchievementDialog m_achievementDialog;

		//////////////////////////////////////////////////////////////////////

		public CGuiAchievementOverlay()
		{
			GuiScene = "Scn_AchievementOverlay";
		}

		//////////////////////////////////////////////////////////////////////

		public CSuMAchievementDialog achievementDialog { get { return m_achievementDialog; } }

		//////////////////////////////////////////////////////////////////////

		public override void OnStart()
		{
			base.OnStart();

			// Expects the hierarchy OverlayRoot/DialogAchievement. If Find returns null, the
			// GetComponent call on the next line throws a NullReferenceException.
			Transform dialogTrans = FindElement("OverlayRoot").transform.Find("DialogAchievement");
			m_achievementDialog = dialogTrans.GetComponent<CSuMAchievementDialog>();
			m_achievementDialog.AddDralaviaEventListener(this);
			CSocialGamingManager.Instance.AddDralaviaEventListener(this);
		}

		//////////////////////////////////////////////////////////////////////

		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			// Compares by reference against the two senders registered in OnStart; events from any
			// other source are ignored.
			if (aSource == CSocialGamingManager.Instance)
			{
				if (aEventId == CSocialGamingManager.EVENT_ACHIEVEMENT_COMPLETED)
				{
					// The `as` cast yields null if the event data is not CAchievementData, and
					// that null is passed to the dialog unchanged.
					CAchievementData achData = aEventData as CAchievementData;
					m_achievementDialog.SetAchievementData(achData);
					m_achievementDialog.Show();
				}
			}
			else if (aSource == m_achievementDialog)
			{
				if (aEventId == CSuMAchievementDialog.EVENT_BUTTON_CLOSE)
				{
					m_achievementDialog.Hide();
				}
				else if (aEventId == CSuMAchievementDialog.EVENT_BUTTON_FACEBOOK)
				{
					m_achievementDialog.Hide();
					// Publishes the dialog's current data, which is the achievement last set by
					// the completion event. The callback only logs whether publishing completed.
					CFacebookUtils.PublishAchievement(m_achievementDialog.data, OnPublishAchievementComplete);
				}
			}
		}
		
		//////////////////////////////////////////////////////////////////////
	
		private void OnPublishAchievementComplete(bool _bComplete)
		{
			CDralaviaDebug.Log("OnPublishAchievementComplete: " + _bComplete);
		}
	}
}
