using UnityEngine;

// localised text of a GUI object: it writes its text into the text boxes of its object and below
public class CGuiTextComponent : MonoBehaviour
{
	[SerializeField] private int m_LocaId = 0;

	public int LocaId
	{
		get { return m_LocaId; }
		set
		{
			m_LocaId = value;
			Text = CDralaviaLocaManager.GetInstance().Get(m_LocaId);
		}
	}

	public string Text
	{
		set
		{
			foreach(CGuiTextBox lTextBox in GetComponentsInChildren<CGuiTextBox>())
			{
				lTextBox.Text = value;
			}
		}
	}
}
