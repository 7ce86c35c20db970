/*
 * Drives the tutorial overlay: a pointer ring animation, spoken lines with subtitles, a
 * fast-forward button and a dim background, each shown or hidden by name lookup. A tutorial script
 * calls ShowMarker and PlaySpeechWithSubtitle, then waits for EVENT_MARKER_SHOWING_COMPLETE or
 * EVENT_SPEECH_COMPLETE. Each event fires at once, or, when the caller asked to wait, from
 * OnUpdate after the animation or audio ends. One record for the marker and one for the speech
 * hold what OnUpdate must poll, and each is cleared when it finishes. While speech plays, a talk
 * idle animation starts or stops according to how loud the current audio samples are.
 */
using System.Resources;
using UnityEngine;

namespace Schach_und_Matt
{
    //-------------------------------------------------------------------------
    // CGuiTutorialParams
    //-------------------------------------------------------------------------
    public class CGuiTutorialParams : CLogicParams
    {
        /// <summary>
        /// This is the scene OnLoad loads; a caller can pass another scene name through params.
        /// </summary>
        public string                           GuiScene                    = "HelpScene";

        public CGuiTutorialParams()
        {
        }

    }

    //-------------------------------------------------------------------------
    // CGuiTutorial 
    //-------------------------------------------------------------------------
    public class CGuiTutorial : CLogicGuiBase
    {
        /// <summary>
        /// Turns true on the first OnUpdate and stays true.
        /// </summary>
        public bool IsLoaded { get; private set; }
        
        //-------------------------------------------------------------------------
        // EVENTS
        //-------------------------------------------------------------------------
        public const int                        EVENT_DIALOG_OK_PRESSED     = 0;
        /// <summary>
        /// Event ids passed to the dispatcher; listeners tell the tutorial steps apart by these
        /// values.
        /// </summary>
        public const int                        EVENT_MARKER_SHOWING_COMPLETE=1;
        public const int                        EVENT_SPEECH_COMPLETE       = 2;
        public const int                        EVENT_FAST_FORWARD_PRESSED  = 3;

        /// <summary>
        /// Non-null while OnUpdate is watching a marker animation; cleared when that animation
        /// stops.
        /// </summary>
        private CMarkerAnimData                 m_curMarkerAnim             = null;
        /// <summary>
        /// Non-null from PlaySpeechWithSubtitle until OnSpeechPlaybackFinished; a new speech
        /// replaces it.
        /// </summary>
        private CSpeechPlaybackData             m_curSpeechPlayback         = null;

        private CGuiTutorialParams              m_params                    = new CGuiTutorialParams();
        /// <summary>
        /// Found lazily by SetTalkAnimationStatus from an object named TalkIdle.
        /// </summary>
        protected Animation                     m_TalkIdleAnimation = null;
        /// <summary>
        /// The source CheckActiveTalk samples. It is replaced only when an object named after the
        /// sound id exists, so it can still refer to the previous speech's source.
        /// </summary>
        protected AudioSource                   m_CurrentTalkAudioSource = null;

        public CGuiTutorial()
        {
            base.GuiScene = "HelpScene";
        }

        //--------------------------------------------------------------------
        // OnParams
        //--------------------------------------------------------------------
        public override void OnParams(CLogicParams _Params)
        {
            base.OnParams(_Params);

            // A null argument keeps the default params; another params type makes m_params null
            // through the as cast.
            if(_Params != null)
            {
                m_params                    = _Params as CGuiTutorialParams;
            }
        }

        public override void OnLoad()
        {
            // Must come before base.OnLoad so that the scene named in params is the one that
            // loads.
            base.GuiScene               = m_params.GuiScene;
            base.OnLoad();
        }

        //-------------------------------------------------------------------------
        // OnStart
        // -------------------------------------------------------------------------
        public override void OnStart()
        {
            base.OnStart();

            // Every overlay part starts hidden, and later calls show the parts as the tutorial
            // needs them.
            HideDialog();
            HideMarker();
            HideDarkenBackground();
            HideSubtitle();
            HideFastForwardButton();
        }

        //-------------------------------------------------------------------------
        // OnRemove
        // -------------------------------------------------------------------------
        public override CLogicResult OnRemove()
        {
            // Stops a speech that is still playing before the logic is removed; only a playback
            // that actually started has an id to stop.
            if( m_curSpeechPlayback != null )
            {
                if( m_curSpeechPlayback.bAudioIsPlaying == true )
                {
                    CAudioManager.Instance.StopAndCancelCallback( m_curSpeechPlayback.audioId );
                }
            }

            return base.OnRemove();
        }

        //-------------------------------------------------------------------------
        // ShowDialog
        // -------------------------------------------------------------------------
        public void ShowDialog( int aLocaId )
        {
        }

        //-------------------------------------------------------------------------
        // HideDialog
        // -------------------------------------------------------------------------
        public void HideDialog()
        {
        }

        //-------------------------------------------------------------------------
        // ShowFastForwardButton
        // -------------------------------------------------------------------------
        public void ShowFastForwardButton()
        {
            FindElement("FastForward_Button").RenderActive = true;
            FindElement("FastForward_Button").Enabled = true;
        }

        //-------------------------------------------------------------------------
        // HideFastForwardButton
        // -------------------------------------------------------------------------
        public void HideFastForwardButton()
        {
            FindElement("FastForward_Button").RenderActive = false;
            FindElement("FastForward_Button").Enabled = false;
        }

        //-------------------------------------------------------------------------
        // ShowMarker
        // -------------------------------------------------------------------------
        public void ShowMarker( Vector3 aPosition, bool aAnimLooped, bool aWaitForAnimFinished )
        {
            // A looped animation never stops playing, so OnUpdate would never see it end and a
            // waited-for completion event would never fire.
            CDralaviaDebug.Assert( aAnimLooped == false || aWaitForAnimFinished == false, "aAnimLooped && aWaitForAnimFinished is impossible." );
        
            CGuiElement marker = FindElement("Ring_Pressed");

            // The world position is set first; then the local z is zeroed, so the ring keeps the x
            // and y of aPosition but sits at z 0 in its parent's space.
            marker.transform.position = aPosition;

            Vector3 adjustedPos = new Vector3( marker.transform.localPosition.x, marker.transform.localPosition.y, 0.0f );    // set z to 0
            marker.transform.localPosition = adjustedPos;

            marker.RenderActive = true;
            marker.Enabled = true;

            Animation anim = marker.GetComponent<Animation>();

            // Once lets OnUpdate detect the end through IsPlaying; Loop keeps the ring animating
            // until it is hidden or replaced.
            anim.wrapMode = ( aAnimLooped == true ) ? WrapMode.Loop : WrapMode.Once;
            // Rewinding first restarts the ring from its first frame, even if an earlier showing
            // is still running.
            anim.Rewind( MARKER_ANIM_NAME );
            anim.Play( MARKER_ANIM_NAME );

            // Replacing the record drops any earlier marker's pending event.
            m_curMarkerAnim                             = new CMarkerAnimData();
            m_curMarkerAnim.anim                        = anim;
            m_curMarkerAnim.bDispatchEventOnEnd         = aWaitForAnimFinished;

            // Without waiting, completion is reported at once while the animation keeps running;
            // OnUpdate still hides the ring when it stops.
            if( aWaitForAnimFinished == false )
            {
                DispatchDralaviaEvent( EVENT_MARKER_SHOWING_COMPLETE );
            }
        }

        public const string MARKER_ANIM_NAME = "RingIdle";

        //-------------------------------------------------------------------------
        // HideMarker
        // -------------------------------------------------------------------------
        public void HideMarker()
        {
            // Hides the ring without clearing m_curMarkerAnim, so OnUpdate keeps tracking the
            // animation.
            CGuiElement marker = FindElement("Ring_Pressed");
            marker.RenderActive = false;
            marker.Enabled = false;
        }

        //-------------------------------------------------------------------------
        // PlaySpeechWithSubtitle
        // -------------------------------------------------------------------------
        public void PlaySpeechWithSubtitle( string aSoundId, int aSubtitleLocaId, bool aWaitForEnd )
        {
            // Stops the previous speech. Its record is overwritten below, so its pending
            // completion event is never dispatched.
            if (m_curSpeechPlayback != null)
            {
                if (m_curSpeechPlayback.bAudioIsPlaying == true)
                {
                    CAudioManager.Instance.Stop(m_curSpeechPlayback.audioId);
                }
            }

            if (aSoundId == null)
            {
                // Builds the id from the speech language and the subtitle id; for example,
                // language "en" and id 42 give "sph_en_42".
                aSoundId = "sph_" + CGameManager.SpeechLanguage + "_" + aSubtitleLocaId.ToString();
            }

            bool bSucceeded = CAudioManager.Instance.Play(aSoundId);

            // The talk animation starts only if the audio actually began playing.
            SetTalkAnimationStatus(bSucceeded);
            
            // Looks for a scene object named exactly like the sound id; its audio source is what
            // CheckActiveTalk samples.
            GameObject test = GameObject.Find(aSoundId);

            if (test != null) m_CurrentTalkAudioSource = test.audio;
            
            m_curSpeechPlayback                                 = new CSpeechPlaybackData();
            m_curSpeechPlayback.bDispatchEventOnEnd             = aWaitForEnd;
            // A failed play stores no id, and OnUpdate then uses the elapsed-time path instead of
            // polling the audio manager.
            m_curSpeechPlayback.audioId                         = (bSucceeded == true) ? aSoundId : null;
            m_curSpeechPlayback.bAudioIsPlaying                 = bSucceeded;
			            
			// The subtitle is forced on when the audio failed, so the line can still be read;
			// otherwise it follows the user's subtitle preference.
			if(bSucceeded == false || CDralaviaMasterManager.Instance.Get<CPersistenceManager>().preferencesData.SubtitlesEnabled == true)
            {
    			// show subtitle
            	ShowSubtitle( aSubtitleLocaId );
			}
			
            // Without waiting, the event fires now. The record stays, so OnUpdate later hides the
            // subtitle without dispatching again.
            if (aWaitForEnd == false)
            {
                DispatchDralaviaEvent(EVENT_SPEECH_COMPLETE);
            }
        }

        //-------------------------------------------------------------------------
        // ShowSubtitle
        // -------------------------------------------------------------------------
        public void ShowSubtitle( int aSubtitleLocaId )
        {
            CGuiTextBox textbox = FindElement("SubtitleTextBox") as CGuiTextBox;
            textbox.renderer.material = CGameManager.WhiteTextMaterial;
            CGuiTextComponent textComponent = textbox.m_TextComponent;
            textComponent.LocaId = aSubtitleLocaId;

            FindElement("Subtitle").RenderActive = true;
            FindElement("Subtitle").Enabled = true;
        }

        //-------------------------------------------------------------------------
        // HideSubtitle
        // -------------------------------------------------------------------------
        public void HideSubtitle()
        {
            FindElement("Subtitle").RenderActive = false;
            FindElement("Subtitle").Enabled = false;
        }

        //-------------------------------------------------------------------------
        // HideDarkenBackground
        // -------------------------------------------------------------------------
        public void HideDarkenBackground()
        {
            FindElement("Background").RenderActive = false;
            FindElement("Background").Enabled = false;
        }

        //-------------------------------------------------------------------------
        // StopCurrentTutorialAction
        // -------------------------------------------------------------------------
        public void StopCurrentTutorialAction()
        {
            // Stops the audio but keeps the record; OnUpdate finishes it once the audio manager no
            // longer reports the id as playing.
            if (m_curSpeechPlayback != null)
            {
                if (m_curSpeechPlayback.bAudioIsPlaying == true)
                {
                    CAudioManager.Instance.Stop(m_curSpeechPlayback.audioId);
                }
            }

            HideMarker();
        }

        //-------------------------------------------------------------------------
        // OnUpdate
        // -------------------------------------------------------------------------
        public override void OnUpdate()
        {
            base.OnUpdate();

            IsLoaded                            = true;

            // Update marker anim
            if( m_curMarkerAnim != null )
            {
                // The flag is read before the record is cleared below.
                bool dispatchEvent              = m_curMarkerAnim.bDispatchEventOnEnd;

                // A looped ring keeps playing, so it never reaches this branch.
                if( m_curMarkerAnim.anim.IsPlaying( MARKER_ANIM_NAME ) == false )
                {
                    // Marker anim has been finished, so hide it.
                    CGuiElement marker = FindElement( "Ring_Pressed" );
                    marker.Enabled = false;
                    marker.RenderActive = false;

                    m_curMarkerAnim             = null;

                    if( dispatchEvent == true )
                    {
                        DispatchDralaviaEvent( EVENT_MARKER_SHOWING_COMPLETE );
                    }
                }
            }

            // Update audio playback
            if( m_curSpeechPlayback != null )
            {
                if( m_curSpeechPlayback.bAudioIsPlaying == false )      // Muted audio
                {
                    // With no audio playing, the subtitle stays up for 5 seconds of accumulated
                    // frame time before the speech counts as finished.
                    m_curSpeechPlayback.timeElapsed         += Time.deltaTime;

                    if( m_curSpeechPlayback.timeElapsed >= 5.0f )
                    {
                        OnSpeechPlaybackFinished( null );
                    }
                }
                else
                {
                    // Polled every frame; the callback gets null because it reads no parameters.
                    if( CAudioManager.Instance.IsPlaying( m_curSpeechPlayback.audioId ) == false )
                    {
                        OnSpeechPlaybackFinished( null );
                    }
                    // Runs on every frame that has audio, including the frame the speech finishes,
                    // because it reads the cached audio source rather than the record.
                    CheckActiveTalk();
                }
            }
        }

        //-------------------------------------------------------------------------
        // OnSpeechPlaybackFinished
        // -------------------------------------------------------------------------
        public void OnSpeechPlaybackFinished( object[] _Params )
        {
            HideSubtitle();
            SetTalkAnimationStatus(false);
            // Read before the record is cleared, so the dispatch decision survives the reset.
            bool dispatchEvent                  = m_curSpeechPlayback.bDispatchEventOnEnd;
            m_curSpeechPlayback                 = null;

            if( dispatchEvent == true )
            {
                DispatchDralaviaEvent( EVENT_SPEECH_COMPLETE );
            }
        }

        //-------------------------------------------------------------------------
        // OnGuiButtonReleased
        // -------------------------------------------------------------------------
        public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
        {
            base.OnGuiButtonReleased( _Button, _EventIdentifier );

            // OK hides the dialog and then reports EVENT_DIALOG_OK_PRESSED; fast forward only
            // reports its event.
            if( _Button.name == "Btn_DlgOk" )
            {
                HideDialog();
                DispatchDralaviaEvent( EVENT_DIALOG_OK_PRESSED );
            }
            else if( _Button.name == "FastForward_Button" )
            {
                DispatchDralaviaEvent( EVENT_FAST_FORWARD_PRESSED );
            }
        }
        //-------------------------------------------------------------------------
        // SetTalkAnimationStatus 
        // -------------------------------------------------------------------------
		protected void SetTalkAnimationStatus(bool _active)
        {
            // The lookup is retried on each call until an object named TalkIdle exists, and is
            // then cached.
            if (m_TalkIdleAnimation == null)
            {
                GameObject test = GameObject.Find("TalkIdle");

                if (test != null) m_TalkIdleAnimation = test.GetComponent<Animation>();
            }
            SetAnimationStatus(m_TalkIdleAnimation, _active);
        }
		
		protected void SetAnimationStatus(Animation _animation, bool _active)
		{
            if (_animation != null)
            {
                if (_active == true)
                {
                    // Play is skipped while the animation is already playing, so it is not
                    // restarted every frame.
                    if (_animation.isPlaying != true)
                    {
                        _animation.Play();
                    }
                }
                else
                {
                    if (_animation.isPlaying == true)
                    {
                        // Rewind and Sample apply the first frame's pose before Stop, so the
                        // character rests in its start pose instead of freezing mid-motion.
                        _animation.Rewind();
						_animation.Sample();
                        _animation.Stop();
                    }
                }
            }
		}

        //-------------------------------------------------------------------------
        // CheckActiveTalk
        // -------------------------------------------------------------------------
		protected void CheckActiveTalk()
        {
			// Reads only when a full window of 64 samples remains after the playback position, so
			// GetData stays inside the clip.
			if (m_CurrentTalkAudioSource != null && m_CurrentTalkAudioSource.isPlaying && m_CurrentTalkAudioSource.timeSamples + 64 <= m_CurrentTalkAudioSource.clip.samples)
            {
				float[] samples = new float[64];
				m_CurrentTalkAudioSource.clip.GetData(samples, m_CurrentTalkAudioSource.timeSamples);
                float sum = 0.0f;

				foreach (float f in samples) sum += Mathf.Abs(f);
					
				// A mean absolute amplitude below 0.01 counts as silence. 64 samples summing to
				// 0.5 give about 0.0078 and stop the talk animation; summing to 1.28 gives 0.02
				// and keeps it playing.
				if (sum / samples.Length < 0.01f) SetTalkAnimationStatus(false);
				else SetTalkAnimationStatus(true);
            }
        }

        //-------------------------------------------------------------------------
        // CMarkerAnimData
        // -------------------------------------------------------------------------
        private class CMarkerAnimData
        {
            /// <summary>
            /// The animation OnUpdate polls, and whether its end fires
            /// EVENT_MARKER_SHOWING_COMPLETE.
            /// </summary>
            public Animation                    anim                        = null;
            public bool                         bDispatchEventOnEnd         = false;

            public CMarkerAnimData()
            {
            }
        }

        //-------------------------------------------------------------------------
        // CSpeechPlaybackData
        // -------------------------------------------------------------------------
        private class CSpeechPlaybackData
        {
            /// <summary>
            /// Null when playback failed; otherwise the id used to poll and stop the audio.
            /// </summary>
            public string                       audioId                     = null;
            public bool                         bAudioIsPlaying             = false;
            /// <summary>
            /// Advanced only while bAudioIsPlaying is false, to time the 5-second fallback.
            /// </summary>
            public float                        timeElapsed                 = 0.0f;
            public bool                         bDispatchEventOnEnd         = false;

            public CSpeechPlaybackData()
            {
            }
        }
    }
}
