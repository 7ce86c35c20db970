using UnityEngine;

/// <summary>
/// Priority group of a scene's effects.
/// </summary>
public enum ScenePrioLevel
{
	Low,
	Normal,
	High
}

/// <summary>
/// Lists a scene's effects by priority; CSceneManager scales their emission by the device's
/// performance index. It registers itself as the scene control when the scene starts.
/// </summary>
public class CSceneControl : MonoBehaviour
{
	public GameObject[] LowPrioEffects = new GameObject[0];
	public GameObject[] NormalPrioEffects = new GameObject[0];
	public GameObject[] HighPrioEffects = new GameObject[0];

	void Start()
	{
		if (CSceneManager.Instance != null)
		{
			CSceneManager.Instance.SceneControl = this;
		}
	}
}
