using UnityEngine;

// one GameObject per visual state of a button; CGuiButton shows the one of its current state
[System.Serializable]
public class CStateObjects
{
	// STATE_DISABLED is the first visual state and STATE_EOL the end marker (CGuiButton loops over
	// them); CGuiManager keeps the highest state reported, so OVER and PRESSED stand above NORMAL and ALERT
	public enum EState
	{
		STATE_DISABLED,
		STATE_NORMAL,
		STATE_ALERT,
		STATE_OVER,
		STATE_PRESSED,
		STATE_EOL
	}

	[SerializeField] public GameObject[] m_Objects = new GameObject[(int)EState.STATE_EOL];

	public GameObject this[EState _eState]
	{
		get { return m_Objects[(int)_eState]; }
		set { m_Objects[(int)_eState] = value; }
	}
}
