/*
 * Works like the image element, but it is backed by a tk2dSlicedSprite. Start adds one when it is
 * missing, SlicedSprite fetches it lazily, and vertex updates apply the same scale-corrected
 * anchor.
 */
using UnityEngine;

public class CGuiImageSliced : CGuiImage
{
	new public tk2dSlicedSprite SlicedSprite
	{
		get
		{
			if(m_Sprite == null)
			{
				m_Sprite = gameObject.GetComponent<tk2dSlicedSprite>();
			}
			// This returns null when the stored sprite is not sliced, for example a plain
			// tk2dSprite assigned through Sprite.
			return m_Sprite as tk2dSlicedSprite;
		}
		set { m_Sprite = value; }
	}

	protected override void CheckAndAddComponent()
	{
		m_Sprite = gameObject.GetComponent<tk2dSlicedSprite>();
		if (m_Sprite == null)
		{
			m_Sprite = gameObject.AddComponent<tk2dSlicedSprite>();
		}
	}
	//----------------------------------------------------
	//----------------------------------------------------

	protected override void UpdateVertices()
	{
		if (m_Sprite != null)
		{
			m_Sprite.AnchorOffset = GetRelativeAnchor();
			m_Sprite.AnchorOffset = new Vector3( 
				m_Sprite.AnchorOffset.x/m_Sprite.scale.x,
				m_Sprite.AnchorOffset.y/m_Sprite.scale.y,
				m_Sprite.AnchorOffset.z/m_Sprite.scale.z
			);
			m_Sprite.UpdateVertices();
		}
	}
}
