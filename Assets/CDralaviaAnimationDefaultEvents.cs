/*
 * Audio handlers forward a sound or container name to the CAudioManager singleton to play, loop,
 * stop or fade it, and do nothing when no manager exists. The methods are private and never called
 * inside the class, so they are reached by name, as the menu path's animation events do. The
 * crossfade variants share one remembered sound name and a fade duration, so each crossfade fades
 * out the previous sound while fading in the new one.
 */
using UnityEngine;

[AddComponentMenu("DRALAVIA AnimationEvents/DefaultEvents (Sound)")]
public class CDralaviaAnimationDefaultEvents : MonoBehaviour
{
	/// <summary>
	/// Holds the sound last started by a crossfade method; it starts unset, so the first crossfade
	/// fades nothing out.
	/// </summary>
	string m_AudioCurrentCrossFade = string.Empty;
	/// <summary>
	/// Seconds used for every fade here; AudioManager_SetFadeDuration changes only fades started
	/// after it.
	/// </summary>
	float m_AudioFadeDuration = 1.0f;
	
	private void AudioManager_PlaySound(string _SoundName)
	{	
		// Without this check, calling through a missing manager would throw a
		// NullReferenceException.
		if (CAudioManager.Instance != null)
		{
			CAudioManager.Instance.Play(_SoundName);
		}
	}
	
	private void AudioManager_PlaySoundLooped(string _SoundName)
	{
		if (CAudioManager.Instance != null)
		{
			CAudioManager.Instance.Play(_SoundName, PlayType.Loop);
		}
	}
	
	private void AudioManager_StopSound(string _SoundName)
	{
		if (CAudioManager.Instance != null)
		{
			CAudioManager.Instance.Stop(_SoundName);
		}
	}
	
	private void AudioManager_PlayAndPrepareSoundForCrossFade(string _SoundName)
	{
		// Repeating the current name does nothing. For example, A then A plays A once, while A
		// then B fades A out as B fades in, both over m_AudioFadeDuration.
		if(CAudioManager.Instance != null &&
		m_AudioCurrentCrossFade != _SoundName)
		{
			if(m_AudioCurrentCrossFade != string.Empty)
			{
				CAudioManager.Instance.Fade(m_AudioCurrentCrossFade, 
											m_AudioFadeDuration,
											FadeType.OUT);
			}
			
			CAudioManager.Instance.PlayAndFadeIn(_SoundName, PlayType.Once, m_AudioFadeDuration);
			
			m_AudioCurrentCrossFade = _SoundName;
		}
	}
	
	private void AudioManager_PlayLoopedAndPrepareSoundForCrossFade(string _SoundName)
	{
		if(CAudioManager.Instance != null &&
		m_AudioCurrentCrossFade != _SoundName)
		{
			if(m_AudioCurrentCrossFade != string.Empty)
			{
				CAudioManager.Instance.Fade(m_AudioCurrentCrossFade, 
											m_AudioFadeDuration,
											FadeType.OUT);
			}
			
			CAudioManager.Instance.PlayAndFadeIn(_SoundName, PlayType.Loop, m_AudioFadeDuration);
			
			m_AudioCurrentCrossFade = _SoundName;
		}
	}
	
	private void AudioManager_RePlayLoopedAndPrepareSoundForCrossFade(string _SoundName)
	{
		if(CAudioManager.Instance != null &&
		m_AudioCurrentCrossFade != _SoundName)
		{
			if(m_AudioCurrentCrossFade != string.Empty)
			{
				CAudioManager.Instance.Fade(m_AudioCurrentCrossFade, 
											m_AudioFadeDuration,
											FadeType.OUT);
			}
			
			// Stopping the named sound first means PlayAndFadeIn starts it from a stopped state,
			// even while an earlier instance is still playing or fading.
			CAudioManager.Instance.Stop(_SoundName);
			
			CAudioManager.Instance.PlayAndFadeIn(_SoundName, PlayType.Loop, m_AudioFadeDuration);
			
			m_AudioCurrentCrossFade = _SoundName;
		}
	}
	
	private void AudioManager_PlayAndFadeIn(string _SoundName)
	{
		if (CAudioManager.Instance != null)
		{
			CAudioManager.Instance.PlayAndFadeIn(_SoundName, PlayType.Once, m_AudioFadeDuration);
		}
	}
	
	private void AudioManager_PlayLoopedAndFadeIn(string _SoundName)
	{
		if (CAudioManager.Instance != null)
		{
			CAudioManager.Instance.PlayAndFadeIn(_SoundName, PlayType.Loop, m_AudioFadeDuration);
		}
	}
	
	private void AudioManager_FadeOut(string _SoundName)
	{
		if (CAudioManager.Instance != null)
		{
			CAudioManager.Instance.Fade(_SoundName, m_AudioFadeDuration, FadeType.OUT);
		}
	}
	
	private void AudioManager_SetFadeDuration(float _FadeDuration)
	{
		m_AudioFadeDuration = _FadeDuration;
	}
	
	private void AudioManager_PlayRandomAudioContainer(string _ContainerName)
	{
		if(CAudioManager.Instance!= null)
		{
			CAudioManager.Instance.PlayVariant(_ContainerName, PlayType.Once, 0);
		}
	}
	
	private void AudioManager_StopRandomAudioContainer(string _ContainerName)
	{
		if(CAudioManager.Instance!= null)
		{
			CAudioManager.Instance.StopVariant(_ContainerName);
		}
	}
}
