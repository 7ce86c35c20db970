/*
 * Plays a sound and an animation when the attached GUI button is pressed, and reports start and
 * end of the animation to registered listeners. A press is ignored while the animation still runs.
 * The animation is looked up on this object first, then on its direct children, trying a legacy
 * Animation before a tk2dAnimatedSprite. Update polls the tracked component each frame and, when
 * the clip stops, re-enables the button and dispatches the finished event.
 */
using UnityEngine;

internal class CSuMRoomObject : MonoBehaviour {

    public const int EVENT_ANIM_STARTED = 0;
    public const int EVENT_ANIM_FINISHED = 1;
    
    private CDralaviaEventDispatcher m_eventDispatcher;

    public string animToPlay = "";
    public string soundToPlay = "";
    public bool isRandomSound = false;
    
    /// <summary>
    /// At most one of these two is kept after a successful start; Update uses whichever is set to
    /// detect the end of the clip.
    /// </summary>
    private UnityEngine.Animation m_anim = null;
    private tk2dAnimatedSprite m_anim2d = null;
    
    public CSuMRoomObject() {
        m_eventDispatcher = new CDralaviaEventDispatcher(this);
    }
	
	private void Start() {
		CGuiButton btn = GetComponent<CGuiButton>();
		if(btn != null) {
			// Sets the button's press sound to the same "#NONE#" marker that PlaySound treats as
			// no sound.
			btn.SfxPress = "#NONE#";
		}
	}
    
    public void AddDralaviaEventListener(IDralaviaEventListener aListener) {
        m_eventDispatcher.AddDralaviaEventListener(aListener);
    }
    
    public void RemoveDralaviaEventListener(IDralaviaEventListener aListener) {
        m_eventDispatcher.RemoveDralaviaEventListener(aListener);
    }
	
	private void OnGuiButtonEventMessage(SGuiButtonEventMessage message) {
		if((message.eState == CStateObjects.EState.STATE_PRESSED)) {
			// Guards against restarting the clip and re-tracking while it still plays.
			if(IsAnimPlaying() == false) {
				Schach_und_Matt.CTrackingManager.Instance.OnAnimation(gameObject.name);
	            PlaySound();
	            PlayAnimation();
	        }
	    }
	}
    
    public void Update() {
        if(m_anim != null) {
            // Clearing the reference first means the finished event fires once per ended clip.
            if(m_anim.IsPlaying(animToPlay) == false) {
                m_anim = null;
                HandleAnimFinished();
            }
        } else if(m_anim2d != null) {
            if(m_anim2d.IsPlaying(animToPlay) == false) {
                m_anim2d = null;
                HandleAnimFinished();
            }
        }
    }
    
    public bool IsAnimPlaying() {
        if(m_anim != null) {
            return m_anim.IsPlaying(animToPlay);
        } else if(m_anim2d != null) {
            return m_anim2d.IsPlaying(animToPlay);
        } else {
            return false;
        }
    }
    
    private void PlaySound() {
        if(soundToPlay == null) {
            return;
        }
        if(soundToPlay.Length == 0) {
            return;
        }
        if(soundToPlay == "#NONE#") {
            return;
        }
        // Random mode goes through PlayVariant; otherwise the named sound plays once.
        if(isRandomSound) {
            CAudioManager.Instance.PlayVariant(soundToPlay, PlayType.Once, 0f);
        } else {
            CAudioManager.Instance.Play(soundToPlay, PlayType.Once);
        }
    }
    
    private void PlayAnimation() {
        if(animToPlay == null) {
            return;
        }
        if(animToPlay.Length == 0) {
            return;
        }
        if(animToPlay == "#NONE") {
            return;
        }
        bool played = TryPlayAnimOn(gameObject);
        if(played == false) {
            // foreach over a Transform visits only direct children; the first child that can play
            // the clip ends the search.
            foreach(Transform child in transform) {
                if(TryPlayAnimOn(child.gameObject)) {
                    break;
                }
            }
        }
    }
    
    private bool TryPlayAnimOn(GameObject aGameObject) {
        // Both fields are overwritten on every attempt, so they reflect the last object tried.
        m_anim = aGameObject.GetComponent<UnityEngine.Animation>();
        m_anim2d = aGameObject.GetComponent<tk2dAnimatedSprite>();
        if(m_anim != null) {
            // An already running clip counts as success but fires no new start event.
            if(m_anim.IsPlaying(animToPlay)) {
                return true;
            }
            bool couldPlay = m_anim.Play(animToPlay);
            if(couldPlay) {
                m_anim2d = null;
                HandleAnimStarted();
                return true;
            }
        }
        if(m_anim2d != null) {
            if(m_anim2d.IsPlaying(animToPlay)) {
                return true;
            }
            // The tk2d clip is looked up by name first, because Play is only called once the clip
            // exists.
            tk2dSpriteAnimationClip aimationClip =  m_anim2d.GetClipByName(animToPlay);
            if(aimationClip != null) {
                m_anim2d.Play(animToPlay);
                m_anim = null;
                HandleAnimStarted();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Disabling the button blocks further presses until HandleAnimFinished enables it again.
    /// </summary>
    private void HandleAnimStarted() {
        CGuiButton button = GetComponent<CGuiButton>();
        if(button != null) {
            button.Enabled = false;
        }
        m_eventDispatcher.DispatchDralaviaEvent(EVENT_ANIM_STARTED, animToPlay);
    }
    
    private void HandleAnimFinished() {
        CGuiButton button = GetComponent<CGuiButton>();
        if(button != null) {
            button.Enabled = true;
        }
        m_eventDispatcher.DispatchDralaviaEvent(EVENT_ANIM_FINISHED, animToPlay);
    }
}
