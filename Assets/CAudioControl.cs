/*
 * Forwards play and stop requests for a named sound to the shared CAudioManager and does nothing
 * when no manager exists. The loop and once helpers only choose the play type.
 */
using UnityEngine;

[AddComponentMenu("GartaNo/AudioControl")]
public class CAudioControl : MonoBehaviour 
{
	public virtual void PlayAudioLoop(string _audioname)
	{
		PlayAudio(_audioname, PlayType.Loop);
	}
	
	public virtual void PlayAudioOnce(string _audioname)
	{
		PlayAudio(_audioname, PlayType.Once);	
	}

	public virtual void PlayAudio(string _audioname, PlayType _playType)
	{
		if(CAudioManager.Instance != null)
		{
			CAudioManager.Instance.Play(_audioname, _playType);
		}
	}

	public virtual void StopAudio(string _audioname, PlayType _playType)
	{
		if(CAudioManager.Instance != null)
		{
			CAudioManager.Instance.Stop(_audioname);
		}
	}


}
