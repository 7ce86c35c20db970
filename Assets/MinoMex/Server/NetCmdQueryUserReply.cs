/*
 * Reply describing one user: id, name, status byte, last-online value, an array of money amounts,
 * level, clan id and clan rank. The money array sits between fixed-width fields and is sent as a
 * variable-length count followed by four-byte integers, which the private ReadInt32Array reads
 * back. Deserialize and Serialize share one field order. Exec forwards the packet to
 * OnNetCmdQueryUserReply.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdQueryUserReply : DataPacket {
	/// <summary>
	/// Named status codes; value 2 has no name here, and no member of this class reads these
	/// constants.
	/// </summary>
	public const int UnknownUser = 0;
	public const int Offline = 1;
	public const int Online = 3;
	public int m_userId;
	public string m_username;
	public byte m_status;
	public int m_lastOnline;
	public int[] m_money;
	public int m_level;
	public int m_clanId;
	public int m_clanRank;

	public override byte GetCommandId()
	{
		return 21;  // NetCmdQueryUserReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdQueryUserReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_userId = r.ReadInt32();
		m_username = ReadUtf8(r);
		m_status = r.ReadByte();
		m_lastOnline = r.ReadInt32();
		{
			m_money = ReadInt32Array(r);
		}
		m_level = r.ReadInt32();
		m_clanId = r.ReadInt32();
		m_clanRank = r.ReadInt32();
	}

	private int[] ReadInt32Array(BinaryReader r)
	{
		// A negative count throws OverflowException before any element is read; a count of 4 reads
		// 16 bytes.
		int count = ReadVarInt(r);
		if (count < 0)
			throw new OverflowException();
		List<int> values = new List<int>();
		for (int i = 0; i < count; ++i)
			values.Add(r.ReadInt32());
		return values.ToArray();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_userId);
		WriteUtf8(w, m_username);
		w.Write(m_status);
		w.Write(m_lastOnline);
		{
			// A null money array is written as count 0 and comes back as an empty array.
			WriteVarInt(w, m_money == null ? 0 : m_money.Length);
			if (m_money != null)
				for (int i = 0; i < m_money.Length; ++i)
					w.Write(m_money[i]);
		}
		w.Write(m_level);
		w.Write(m_clanId);
		w.Write(m_clanRank);
	}

	public override string ToString()
	{
		string s = "NetCmdQueryUserReply";
		s += ": UserId=[";
		s += String.Format("{0}", m_userId);
		s += "]";
		s += ", Username=[";
		s += m_username;
		s += "]";
		s += ", Status=[";
		s += String.Format("{0}", m_status);
		s += "]";
		s += ", LastOnline=[";
		s += String.Format("{0}", m_lastOnline);
		s += "]";
		s += ", Money=[";
		// Each amount prints as index:value; for example, {100, 5} gives "Money=[0:100,1:5]".
		for (int i = 0; i < (m_money == null ? 0 : m_money.Length); ++i) {
			if (i != 0) s += ",";
			s += String.Format("{0}:", i);
			s += String.Format("{0}", m_money[i]);
		}
		s += "]";
		s += ", Level=[";
		s += String.Format("{0}", m_level);
		s += "]";
		s += ", ClanId=[";
		s += String.Format("{0}", m_clanId);
		s += "]";
		s += ", ClanRank=[";
		s += String.Format("{0}", m_clanRank);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
