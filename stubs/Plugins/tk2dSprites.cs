// Stands in for the sprite plug-in the GUI draws with (sprites, sliced sprites, animated sprites, sprite collections):
// components with plain state and no rendering.
using UnityEngine;

/// <summary>
/// The sprites of one collection, by id (their index) and name; scenes and prefabs fill the names.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];

	public int Count
	{
		get { return spriteNames.Length; }
	}

	/// <summary>
	/// The id of the sprite with that name, -1 if the collection has none.
	/// </summary>
	internal int GetSpriteIdByName(string aName)
	{
		return System.Array.IndexOf(spriteNames, aName);
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData m_Collection;
	public int m_SpriteId;
	public Vector3 m_Scale = Vector3.one;
	public Vector3 m_AnchorOffset = Vector3.zero;
	public Color m_Color = Color.white;

	// A sprite is drawn by a mesh renderer on its object, added with the sprite where there is none.
	protected virtual void Awake()
	{
		if (gameObject.renderer == null)
			gameObject.AddComponent<MeshRenderer>();
	}

	public tk2dSpriteCollectionData Collection
	{
		get { return m_Collection; }
		set { m_Collection = value; }
	}

	public int spriteId
	{
		get { return m_SpriteId; }
		set { m_SpriteId = value; }
	}

	public Vector3 scale
	{
		get { return m_Scale; }
		set { m_Scale = value; }
	}

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	/// <summary>
	/// Shift of the sprite against its anchor, in sprite units (the studio's addition).
	/// </summary>
	public Vector3 AnchorOffset
	{
		get { return m_AnchorOffset; }
		set { m_AnchorOffset = value; }
	}

	/// <summary>
	/// Switches to the sprite of that name in the same collection; false (and no change) if there is none.
	/// </summary>
	public bool SetSprite(string aSpriteName)
	{
		int id = (m_Collection != null) ? m_Collection.GetSpriteIdByName(aSpriteName) : -1;
		if (id < 0)
		{
			Debug.LogWarning("Sprite '" + aSpriteName + "' not found in the collection of " + name);
			return false;
		}
		m_SpriteId = id;
		return true;
	}

	/// <summary>
	/// Rebuilds the mesh after a change of scale or anchor; nothing is drawn here, so there is nothing to rebuild.
	/// </summary>
	public void UpdateVertices()
	{
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

/// <summary>
/// A named animation of a sprite; it lasts length seconds.
/// </summary>
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
	public float length;
}

/// <summary>
/// Plays one of its clips by name; a clip ends once its length has run under the frame clock (Time.time).
/// </summary>
public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	private tk2dSpriteAnimationClip m_CurrentClip;
	private float m_fStartTime;

	public bool Playing
	{
		get { return m_CurrentClip != null && Time.time - m_fStartTime < m_CurrentClip.length; }
	}

	public tk2dSpriteAnimationClip GetClipByName(string aName)
	{
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip != null && clip.name == aName)
				return clip;
		}
		return null;
	}

	public void Play(string aName)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(aName);
		if (clip == null)
		{
			Debug.LogWarning("Animation clip '" + aName + "' not found on " + name);
			return;
		}
		m_CurrentClip = clip;
		m_fStartTime = Time.time;
	}

	public bool IsPlaying(string aName)
	{
		return Playing && m_CurrentClip.name == aName;
	}
}
