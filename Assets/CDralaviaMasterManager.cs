using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the managers: each one lives on a GameObject of its own below the master manager, which
/// is made on first use and kept over scene loads. Every frame it ticks the managers in the order
/// they were added; when the application quits it removes them.
/// </summary>
public class CDralaviaMasterManager : MonoBehaviour
{
	private static CDralaviaMasterManager s_Instance = null;

	private List<CDralaviaManagerBase> m_Managers = new List<CDralaviaManagerBase>();

	public static CDralaviaMasterManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject masterObject = new GameObject("DralaviaMasterManager");
				DontDestroyOnLoad(masterObject);
				s_Instance = masterObject.AddComponent<CDralaviaMasterManager>();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Makes a GameObject of that name below the master manager with the manager T on it,
	/// registers it and calls its OnAddManager before returning it.
	/// </summary>
	public T AddManager<T>(string aName) where T : CDralaviaManagerBase
	{
		GameObject managerObject = new GameObject(aName);
		managerObject.transform.parent = transform;
		T manager = managerObject.AddComponent<T>();
		m_Managers.Add(manager);
		manager.CallAddManager();
		return manager;
	}

	/// <summary>
	/// The first registered manager that is a T (a subclass too), or null.
	/// </summary>
	public T Get<T>() where T : CDralaviaManagerBase
	{
		foreach (CDralaviaManagerBase manager in m_Managers)
		{
			T found = manager as T;
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
		}
	}

	void Update()
	{
		// a manager added during the tick is ticked from the next frame on
		CDralaviaManagerBase[] managers = m_Managers.ToArray();
		foreach (CDralaviaManagerBase manager in managers)
		{
			manager.CallUpdateManager(Time.deltaTime);
		}
	}

	// on quit the managers are removed, the last added first
	void OnApplicationQuit()
	{
		CDralaviaManagerBase[] managers = m_Managers.ToArray();
		for (int i = managers.Length - 1; i >= 0; i--)
		{
			managers[i].CallRemoveManager();
		}
		m_Managers.Clear();
	}
}
