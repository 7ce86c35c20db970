/*
 * Result of a friend search: an array of user ids plus the query id. The array is sent as a
 * variable-length count followed by one four-byte integer per id, and the private ReadInt32Array
 * reads it back. Exec forwards the packet to OnNetCmdFriendFindReply.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdFriendFindReply : DataPacket {
	public int[] m_userId;
	public int m_queryId;

	public override byte GetCommandId()
	{
		return 153;  // NetCmdFriendFindReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdFriendFindReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		{
			m_userId = ReadInt32Array(r);
		}
		m_queryId = r.ReadInt32();
	}

	private int[] ReadInt32Array(BinaryReader r)
	{
		// A negative count throws OverflowException; two ids take 8 bytes after the count.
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
		{
			// A null array is sent as count 0 and comes back as an empty array.
			WriteVarInt(w, m_userId == null ? 0 : m_userId.Length);
			if (m_userId != null)
				for (int i = 0; i < m_userId.Length; ++i)
					w.Write(m_userId[i]);
		}
		w.Write(m_queryId);
	}

	public override string ToString()
	{
		string s = "NetCmdFriendFindReply";
		s += ": UserId=[";
		// Ids print as comma-separated index:value pairs, so {7, 9} gives "UserId=[0:7,1:9]".
		for (int i = 0; i < (m_userId == null ? 0 : m_userId.Length); ++i) {
			if (i != 0) s += ",";
			s += String.Format("{0}:", i);
			s += String.Format("{0}", m_userId[i]);
		}
		s += "]";
		s += ", QueryId=[";
		s += String.Format("{0}", m_queryId);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
