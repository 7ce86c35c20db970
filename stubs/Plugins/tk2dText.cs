// Stands in for the sprite plug-in's text mesh and font data: plain state, no rendering.
using UnityEngine;

/// <summary>
/// A bitmap font; the text object's renderer takes its material.
/// </summary>
public class tk2dFontData : MonoBehaviour
{
	public Material material;
}

public class tk2dTextMesh : MonoBehaviour
{
	public tk2dFontData m_Font;
	public string m_Text = string.Empty;
	public Vector3 m_Scale = Vector3.one;
	public TextAnchor m_Anchor = TextAnchor.LowerLeft;
	public Color m_Color = Color.white;

	// The text is drawn by a mesh renderer on its object, added with the text mesh where there is none.
	protected virtual void Awake()
	{
		if (gameObject.renderer == null)
			gameObject.AddComponent<MeshRenderer>();
	}

	public tk2dFontData font
	{
		get { return m_Font; }
		set { m_Font = value; }
	}

	public string text
	{
		get { return m_Text; }
		set { m_Text = value; }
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

	public TextAnchor anchor
	{
		get { return m_Anchor; }
		set { m_Anchor = value; }
	}

	/// <summary>
	/// Rebuilds the mesh (forced after a font change); nothing is drawn here, so there is nothing to rebuild.
	/// </summary>
	public void Init(bool aForce)
	{
	}
}
