/*
 * Marks its object to survive scene loads in Awake, then in Start destroys that object if a
 * CDralaviaMasterManager instance already exists.
 */
using UnityEngine;

public class CDralaviaMasterManagerStartup : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    protected virtual void Start()
    {
        CDralaviaDebug.Log("CDralaviaMasterManagerStartup::Start");

        if (CDralaviaMasterManager.Instance != null)
        {
            Destroy(gameObject);

            return;
        }
    }
}
