using System.Collections.Generic;
using System.IO;
using UnityEngine;

// how a sound plays
public enum PlayType
{
	Once,			// once, from the start
	Loop,			// looped, from the start
	PlayContinue	// once; a sound still playing goes on
}

// the volume groups; a sound's group comes from its name: "msc_..." music, "sph_..." speech, else sfx
public enum AudioCategory
{
	SFX,
	MUSIC,
	SPEECH
}

public enum FadeType
{
	IN,
	OUT
}

/// <summary>
/// Plays sounds by name. A sound is a GameObject named like the sound, made below the manager
/// from the prefab of that name in Resources/Sounds, with an AudioSource; a "variant" is such a
/// GameObject with a CRandomAudio that plays one of its sounds. Each category has a volume and
/// a mute, which Serialize and DeSerialize keep.
/// </summary>
public class CAudioManager : CDralaviaManagerBase
{
	public const string SOUND_PREFAB_PATH = "Sounds/";

	private static CAudioManager s_Instance = null;

	public static CAudioManager Instance
	{
		get
		{
			return s_Instance;
		}
	}

	// a sound made from its prefab
	private class CSound
	{
		public GameObject		m_Object;
		public AudioSource		m_Source;
		public AudioCategory	m_Category;
		public float			m_BaseVolume;				// the prefab's volume
		public float			m_Fade				= 1.0f;	// 0 (silent) to 1
		public float			m_FadeSpeed			= 0.0f;	// fade change per second
		public float			m_Delay				= 0.0f;	// seconds until it starts
		public bool				m_bDestroyAfterFade	= false;
		public bool				m_bReleasePrefab	= false;
	}

	private Dictionary<string, CSound> m_Sounds = new Dictionary<string, CSound>();
	private Dictionary<string, CRandomAudio> m_Variants = new Dictionary<string, CRandomAudio>();
	private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
	private Dictionary<AudioCategory, float> m_CategoryVolume = new Dictionary<AudioCategory, float>();
	private Dictionary<AudioCategory, bool> m_CategoryMute = new Dictionary<AudioCategory, bool>();

	public CAudioManager()
	{
		foreach (AudioCategory category in System.Enum.GetValues(typeof(AudioCategory)))
		{
			m_CategoryVolume[category] = 1.0f;
			m_CategoryMute[category] = false;
		}
	}

	protected override void OnAddManager()
	{
		s_Instance = this;
	}

	protected override void OnRemoveManager()
	{
		s_Instance = null;
	}

	// delays and fades
	protected override void OnUpdateManager(float aTimeElapsed)
	{
		foreach (string soundId in new List<string>(m_Sounds.Keys))
		{
			CSound sound = m_Sounds[soundId];
			if (sound.m_Object == null)
			{
				m_Sounds.Remove(soundId);
				continue;
			}

			if (sound.m_Delay > 0.0f)
			{
				sound.m_Delay -= aTimeElapsed;
				if (sound.m_Delay <= 0.0f)
				{
					sound.m_Delay = 0.0f;
					sound.m_Source.Play();
				}
			}

			if (sound.m_FadeSpeed != 0.0f)
			{
				sound.m_Fade = CUtils.Clamp(sound.m_Fade + sound.m_FadeSpeed * aTimeElapsed, 0.0f, 1.0f);
				if (sound.m_Fade >= 1.0f)
				{
					sound.m_FadeSpeed = 0.0f;
				}
				else if (sound.m_Fade <= 0.0f)
				{
					sound.m_FadeSpeed = 0.0f;
					Stop(soundId, sound.m_bDestroyAfterFade, sound.m_bReleasePrefab);
					continue;
				}
				UpdateVolume(sound);
			}
		}
	}

	public bool Play(string aSoundId)
	{
		return Play(aSoundId, PlayType.Once, 0.0f);
	}

	public bool Play(string aSoundId, PlayType aPlayType)
	{
		return Play(aSoundId, aPlayType, 0.0f);
	}

	/// <summary>
	/// Plays the sound after aDelay seconds; false if there is no such sound.
	/// </summary>
	public bool Play(string aSoundId, PlayType aPlayType, float aDelay)
	{
		CSound sound = GetSound(aSoundId);
		if (sound == null)
		{
			CDralaviaDebug.LogWarning("CAudioManager: no sound " + aSoundId);
			return false;
		}
		if (aPlayType == PlayType.PlayContinue && IsPlaying(aSoundId))
		{
			// a sound fading out to be destroyed plays on at full volume
			if (sound.m_bDestroyAfterFade)
			{
				EndFade(sound);
			}
			return true;
		}

		EndFade(sound);
		sound.m_Delay				= aDelay;
		sound.m_Source.loop			= (aPlayType == PlayType.Loop);
		sound.m_Source.Stop();
		if (aDelay <= 0.0f)
		{
			sound.m_Source.Play();
		}
		return true;
	}

	// plays the sound unless it is playing already; false if there is no such sound
	public bool TryPlay(string aSoundId, PlayType aPlayType)
	{
		if (IsPlaying(aSoundId))
		{
			return true;
		}
		return Play(aSoundId, aPlayType);
	}

	public void PlayAndFadeIn(string aSoundId, PlayType aPlayType, float aDuration)
	{
		if (Play(aSoundId, aPlayType))
		{
			m_Sounds[aSoundId].m_Fade = 0.0f;
			UpdateVolume(m_Sounds[aSoundId]);
			Fade(aSoundId, aDuration, FadeType.IN);
		}
	}

	// fades over aDuration seconds; a sound faded out stops
	public void Fade(string aSoundId, float aDuration, FadeType aFadeType)
	{
		CSound sound;
		if (!m_Sounds.TryGetValue(aSoundId, out sound))
		{
			return;
		}
		float speed = (aDuration > 0.0f) ? 1.0f / aDuration : float.MaxValue;
		sound.m_FadeSpeed = (aFadeType == FadeType.IN) ? speed : -speed;
		sound.m_bDestroyAfterFade = false;
		sound.m_bReleasePrefab = false;
	}

	public void FadeOutAndDestroyGameObject(string aSoundId, float aDuration)
	{
		Fade(aSoundId, aDuration, FadeType.OUT);
		CSound sound;
		if (m_Sounds.TryGetValue(aSoundId, out sound))
		{
			sound.m_bDestroyAfterFade = true;
		}
	}

	// as FadeOutAndDestroyGameObject; the next Play loads the prefab again
	public void FadeOutAndDestroyGameObjectAndPrefab(string aSoundId, float aDuration)
	{
		FadeOutAndDestroyGameObject(aSoundId, aDuration);
		CSound sound;
		if (m_Sounds.TryGetValue(aSoundId, out sound))
		{
			sound.m_bReleasePrefab = true;
		}
	}

	public void Stop(string aSoundId)
	{
		Stop(aSoundId, false, false);
	}

	// stops the sound; it may destroy its GameObject, and release its prefab too
	public void Stop(string aSoundId, bool aDestroyGameObject, bool aReleasePrefab)
	{
		CSound sound;
		if (m_Sounds.TryGetValue(aSoundId, out sound))
		{
			sound.m_Delay = 0.0f;
			sound.m_FadeSpeed = 0.0f;
			if (sound.m_Object != null)
			{
				sound.m_Source.Stop();
				if (aDestroyGameObject)
				{
					Destroy(sound.m_Object);
				}
			}
			if (aDestroyGameObject)
			{
				m_Sounds.Remove(aSoundId);
			}
		}
		if (aReleasePrefab)
		{
			m_Prefabs.Remove(aSoundId);
		}
	}

	// the manager keeps no end-of-sound callback, so this stops the sound
	public void StopAndCancelCallback(string aSoundId)
	{
		Stop(aSoundId);
	}

	public bool IsPlaying(string aSoundId)
	{
		CSound sound;
		if (!m_Sounds.TryGetValue(aSoundId, out sound) || sound.m_Object == null)
		{
			return false;
		}
		return sound.m_Delay > 0.0f || sound.m_Source.isPlaying;
	}

	// plays one sound of the variant's CRandomAudio, chosen at random
	public void PlayVariant(string aVariantId, PlayType aPlayType, float aDelay)
	{
		CRandomAudio variant = GetVariant(aVariantId);
		if (variant == null)
		{
			CDralaviaDebug.LogWarning("CAudioManager: no variant " + aVariantId);
			return;
		}
		variant.Play(-1, aPlayType, aDelay);
	}

	public void StopVariant(string aVariantId)
	{
		CRandomAudio variant;
		if (m_Variants.TryGetValue(aVariantId, out variant) && variant != null)
		{
			variant.Stop();
		}
	}

	public void SetCategoryVolume(AudioCategory aCategory, float aVolume)
	{
		m_CategoryVolume[aCategory] = aVolume;
		UpdateVolumes();
	}

	public bool GetCategoryMute(AudioCategory aCategory)
	{
		return m_CategoryMute[aCategory];
	}

	public void ToggleCategoryMute(AudioCategory aCategory)
	{
		m_CategoryMute[aCategory] = !m_CategoryMute[aCategory];
		UpdateVolumes();
	}

	/// <summary>
	/// Writes the categories' state: their number, then per category its number, volume and mute.
	/// </summary>
	public void Serialize(Stream aStream)
	{
		BinaryWriter writer = new BinaryWriter(aStream);
		writer.Write(m_CategoryVolume.Count);
		foreach (AudioCategory category in m_CategoryVolume.Keys)
		{
			writer.Write((int)category);
			writer.Write(m_CategoryVolume[category]);
			writer.Write(m_CategoryMute[category]);
		}
		writer.Flush();
	}

	// reads what Serialize wrote; an empty stream changes nothing, bytes after the data are ignored
	public void DeSerialize(Stream aStream)
	{
		if (aStream.Length - aStream.Position < 4)
		{
			return;
		}
		BinaryReader reader = new BinaryReader(aStream);
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			AudioCategory category = (AudioCategory)reader.ReadInt32();
			float volume = reader.ReadSingle();
			bool mute = reader.ReadBoolean();
			if (m_CategoryVolume.ContainsKey(category))
			{
				m_CategoryVolume[category] = volume;
				m_CategoryMute[category] = mute;
			}
		}
		UpdateVolumes();
	}

	// the sound of that name, made from its prefab when there is none yet; null without a prefab
	private CSound GetSound(string aSoundId)
	{
		CSound sound;
		if (m_Sounds.TryGetValue(aSoundId, out sound) && sound.m_Object != null)
		{
			return sound;
		}

		GameObject soundObject = CreateFromPrefab(aSoundId);
		if (soundObject == null)
		{
			return null;
		}

		sound = new CSound();
		sound.m_Object = soundObject;
		sound.m_Source = soundObject.GetComponent<AudioSource>();
		if (sound.m_Source == null)
		{
			sound.m_Source = soundObject.AddComponent<AudioSource>();
		}
		sound.m_Source.playOnAwake = false;
		sound.m_Source.Stop();
		sound.m_BaseVolume = sound.m_Source.volume;
		sound.m_Category = GetCategory(aSoundId);
		m_Sounds[aSoundId] = sound;
		return sound;
	}

	private CRandomAudio GetVariant(string aVariantId)
	{
		CRandomAudio variant;
		if (m_Variants.TryGetValue(aVariantId, out variant) && variant != null)
		{
			return variant;
		}

		GameObject variantObject = CreateFromPrefab(aVariantId);
		if (variantObject == null)
		{
			return null;
		}
		variant = variantObject.GetComponent<CRandomAudio>();
		m_Variants[aVariantId] = variant;
		return variant;
	}

	// a copy of the prefab, named like it, below the manager; null without a prefab
	private GameObject CreateFromPrefab(string aPrefabName)
	{
		GameObject prefab;
		if (!m_Prefabs.TryGetValue(aPrefabName, out prefab) || prefab == null)
		{
			prefab = Resources.Load(SOUND_PREFAB_PATH + aPrefabName, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				return null;
			}
			m_Prefabs[aPrefabName] = prefab;
		}

		GameObject copy = (GameObject)Object.Instantiate(prefab);
		copy.name = aPrefabName;
		copy.transform.parent = transform;
		return copy;
	}

	private static AudioCategory GetCategory(string aSoundId)
	{
		if (aSoundId.StartsWith("msc_"))
		{
			return AudioCategory.MUSIC;
		}
		if (aSoundId.StartsWith("sph_"))
		{
			return AudioCategory.SPEECH;
		}
		return AudioCategory.SFX;
	}

	private void UpdateVolumes()
	{
		foreach (CSound sound in m_Sounds.Values)
		{
			if (sound.m_Object != null)
			{
				UpdateVolume(sound);
			}
		}
	}

	// full volume, with no fade going on and nothing to destroy after one
	private void EndFade(CSound aSound)
	{
		aSound.m_Fade				= 1.0f;
		aSound.m_FadeSpeed			= 0.0f;
		aSound.m_bDestroyAfterFade	= false;
		aSound.m_bReleasePrefab		= false;
		UpdateVolume(aSound);
	}

	private void UpdateVolume(CSound aSound)
	{
		float categoryVolume = m_CategoryMute[aSound.m_Category] ? 0.0f : m_CategoryVolume[aSound.m_Category];
		aSound.m_Source.volume = aSound.m_BaseVolume * aSound.m_Fade * categoryVolume;
	}
}
