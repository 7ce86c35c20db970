/*
 * Holds the local player and a list of other players in static fields, so every instance shares
 * them. The other-player list stays null until the manager is added, and it is replaced by an
 * empty list each time that happens.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class CUserManager : CDralaviaManagerBase
{
    // static reference to the instance
	private static CUserManager instance;

    static private CPlayer m_player = new CPlayer();
    private static List<CPlayer> m_otherPlayer;

	public static CUserManager Instance
	{
		get
		{
			instance = CDralaviaMasterManager.Instance.Get<CUserManager>();
			return instance;
		}
    }

    public CPlayer Player
    {
        get { return m_player; }
        set { m_player = value; }
    }

    public List<CPlayer> OtherPlayer
    {
        get { return m_otherPlayer; }
        set { m_otherPlayer = value; }
    }

    // Use this for initialization
    protected override void OnAddManager()
    {
        m_otherPlayer = new List<CPlayer>();
    }
}
