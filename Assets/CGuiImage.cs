/*
 * Draws a GUI element through a tk2dSprite on the same GameObject, which Start adds if it is
 * missing. Vertex updates pass the element's anchor to the sprite, corrected for the sprite's
 * scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CGuiImage : CGuiElement
{
	protected tk2dBaseSprite	m_Sprite;
	
	public tk2dSprite Sprite
	{
		get
		{
			if(m_Sprite == null)
			{
				m_Sprite = gameObject.GetComponent<tk2dSprite>();
			}
			// The cast gives null when the stored sprite is some other tk2dBaseSprite type.
			return m_Sprite as tk2dSprite;
		}
		set { m_Sprite = value; }
	}

	//----------------------------------------------------

	public override void Start()
	{
		CheckAndAddComponent();
		
		base.Start();
	}

	protected virtual void CheckAndAddComponent()
	{
		m_Sprite = gameObject.GetComponent<tk2dSprite>();
		if (m_Sprite == null)
		{
			m_Sprite = gameObject.AddComponent<tk2dSprite>();
		}
	}
	//----------------------------------------------------

	public void ScaleToHSize(float _fSizeH)
	{
		// Scaling is relative to the element size. For example, with m_vSize.x at 200 and a target
		// of 100, the sprite scale is halved on every axis.
		float zoomScaleH = _fSizeH/m_vSize.x;
		m_Sprite.scale = m_Sprite.scale*zoomScaleH;
	}

	public void ScaleToVSize(float _fSizeV)
	{
		 float zoomScaleV = _fSizeV/m_vSize.y;
		m_Sprite.scale = m_Sprite.scale*zoomScaleV;
	}

	//----------------------------------------------------
	//----------------------------------------------------

	protected override void UpdateVertices()
	{
		if (m_Sprite != null)
		{
			// The relative anchor is divided by the sprite scale on each axis. For example, an
			// anchor x of 10 with a scale x of 2 gives an offset of 5.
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
