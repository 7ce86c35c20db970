using UnityEngine;

// GUI text element drawn by a 2D Toolkit text mesh on the same GameObject
[ExecuteInEditMode]
public class CGuiTextBox : CGuiElement
{
	public tk2dTextMesh			m_TextMesh;
	public CGuiTextComponent	m_TextComponent;

	private string				m_Text = string.Empty;

	public string Text
	{
		get { return m_Text; }
		set
		{
			m_Text = value;
			if(m_TextMesh != null)
			{
				m_TextMesh.text = value;
			}
		}
	}

	public Color Color
	{
		set
		{
			if(m_TextMesh != null)
			{
				m_TextMesh.color = value;
			}
		}
	}

	// the references are looked up here, so a logic can use them in its OnStart before the element's Start
	void Awake()
	{
		if(m_TextMesh == null)
		{
			m_TextMesh = GetComponent<tk2dTextMesh>();
		}
		if(m_TextComponent == null)
		{
			m_TextComponent = GetComponent<CGuiTextComponent>();
		}
	}
}
