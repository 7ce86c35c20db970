/*
 * Drives the in-room tutorial for a room logic that implements ITutorialScene. It adds a tutorial
 * GUI logic and decides on start whether to play the library introduction, a room's help or
 * nothing. It then plays a list of CTutorialAction steps one at a time. Some steps advance at
 * once, others only when the tutorial GUI sends an event back through OnDralaviaEvent. Progress
 * lives in persisted tutorial data, an intro state plus per-scene visited flags, saved after each
 * change. OnParams must supply CTutorialLogicParams before OnLoad, and OnLoad must run before
 * OnStart or any play method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Schach_und_Matt.Multiplayer;

namespace Schach_und_Matt 
{
    public class CTutorialLogic : CLogic, IDralaviaEventListener
    {
        /// <summary>
        /// Dispatched by HandleTutorialActionSequenceFinished with the finished action list as
        /// event data.
        /// </summary>
        public const int EVENT_ACTION_SEQUENCE_FINISHED = 0;

        // ---

        private CTutorialLogicParams m_params = null;

        /// <summary>
        /// Added to the logic manager in OnLoad; its events are what move waiting steps forward.
        /// </summary>
        private CGuiTutorial m_guiTutorial = null;

        private List<CTutorialAction> m_actionSequence = null;
        /// <summary>
        /// Index of the action now playing; -1 means none has started yet, and a value equal to the
        /// list count means the sequence is finished.
        /// </summary>
        private int m_curActionSequenceStep = -1;

        /// <summary>
        /// Whether the scene's visited flag was still unset when OnStart ran; it keeps that value
        /// even after CheckForTutorialsAndPlay records the visit.
        /// </summary>
        private bool m_bFirstVisit;
        
        public CTutorialLogic()
        {
            
        }


        public CTutorialData tutorialData
        {
            get 
            { 
                // Fetched through the persistence manager on every access, so changes made here go
                // to the object that SaveTutorialData writes.
                return CDralaviaMasterManager.Instance.Get<CPersistenceManager>().tutorialData; 
            }
        }

        public bool IsFirstVisitOfCurrentRoom()
        {
            return m_bFirstVisit;
        }

        public bool IsTutorialActionSequencePlaying()
        {
            // Example: for a 3-action list the step runs -1, 0, 1, 2 and then 3, where this
            // returns false; it is also false before any sequence was set.
            return ( m_actionSequence != null && m_curActionSequenceStep < m_actionSequence.Count );
        }

        public CGuiTutorial guiTutorial
        {
            get
            {
                return m_guiTutorial;
            }
        }

        public override void OnParams(CLogicParams _Params)
        {
            base.OnParams(_Params);
            
            // Params of another type become null through the as-cast, which then makes OnLoad
            // throw.
            if (_Params != null)
            {
                m_params = _Params as CTutorialLogicParams;
            }
        }

        public override void OnLoad()
        {
            base.OnLoad();
            
            // Both checks stop the load early, which is why later methods cast baseLogic to
            // ITutorialScene and use m_params without null checks.
            if ( m_params == null )
            {
                throw new Exception("CTutorialLogic cannot be started without params!");
            }

            // check for interface ITutorialScene
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;
            if ( tutorialScene == null )
            {
                throw new Exception("Tutorial baseLogic must implement ITutorialScene");
            }

            // react on room enter scene events
            m_params.baseLogic.AddDralaviaEventListener( this );

            // add GuiTutorial logic
            CGuiTutorialParams guiTutorialParams = new CGuiTutorialParams();
            guiTutorialParams.GuiScene = m_params.doCamAspectAdjustment ? "HelpScene" : "HelpSceneNoAdj";
            m_guiTutorial = CLogicManager.Instance.AddLogic<CGuiTutorial>(guiTutorialParams);
            // Without this listener the GUI's events would never reach HandleGuiTutorialEvent and
            // waiting steps would never advance.
            m_guiTutorial.AddDralaviaEventListener( this );
        }

        public override void OnStart()
        {
            base.OnStart();
            
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;

            // check first visit
            m_bFirstVisit = !tutorialData.GetTutorialSceneVisited( tutorialScene.GetTutorialSceneId() );
            
            // Runs before the check below so the state change lands first; example: entering the
            // castle at STEP_01_LIBRARY sets INTRODUCTION_COMPLETED, so the castle's room help is
            // chosen instead of the intro list.
            OnEnterScene( tutorialScene );
            
            // start tutorial, if required
            CheckForTutorialsAndPlay();
        }


        /// <summary>
        /// Plays the current room's help on request, without looking at first visit or
        /// tutorialEnabled; a room whose help list is empty plays nothing.
        /// </summary>
        public void PlayRoomHelp()
        {
            // check for interface ITutorialScene
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;

            // add tutorial actions
            List<CTutorialAction> actions = GetRoomHelpTutorialActionSequence();
            if (actions != null && actions.Count > 0)
            {
                PlayTutorialActionSequence( actions );
            }
        }

        /// <summary>
        /// Calling this while another sequence plays replaces that list and starts again at its
        /// first action. The help and back buttons stay hidden until
        /// HandleTutorialActionSequenceFinished shows them again.
        /// </summary>
        public void PlayTutorialActionSequence( List<CTutorialAction> aActions )
        {
            // disable back and help button
            CGuiRoomBase.HelpButtonVisible = false;
            CGuiRoomBase.BackButtonVisible = false;

            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;
            // The scene is told the current tutorial state before the first action plays.
            tutorialScene.PreStartTutorialActionSequence( tutorialData.tutorialState );

            m_actionSequence = aActions;
            // Reset to -1 so the increment in PlayNextTutorialAction lands on index 0.
            m_curActionSequenceStep = -1;
            
            PlayNextTutorialAction();
        }

        public void ShowTextPopup( int aLocaId )
        {
            m_guiTutorial.ShowDialog( aLocaId );
        }
        
        /// <summary>
        /// The scene turns the anchor name into a position; aLooped and aWaitForAnim are passed to
        /// the GUI marker unchanged.
        /// </summary>
        public void ShowHighlight( string aAnchorName, bool aLooped, bool aWaitForAnim )
        {
            // get position
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;
            Vector3 pos = tutorialScene.GetTutorialMarkerPosition( aAnchorName );

            // show marker
            m_guiTutorial.ShowMarker( pos, aLooped, aWaitForAnim );
        }

        /// <summary>
        /// Unlike the other show methods, this one calls PlayNextTutorialAction itself, so a hide
        /// step moves straight on to the next action.
        /// </summary>
        public void HideHighlight( string aAnchorName )
        {
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;
            Vector3 pos = tutorialScene.GetTutorialMarkerPosition( aAnchorName );
            
            // hide marker
            m_guiTutorial.HideMarker();

            PlayNextTutorialAction();
        }
                
        /// <summary>
        /// With aWaitForEnd true the GUI is asked to wait for the speech; the sequence then moves
        /// on only through the GUI's event.
        /// </summary>
        public void PlaySpeech( string aSoundId, int aSubtitleLocaId, bool aWaitForEnd = false )
        {
            m_guiTutorial.PlaySpeechWithSubtitle( aSoundId, aSubtitleLocaId, aWaitForEnd );
        }


        // ---

        private void CheckForTutorialsAndPlay()
        {
            // check for interface ITutorialScene
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;
            // Stays null when nothing is due, which the check at the end treats the same as an
            // empty list.
            List<CTutorialAction> actions = null;

            // only room help tutorial needed, of intro was done
            if ( tutorialData.tutorialState == ETutorialState.INTRODUCTION_COMPLETED )
            {                
                // remember visit
                if ( m_bFirstVisit )
                {
                    // The visit is recorded and saved even when tutorialEnabled is false, so the
                    // scene counts as visited although its help was not played.
                    tutorialData.SetTutorialSceneVisited( tutorialScene.GetTutorialSceneId(), true );
                    CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveTutorialData();
                
                    // determine actions to play based on visited room
                    if ( tutorialScene.GetTutorialSceneId() != ERoom.LIBRARY.ToString() )
                    {
                        // The library is left out: after the intro it gets no automatic help on
                        // first visit, only through PlayRoomHelp.
                        actions = GetRoomHelpTutorialActionSequence();
                    }
                }
            }
            // get library intro
            else
            {
                // Before the intro is completed every room asks for the intro list. That list has
                // actions only in the library at STEP_01_LIBRARY, so elsewhere nothing plays.
                actions = GetIntroTutorialActionSequence();
            }

            // start tutorial if possible
            if ( tutorialData.tutorialEnabled )
            {
                if (actions != null && actions.Count > 0)
                {
                    PlayTutorialActionSequence( actions );
                }           
            }
        }
        
        private List<CTutorialAction> GetIntroTutorialActionSequence()
        {
            // Returns an empty list, never null, when the room or the state does not match.
            List<CTutorialAction> actions = new List<CTutorialAction>();
            
			if ( m_params.baseLogic is CLibraryRoomLogic )
			{
                if ( tutorialData.tutorialState == ETutorialState.STEP_01_LIBRARY )
                {
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14000 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14001 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14002 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14003 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14004 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14005 ) );
                    // Highlights alternate with speeches; each anchor name is resolved to a
                    // position by the scene in ShowHighlight.
                    actions.Add( CTutorialAction.HighlightLooped( "tut_00" ) );                        
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14020 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_01" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14021 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_02" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14022 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_03" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14023 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_04" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14024 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14025 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14026 ) );
                    // Removes the marker and goes straight on to the next speech without waiting
                    // for the GUI.
                    actions.Add( CTutorialAction.HideHighlight( "tut_04" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14027 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_05" ) );
                    // Shows the back button that PlayTutorialActionSequence hid, before the last
                    // speech; this step advances at once.
                    actions.Add( CTutorialAction.BackButtonVisible( true ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14028 ) );
                }
			}

            return actions;
        }
		
        private List<CTutorialAction> GetRoomHelpTutorialActionSequence()
        {
            // Chooses actions by the runtime type of the base logic; the first matching branch
            // wins, CCaptainRoomLogic matches but adds nothing, and unmatched rooms get an empty
            // list.
            List<CTutorialAction> actions = new List<CTutorialAction>();

			if ( m_params.baseLogic is CChessbookRoomLogic )
			{
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14029 ) );
			}
            else if ( m_params.baseLogic is CCaptainRoomLogic )
            {

            }
            else if ( m_params.baseLogic is CCastleRoomLogic )
            {
                // Depends on the castle's static scroll state. The scroll button of the current
                // view is hidden as the first step and shown again as the last, and both steps
                // advance at once.
                if ( CCastleRoomLogic.isScrolledUp )
                {
                    actions.Add( CTutorialAction.GuiElementVisible( "Button_Scn_Down", false ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14040 ) );
                    // This speech step does not wait for its end, yet like every step other than
                    // visibility and hide steps it moves on only when the GUI sends an event.
                    actions.Add( CTutorialAction.Speech( null,          (int) CGuiText.ETextId.TEXT_ID_14041 ) );
                    // Each once-and-wait highlight shows the fast-forward button, which GUI event
                    // 3 hides again.
                    actions.Add( CTutorialAction.HighlightOnceAndWait( "cas_00" ) );
                    actions.Add( CTutorialAction.HighlightOnceAndWait( "cas_01" ) );
                    actions.Add( CTutorialAction.HighlightOnceAndWait( "cas_02" ) );
                    actions.Add( CTutorialAction.HighlightOnceAndWait( "cas_03" ) );
                    actions.Add( CTutorialAction.HighlightOnceAndWait( "cas_04" ) );
                    actions.Add( CTutorialAction.HighlightOnceAndWait( "cas_05" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14042 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "cas_06" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14043 ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14044 ) );
                    actions.Add( CTutorialAction.GuiElementVisible( "Button_Scn_Down", true ) );
                }
                else
                {
                    actions.Add( CTutorialAction.GuiElementVisible( "Button_Scn_Up", false ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14093 ) );
                    actions.Add( CTutorialAction.GuiElementVisible( "Button_Scn_Up", true ) );
                }
            }
            else if ( m_params.baseLogic is CLookoutRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14045 ) );
                actions.Add( CTutorialAction.HighlightLooped( "loc_00" ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14046 ) );
                actions.Add( CTutorialAction.HighlightLooped( "loc_01" ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14047 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14048 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14049 ) );
                actions.Add( CTutorialAction.HighlightLooped( "loc_02" ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14050 ) );                
            }
            else if ( m_params.baseLogic is CSaloonRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,   (int) CGuiText.ETextId.TEXT_ID_14060 ) );
            }
            else if ( m_params.baseLogic is CBarnRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14061 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14062 ) );
            }
            else if ( m_params.baseLogic is CKitchenRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14063 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14064 ) );
            }
            else if ( m_params.baseLogic is CTowerRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14065 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14066 ) );
            }
            else if ( m_params.baseLogic is CBedroomRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14067 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14068 ) );
            }
            else if ( m_params.baseLogic is CWeaponsRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14069 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14070 ) );
            }
            else if ( m_params.baseLogic is CWineCellarRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14095 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14096 ) );
            }
            else if ( m_params.baseLogic is CDungeonRoomLogic )
            {
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14097 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14098 ) );
            }
            // lesson
            else if ( m_params.baseLogic is CLessonLogic )
            {
				//Check for Chessbook
				CLessonLogic logic = m_params.baseLogic as CLessonLogic;
				// The lesson with id "chessbook" gets no actions and so returns an empty list.
				if (logic.roomLessonData.id != "chessbook") {
					
					//Check if there is a teach section
					bool bTeachSection = logic.roomLessonData.GetSubLesson(0).HasTeachSection();
					
					// Only the first sub-lesson decides: with a teach section the "lec_00"
					// highlight and its extra speech are added, without one the list goes straight
					// to "lec_01".
					if (bTeachSection) {
	                	actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14090 ) );
	                	actions.Add( CTutorialAction.HighlightLooped( "lec_00" ) );                
	                	actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14091 ) );
	                	actions.Add( CTutorialAction.HighlightLooped( "lec_01" ) );                
	                	actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14092 ) );
					}
					else {
						 actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14090 ) );
                		 actions.Add( CTutorialAction.HighlightLooped( "lec_01" ) );                
                		 actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14092 ) );
					}
				}
            }
            // match lobby
            else if ( m_params.baseLogic is CTournamentRoomLogic )
            {
				actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14103 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14104 ) );
            }
            // online match lobby
			else if ( m_params.baseLogic is CTournamentOnlineRoomLogic )
            {
				actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14105 ) );
                actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14106 ) );
            }
            // library
            else if ( m_params.baseLogic is CLibraryRoomLogic )
            {
                // Only one dialog case applies, checked in the order chess box, highscore box,
                // achievements box, and each gives a single speech.
                CLibraryRoomLogic logic = m_params.baseLogic as CLibraryRoomLogic;
                
                // chess box is opened
                if ( CLogicManager.Instance.GetLogic<CGuiChessBox>() != null )
                {
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14020 ) );
                }
                // highscores are opened
                else if ( CLogicManager.Instance.GetLogic<CGuiHighscoreBox>() != null )
                {
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14022 ) );
                }
                // achievements are opened
                else if ( logic.IsAchievementsBoxVisible() )
                {
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14021 ) );                    
                }
                // no dialog is opened, so play full tutorial
                else
                {
                    // With no dialog open, five highlights, each followed by a speech, walk
                    // through anchors "tut_00" to "tut_04".
                    actions.Add( CTutorialAction.HighlightLooped( "tut_00" ) );           
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14020 ) );
                    actions.Add( CTutorialAction.HighlightOnce( "tut_01" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14021 ) );
                    actions.Add( CTutorialAction.HighlightOnce( "tut_02" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14022 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_03" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14023 ) );
                    actions.Add( CTutorialAction.HighlightLooped( "tut_04" ) );
                    actions.Add( CTutorialAction.SpeechAndWait( null,  (int) CGuiText.ETextId.TEXT_ID_14024 ) );
                }
            }

            return actions;
        }

        private void PlayNextTutorialAction()
        {
            // Does nothing before a sequence is set or after it finished, so GUI events arriving
            // after the end cannot run the finish handler a second time.
            if ( m_actionSequence == null || m_curActionSequenceStep >= m_actionSequence.Count )
                return;

            // Example: with 2 actions, calls move the step to 0, 1 and then 2; at 2 the finish
            // handler runs and the step stays at 2.
            m_curActionSequenceStep++;

            if ( m_curActionSequenceStep < m_actionSequence.Count )
            {
                PlayTutorialAction( m_actionSequence[m_curActionSequenceStep] );
            }
            else
            {
                HandleTutorialActionSequenceFinished();
            }
        }
                
        private void PlayTutorialAction( CTutorialAction aAction )
        {
            // Casts each param back to the shape its factory stored, and a mismatch throws
            // InvalidCastException. Popup, speech and highlight cases do not advance here, while
            // the visibility cases advance at once. A run of such instant steps therefore recurses
            // through this method in one call.
            switch ( aAction.type )
            {
                case CTutorialAction.EType.TEXT_POPUP : 
                    ShowTextPopup( (int) aAction.param ); 
                    break;
                    
                case CTutorialAction.EType.SPEECH : 
                    PlaySpeech( (string) aAction.param, (int) aAction.param2, false ); 
                    break;
                    
                case CTutorialAction.EType.SPEECH_AND_WAIT : 
                    // The waiting variants show the fast-forward button before they start; GUI
                    // event 3 hides it again.
                    m_guiTutorial.ShowFastForwardButton();
                    PlaySpeech( (string) aAction.param, (int) aAction.param2, true ); 
                    break;
                    
                case CTutorialAction.EType.HIGHLIGHT_LOOPED : 
                    ShowHighlight( (string) aAction.param, true, false );
                    break;
                    
                case CTutorialAction.EType.HIGHLIGHT_ONCE : 
                    ShowHighlight( (string) aAction.param, false, false );
                    break;
                    
                case CTutorialAction.EType.HIGHLIGHT_ONCE_AND_WAIT : 
                    m_guiTutorial.ShowFastForwardButton();
                    ShowHighlight( (string) aAction.param, false, true );
                    break;
                    
                case CTutorialAction.EType.HIDE_HIGHLIGHT : 
                    HideHighlight( (string) aAction.param );
                    break;
                    
                case CTutorialAction.EType.GUI_ELEMENT_VISIBLE : 
                    // A missing GameObject or one without a CGuiElement is skipped, and the
                    // sequence still advances.
                    GameObject tempGameObject = GameObject.Find( (string) aAction.param );
                    if ( tempGameObject != null )
                    {
                        CGuiElement element = tempGameObject.GetComponent<CGuiElement>();
                        if ( element != null )
                        {
                            element.RenderActive = (bool) aAction.param2;
                        }
                    }
                    PlayNextTutorialAction();
                    break;
                    
                case CTutorialAction.EType.BACK_BUTTON_VISIBLE : 
                    // Sets the shared static flag that HandleTutorialActionSequenceFinished sets
                    // back to true.
                    CGuiRoomBase.BackButtonVisible = (bool) aAction.param;
                    PlayNextTutorialAction();
                    break;
            }
        }

        // ---

        private void OnEnterScene( ITutorialScene aScene )
        {
            // leave Castle
            if ( aScene is CCastleRoomLogic )
            {
                // Entering the castle while the intro is at STEP_01_LIBRARY marks the intro
                // completed and saves it; other rooms and states change nothing.
                if ( tutorialData.tutorialState == ETutorialState.STEP_01_LIBRARY )
                {
                    tutorialData.tutorialState = ETutorialState.INTRODUCTION_COMPLETED;
                    CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveTutorialData();                         
                }
            }
        }

        // ---
        
        public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
        {
            // Events from the base logic are received but ignored; only the tutorial GUI's events
            // move the sequence.
            if ( aSource == m_params.baseLogic )
            {
                
            }
            else if ( aSource == m_guiTutorial )
            {
                HandleGuiTutorialEvent( aEventId, aEventData );
            }
        }

        private void HandleGuiTutorialEvent(int aEventId, object aEventData)
        {
            // Events 0 to 2 only advance; event 3 also hides the fast-forward button first, and
            // any other id is ignored.
            switch ( aEventId )
            {
                case 0 :
                    PlayNextTutorialAction();
                    break;
                    
                case 1 :
                    PlayNextTutorialAction();
                    break;

                case 2 :
                    PlayNextTutorialAction();
                    break;

                case 3 :
                    m_guiTutorial.HideFastForwardButton();
                    PlayNextTutorialAction();
                    break;
            }
        }

        private void HandleTutorialActionSequenceFinished()
        {
            CDralaviaDebug.Log( "HandleTutorialActionSequenceFinished" );            

            // enable back and help button
            CGuiRoomBase.HelpButtonVisible = true;
            // Restores the two buttons hidden in PlayTutorialActionSequence.
            CGuiRoomBase.BackButtonVisible = true;

            // stop all possibly playing actions
            m_guiTutorial.HideFastForwardButton();
            // The GUI is told to stop its current action before the scene's post hook runs.
            m_guiTutorial.StopCurrentTutorialAction();

            // start final actions
            ITutorialScene tutorialScene = m_params.baseLogic as ITutorialScene;
            // m_actionSequence is kept and the step stays equal to its count, so
            // IsTutorialActionSequencePlaying returns false from here on.
            tutorialScene.PostTutorialActionSequence( tutorialData.tutorialState );

            // ---

            DispatchDralaviaEvent( CTutorialLogic.EVENT_ACTION_SEQUENCE_FINISHED, m_actionSequence );
        }
    }
}
