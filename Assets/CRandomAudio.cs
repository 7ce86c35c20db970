/*
 * Plays one entry from a serialized list of sound prefab names through the audio manager, either
 * by index or at random, and can stop every listed sound.
 */
using System.Collections.Generic;
using UnityEngine;
public class CRandomAudio: MonoBehaviour
{
	public List<string> SoundPrefabNames {
		get { return m_SoundPrefabNames; }
		set { m_SoundPrefabNames = value; }
	}
	[SerializeField]
	private List<string> m_SoundPrefabNames = new List<string>();

	//-----------------------------------------------------------------------------
	// Public functions:
	//-----------------------------------------------------------------------------
	public void Play(int _Idx, PlayType _PlayType, float _Delay)
	{
		int idx = _Idx;
		// An out-of-range index such as -1 picks a random entry instead. The list must not be
		// empty, because index 0 is read either way.
		if (idx < 0 || idx >= m_SoundPrefabNames.Count)
		{
			idx = Random.Range(0, m_SoundPrefabNames.Count);
		}
		CDralaviaDebug.LogWarning("Playing Random audio: " + m_SoundPrefabNames[idx] + " NumElements: " + m_SoundPrefabNames.Count);
        CAudioManager.Instance.Play(m_SoundPrefabNames[idx], _PlayType, _Delay);
	}

	public void Stop()
	{
		for (int i = 0; i < m_SoundPrefabNames.Count; ++i)
		{
			// Stops every listed name, not just the one last played.
			CAudioManager.Instance.Stop(m_SoundPrefabNames[i], false, false);
		}
	}
}
