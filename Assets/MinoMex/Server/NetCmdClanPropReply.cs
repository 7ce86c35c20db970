/*
 * Reply carrying one clan property value: the clan id, two integer keys and the value as a string,
 * forwarded by Exec to OnNetCmdClanPropReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanPropReply : DataPacket {
	public int m_clanId;
	public int m_propKey;
	public int m_propKey2;
	public string m_propVal;

	public override byte GetCommandId()
	{
		return 177;  // NetCmdClanPropReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanPropReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_clanId = r.ReadInt32();
		m_propKey = r.ReadInt32();
		m_propKey2 = r.ReadInt32();
		// The string value is read last, after the 12 bytes of integers, in the same position
		// where Serialize writes it.
		m_propVal = ReadUtf8(r);
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_clanId);
		w.Write(m_propKey);
		w.Write(m_propKey2);
		WriteUtf8(w, m_propVal);
	}

	public override string ToString()
	{
		string s = "NetCmdClanPropReply";
		s += ": ClanId=[";
		s += String.Format("{0}", m_clanId);
		s += "]";
		s += ", PropKey=[";
		s += String.Format("{0}", m_propKey);
		s += "]";
		s += ", PropKey2=[";
		s += String.Format("{0}", m_propKey2);
		s += "]";
		s += ", PropVal=[";
		s += m_propVal;
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
