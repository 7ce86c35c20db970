/*
 * Request for one clan property, named by a clan id and two integer keys; the payload is these
 * three four-byte integers, 12 bytes, and Exec calls no handler.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanProp : DataPacket {
	public int m_clanId;
	public int m_propKey;
	public int m_propKey2;

	public override byte GetCommandId()
	{
		return 176;  // NetCmdClanProp
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
		// The read order clanId, propKey, propKey2 must stay identical to the write order in
		// Serialize.
		m_clanId = r.ReadInt32();
		m_propKey = r.ReadInt32();
		m_propKey2 = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_clanId);
		w.Write(m_propKey);
		w.Write(m_propKey2);
	}

	public override string ToString()
	{
		string s = "NetCmdClanProp";
		s += ": ClanId=[";
		s += String.Format("{0}", m_clanId);
		s += "]";
		s += ", PropKey=[";
		s += String.Format("{0}", m_propKey);
		s += "]";
		s += ", PropKey2=[";
		s += String.Format("{0}", m_propKey2);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
