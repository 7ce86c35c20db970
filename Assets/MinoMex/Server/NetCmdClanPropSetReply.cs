/*
 * Reply to setting a clan property, carrying the two keys, the value as a string and a one-byte
 * success flag; it is forwarded to OnNetCmdClanPropSetReply. No clan id travels in this packet.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanPropSetReply : DataPacket {
	public int m_propKey;
	public int m_propKey2;
	public string m_propVal;
	public byte m_success;

	public override byte GetCommandId()
	{
		return 179;  // NetCmdClanPropSetReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanPropSetReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_propKey = r.ReadInt32();
		m_propKey2 = r.ReadInt32();
		m_propVal = ReadUtf8(r);
		// The success byte follows the variable-length string, so it can only be read after the
		// string has been consumed.
		m_success = r.ReadByte();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_propKey);
		w.Write(m_propKey2);
		WriteUtf8(w, m_propVal);
		w.Write(m_success);
	}

	public override string ToString()
	{
		string s = "NetCmdClanPropSetReply";
		s += ": PropKey=[";
		s += String.Format("{0}", m_propKey);
		s += "]";
		s += ", PropKey2=[";
		s += String.Format("{0}", m_propKey2);
		s += "]";
		s += ", PropVal=[";
		s += m_propVal;
		s += "]";
		s += ", Success=[";
		s += String.Format("{0}", m_success);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
