using System.Collections.Generic;
using UnityEngine;

// radio group: the buttons below it register at their start, selecting one clears the others
public class CGuiButtonGroup : MonoBehaviour
{
	private List<CGuiButton> m_Buttons = new List<CGuiButton>();

	public bool AddButton(CGuiButton _Button, int _iHierarchy)
	{
		if(_Button == null || m_Buttons.Contains(_Button))
		{
			return false;
		}
		m_Buttons.Add(_Button);
		return true;
	}

	public void Select(CGuiButton _Button)
	{
		foreach(CGuiButton lButton in m_Buttons)
		{
			if(lButton != null)
			{
				lButton.Selected = (lButton == _Button);
			}
		}
	}
}
