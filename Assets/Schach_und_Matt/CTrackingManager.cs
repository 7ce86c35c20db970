/*
 * Reports screens, button clicks, lessons and match results to two analytics back ends, Flurry and
 * the Google Analytics manager. It keeps the current screen, the current lesson ids and level, and
 * whether a button has been clicked on this screen. Callers report entering a screen first, and
 * later events read this state to build names and parameters. OnScreenChanged is the single path
 * for screen changes: it ends the previous screen's timed Flurry events, starts new ones, sends an
 * app view and resets the first-click flag. Its first call, made when the manager is added, opens
 * the sessions for both services.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// Each value's name, lowercased, becomes part of Flurry event names and Analytics screen names;
/// for example ROOM_WINE_CELLAR is reported as "room_wine_cellar". Renaming a value therefore
/// changes the reported data.
/// </summary>
public enum ETrackingScreens {
	CASTLE,
	CHESSBOOK,
	LESSON_SELECTION,
	LESSON_TRAIN,
	LESSON_TEACH,
	LOOKOUT, // map
	MAINMENU,
	OPTIONS,
	MATCH_HOTSEAT,
	MATCH_ONLINE,
	MATCH_PIRATE,
	MATCH_TRAINING,
	MATCH_REPLAY,
	ROOM_BARN,
	ROOM_BEDROOM,
	ROOM_PRE_BEDROOM,
	ROOM_CAPTAIN,
	ROOM_KITCHEN,
	ROOM_LIBRARY,
	ROOM_SALOON,
	ROOM_TOURNAMENT,
	ROOM_TOURNAMENT_ONLINE,
	ROOM_TOWER,
	ROOM_WEAPONS,
	ROOM_WINE_CELLAR,
	
	STARTING_GAME
}

namespace Schach_und_Matt
{
public class CTrackingManager : CDralaviaManagerBase {
	#region member variables

	private static CTrackingManager	m_Instance;
	
	/// <summary>
	/// Starts as STARTING_GAME, which OnScreenChanged treats as having no timed events to end.
	/// </summary>
	protected ETrackingScreens 			m_CurrentScreen;
	
	protected string 					m_LessonCurrentId;
	protected string					m_LessonCurrentSubId;
	/// <summary>
	/// Kept as a string; OnLessonLevelCompleted stores the next level number here for abort
	/// reports.
	/// </summary>
	protected string					m_LessonCurrentLevel;
	
	/// <summary>
	/// Cleared on every screen change, so the first click on each screen can be reported
	/// separately.
	/// </summary>
	protected bool						m_bButtonClickedThisScreen;

	#endregion
	
	#region getter/setter

	public static CTrackingManager Instance {
		get { 
			if (m_Instance == null) m_Instance = CDralaviaMasterManager.Instance.Get<CTrackingManager>();
			
			return m_Instance;
		}
    }

	#endregion

	#region construction/destruction

	public CTrackingManager () {
		m_CurrentScreen = ETrackingScreens.STARTING_GAME;

		m_bButtonClickedThisScreen = false;
	}

	#endregion

	#region Manager Lifecycle

	/// <summary>
	/// Sends the session-starting app view as soon as the manager is registered.
	/// </summary>
	protected override void OnAddManager () {
		OnGameStarted();
	}

	#endregion

	#region events

	private void OnGameStarted () {
		OnScreenChanged(ETrackingScreens.STARTING_GAME, null, null);
	}

	public void OnMainmenuStarted () {
		OnScreenChanged(ETrackingScreens.MAINMENU, null, null);
	}
	
	public void OnRoomStarted(ERoom room)
	{
		// Any room without a case below is reported as CASTLE.
		ETrackingScreens screen = ETrackingScreens.CASTLE;
		
		switch ( room )
		{
			case ERoom.BARN:
				screen = ETrackingScreens.ROOM_BARN;
				break;

			case ERoom.BEDROOM:
				screen = ETrackingScreens.ROOM_BEDROOM;
				break;
			
			case ERoom.CAPTAIN:
				screen = ETrackingScreens.ROOM_CAPTAIN;
				break;
			
			case ERoom.CASTLE_MAIN:
				screen = ETrackingScreens.CASTLE;
				break;
			
			case ERoom.CHESSBOOK:
				screen = ETrackingScreens.CHESSBOOK;
				break;
			
			case ERoom.KITCHEN:
				screen = ETrackingScreens.ROOM_KITCHEN;
				break;
			
			case ERoom.LIBRARY:
				screen = ETrackingScreens.ROOM_LIBRARY;
				break;
			
			case ERoom.LOOKOUT:
				screen = ETrackingScreens.LOOKOUT;
				break;
			
			case ERoom.SALOON:
				screen = ETrackingScreens.ROOM_SALOON;
				break;
			
			case ERoom.TOURNAMENT:
				screen = ETrackingScreens.ROOM_TOURNAMENT;
				break;
			
			case ERoom.TOWER:
				screen = ETrackingScreens.ROOM_TOWER;
				break;
			
			case ERoom.WEAPONS:
				screen = ETrackingScreens.ROOM_WEAPONS;
				break;

			case ERoom.IAP_1_WINE_CELLAR:
				screen = ETrackingScreens.ROOM_WINE_CELLAR;
				break;
			
			case ERoom.TOURNAMENTONLINE:
				screen = ETrackingScreens.ROOM_TOURNAMENT_ONLINE;
				break;
		}
		
		OnScreenChanged(screen, null, null);
	}

	public void OnLessonSelectionStarted (string lessonId) {
		// Set before OnScreenChanged, which reads it to build the screen name. For lesson id "L3"
		// the app view is "lesson_selection_L3" and the Flurry screen parameter is
		// "lesson_selection L3".
		m_LessonCurrentId = lessonId;
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("lesson_id", lessonId);
		OnScreenChanged(ETrackingScreens.LESSON_SELECTION, Parameter, lessonId);
	}
	
	public void OnLessonStarted (ELessonState type, string lessonId, string sublessonId, string currentLevel) {
		m_LessonCurrentId = lessonId;
		m_LessonCurrentLevel = currentLevel;
		m_LessonCurrentSubId = sublessonId;

		// Every lesson state other than TRAIN is reported as a teaching lesson.
		ETrackingScreens screen = ETrackingScreens.LESSON_TEACH;
		if (type == ELessonState.TRAIN) {
			screen = ETrackingScreens.LESSON_TRAIN;
		}
		
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		// The combined id also becomes the app view suffix; for lesson "pawn", sublesson "2" in
		// TRAIN the app view is "lesson_train_pawn_2".
		Parameter.Add("lesson", lessonId+"_"+sublessonId);
		Parameter.Add("lesson_id", lessonId);
		Parameter.Add("sublesson_id", sublessonId);

		OnScreenChanged(screen, Parameter, lessonId+"_"+sublessonId);
	}

	public void OnChessbookLessonStarted (ELessonState type, string lessonId, string sublessonId) {
		// Sent to Flurry only, and carries just the sublesson id.
		string eventName = "chessbook_start_lesson";

		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("sublesson_id", sublessonId);

		CFlurryManager.Instance.LogEvent(eventName, Parameter);
	}

	public void OnTrainingMatchStarted () {
		OnScreenChanged(ETrackingScreens.MATCH_TRAINING, null, null);

		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "training");

		// The third argument makes "match_started" a timed Flurry event; the match result methods
		// below end it.
		CFlurryManager.Instance.LogEvent("match_started", Parameter, true);
	}

	public void OnPirateMatchStarted () {
		OnScreenChanged(ETrackingScreens.MATCH_PIRATE, null, null);

		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "pirate");

		CFlurryManager.Instance.LogEvent("match_started", Parameter, true);
	}

	public void OnHotseatMatchScreenStarted () {
		OnScreenChanged(ETrackingScreens.MATCH_HOTSEAT, null, null);
	}

	/// <summary>
	/// Hotseat and online matches report the screen and the match start separately. The screen
	/// method changes the tracked screen, while this method only logs events and leaves the tracked
	/// screen as it is.
	/// </summary>
	public void OnHotseatMatchStarted () {
		string eventName = "match_hotseat_started";
		CFlurryManager.Instance.LogEvent(eventName);
			
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "hotseat");
			
		CFlurryManager.Instance.LogEvent("match_started", Parameter, true);
		
		CGoogleAnalyticsManager.Instance.LogEvent("started", "match", "hotseat");
	}

	public void OnOnlineMatchScreenStarted () {
		OnScreenChanged(ETrackingScreens.MATCH_ONLINE, null, null);
	}

	public void OnOnlineMatchStarted () {
		string eventName = "match_online_started";
		CFlurryManager.Instance.LogEvent(eventName);
			
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "online");
			
		CFlurryManager.Instance.LogEvent("match_started", Parameter, true);
		
		CGoogleAnalyticsManager.Instance.LogEvent("started", "match", "online");
	}

	public void OnOptionsStarted () {
		OnScreenChanged(ETrackingScreens.OPTIONS, null, null);
	}

	public void OnButton (string buttonId) {
		OnButton(buttonId, null);
	}

	protected void OnButton (string buttonId, Dictionary<string,string> flurryParameter) {
		// Read before being set, so wasFirstButton is true only for the first click since the last
		// screen change.
		bool wasFirstButton = !m_bButtonClickedThisScreen;
		m_bButtonClickedThisScreen = true;

		string eventnameSuffix = m_CurrentScreen.ToString().ToLowerInvariant();
		if (flurryParameter == null)
			flurryParameter = new Dictionary<string, string>();
		flurryParameter.Add("button", buttonId);

		// Lesson screens attach the lesson ids stored by the last lesson start or lesson
		// selection.
		if (m_CurrentScreen == ETrackingScreens.LESSON_TRAIN || m_CurrentScreen == ETrackingScreens.LESSON_TEACH) {
			flurryParameter.Add("lesson", m_LessonCurrentId+"_"+m_LessonCurrentSubId);
			flurryParameter.Add("lesson_id", m_LessonCurrentId);
			flurryParameter.Add("sublesson_id", m_LessonCurrentSubId);
		}
		else if (m_CurrentScreen == ETrackingScreens.LESSON_SELECTION) {
			flurryParameter.Add("lesson_id", m_LessonCurrentId);
		}

		string eventName = "clicked";
		if (wasFirstButton)
			eventName+="_first_time";
		
		// For example, a first click on "play" in the main menu sends an Analytics event with
		// label "play", category "button" and action "clicked_first_time". It also sends the
		// Flurry events "mainmenu_button" and "mainmenu_first_button".
		CGoogleAnalyticsManager.Instance.LogEvent(buttonId, "button", eventName);
		
		CFlurryManager.Instance.LogEvent(eventnameSuffix+"_button", flurryParameter);
		if (wasFirstButton)
			CFlurryManager.Instance.LogEvent(eventnameSuffix+"_first_button", flurryParameter);
	}

	public void OnAnimation (string animationId) {
		// Goes through OnButton, so an animation counts as a button click and can use up the
		// screen's first-click flag.
		OnButton("ANIM_" + animationId);
		
		CGoogleAnalyticsManager.Instance.LogEvent(animationId, "animation", "played");
	}

	public void OnLessonCompleted () {
		// Named after the current screen, for example "lesson_teach_completed"; the ids come from
		// the last OnLessonStarted.
		string eventName = m_CurrentScreen.ToString().ToLowerInvariant()+"_completed";

		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("lesson", m_LessonCurrentId+"_"+m_LessonCurrentSubId);
		Parameter.Add("lesson_id", m_LessonCurrentId);
		Parameter.Add("sublesson_id", m_LessonCurrentSubId);

		CFlurryManager.Instance.LogEvent(eventName, Parameter);
		
		// Only LESSON_TEACH reports "teach"; any other current screen reports "train".
		CGoogleAnalyticsManager.Instance.LogEvent("lesson_completed", "lesson", (m_CurrentScreen== ETrackingScreens.LESSON_TEACH) ? "teach" : "train");
	}

	public void OnLessonLevelCompleted (int level) {
		// Stores the level after the completed one, so level 2 gives "3" and an abort afterwards
		// is reported as "aborted_at_level_3".
		m_LessonCurrentLevel = level+1 + "";
	}

	public void OnLessonAborted () {
		string eventName = m_CurrentScreen.ToString().ToLowerInvariant()+"_aborted";

		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("lesson", m_LessonCurrentId+"_"+m_LessonCurrentSubId);
		Parameter.Add("lesson_id", m_LessonCurrentId);
		Parameter.Add("sublesson_id", m_LessonCurrentSubId);
		
		CFlurryManager.Instance.LogEvent(eventName, Parameter);
		
		// The level is whatever OnLessonStarted or OnLessonLevelCompleted stored last.
		CGoogleAnalyticsManager.Instance.LogEvent("aborted_at_level_" + m_LessonCurrentLevel, "lesson", (m_CurrentScreen== ETrackingScreens.LESSON_TEACH) ? "teach" : "train");
	}

	public void OnHelp () {
		// Counted as a button click first; a separate Flurry "help" event then describes the
		// screen, for example "lesson_train pawn_2".
		OnButton("help");

		string eventName = m_CurrentScreen.ToString().ToLowerInvariant();
		if (m_CurrentScreen == ETrackingScreens.LESSON_TRAIN || m_CurrentScreen == ETrackingScreens.LESSON_TEACH) {
			eventName += " "+m_LessonCurrentId+"_"+m_LessonCurrentSubId;
		}
		else if (m_CurrentScreen == ETrackingScreens.LESSON_SELECTION) {
			eventName += " "+m_LessonCurrentId;
		}

		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("screen", eventName);

		CFlurryManager.Instance.LogEvent("help", Parameter);
	}

	public void OnMatchAborted () {
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "aborted");
		
		// Each match result method logs the same sequence: a screen-specific "_ended" event, a
		// level-specific one for pirate matches, a generic "match_ended", the end of the timed
		// "match_started" event, and an Analytics result event.
		CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_ended", Parameter);
		
		if (m_CurrentScreen == ETrackingScreens.MATCH_PIRATE) {
			// The level comes from the saved captain level; level 4 on the pirate screen gives
			// "match_pirate_level4_ended".
			CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_level"+CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel+"_ended", Parameter);
		}
		
		CFlurryManager.Instance.LogEvent("match_ended", Parameter);
		CFlurryManager.Instance.EndTimedEvent("match_started");
		
		CGoogleAnalyticsManager.Instance.LogEvent("aborted", "match", "result");
	}

	public void OnMatchDraw (EDrawType type) {
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		// The type is reported as "draw_" followed by the lowercased enum name, in both Flurry and
		// Analytics.
		Parameter.Add("type", "draw_"+type.ToString().ToLowerInvariant());
		
		CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_ended", Parameter);
		
		if (m_CurrentScreen == ETrackingScreens.MATCH_PIRATE) {
			CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_level"+CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel+"_ended", Parameter);
		}
		
		CFlurryManager.Instance.LogEvent("match_ended", Parameter);
		CFlurryManager.Instance.EndTimedEvent("match_started");
		
		CGoogleAnalyticsManager.Instance.LogEvent("draw_"+type.ToString().ToLowerInvariant(), "match", "result");
	}

	public void OnMatchWon (EWinType type) {
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "win_"+type.ToString().ToLowerInvariant());
		
		CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_ended", Parameter);
		
		if (m_CurrentScreen == ETrackingScreens.MATCH_PIRATE) {
			CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_level"+CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel+"_ended", Parameter);
		}
		
		CFlurryManager.Instance.LogEvent("match_ended", Parameter);
		CFlurryManager.Instance.EndTimedEvent("match_started");
		
		CGoogleAnalyticsManager.Instance.LogEvent("win_"+type.ToString().ToLowerInvariant(), "match", "result");
	}

	public void OnMatchLost (EWinType type) {
		Dictionary<string,string> Parameter = new Dictionary<string, string>();
		Parameter.Add("type", "lost_"+type.ToString().ToLowerInvariant());
		
		CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_ended", Parameter);
		
		if (m_CurrentScreen == ETrackingScreens.MATCH_PIRATE) {
			CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant()+"_level"+CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel+"_ended", Parameter);
		}
		
		CFlurryManager.Instance.LogEvent("match_ended", Parameter);
		CFlurryManager.Instance.EndTimedEvent("match_started");
		
		CGoogleAnalyticsManager.Instance.LogEvent("lost_"+type.ToString().ToLowerInvariant(), "match", "result");
	}
	
	public void OnCrosspromotionClicked (string appId) {
		Dictionary<string,string> parameter = new Dictionary<string, string>();
		parameter.Add("appid", appId);
		
		CFlurryManager.Instance.LogEvent("crosspromotion_clicked", parameter);
		// The Analytics label is the app id prefixed with "crosspromo_".
		CGoogleAnalyticsManager.Instance.LogEvent("crosspromo_" + appId, "crosspromotion", "clicked");
	}

	private void OnScreenChanged (ETrackingScreens screen, Dictionary<string,string> flurryParameter, string googleAdditionalScreenName) {
		// end old events
		if (m_CurrentScreen != ETrackingScreens.STARTING_GAME) {
			CFlurryManager.Instance.EndTimedEvent(m_CurrentScreen.ToString().ToLowerInvariant());
			CFlurryManager.Instance.EndTimedEvent("screen_changed");
		}
		
		// start new screen event
		m_CurrentScreen = screen;

		// A non-empty suffix gets a leading underscore; a null one stays null and adds nothing
		// when concatenated, so the app view is just the screen name.
		if (googleAdditionalScreenName != string.Empty && googleAdditionalScreenName != null) {
			googleAdditionalScreenName = "_"+googleAdditionalScreenName;
		}
		
		if (m_CurrentScreen != ETrackingScreens.STARTING_GAME) {
			// Passing true makes the screen a timed Flurry event, which is ended on the next
			// screen change.
			CFlurryManager.Instance.LogEvent(m_CurrentScreen.ToString().ToLowerInvariant(), flurryParameter, true);
			
			string screenString = m_CurrentScreen.ToString().ToLowerInvariant();
			if (m_CurrentScreen == ETrackingScreens.LESSON_SELECTION) {
				screenString += " "+m_LessonCurrentId;
			} else if (m_CurrentScreen == ETrackingScreens.LESSON_TEACH || m_CurrentScreen == ETrackingScreens.LESSON_TRAIN) {
				screenString += " "+m_LessonCurrentId+"_"+m_LessonCurrentSubId;
			}
			
			if (flurryParameter == null) {
				flurryParameter = new Dictionary<string, string>();
			}
			// Added to the same dictionary after it was passed to the first event; Add throws if
			// the caller's dictionary already holds "screen".
			flurryParameter.Add("screen", screenString);
			
			// start on screen changed event
			CFlurryManager.Instance.LogEvent("screen_changed", flurryParameter, true);

			// Sent without starting a new session; only the start screen does that.
			CGoogleAnalyticsManager.Instance.LogAppView(m_CurrentScreen.ToString().ToLowerInvariant()+googleAdditionalScreenName, false);
		}
		else {
			// Reached only for STARTING_GAME; it opens the Flurry session and, through the
			// new-session flag, an Analytics session.
			CFlurryManager.Instance.StartSession();
			CGoogleAnalyticsManager.Instance.LogAppView(m_CurrentScreen.ToString().ToLowerInvariant()+googleAdditionalScreenName, true);
		}

		// Reset last, so the first click on the new screen counts as a first click again.
		m_bButtonClickedThisScreen = false;
	}

	#endregion
}
}
