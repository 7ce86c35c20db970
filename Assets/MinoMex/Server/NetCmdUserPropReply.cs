/*
 * Reply with one user property value, made of the user id, two integer keys and the value string
 * in that order on the wire; Exec forwards it to OnNetCmdUserPropReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdUserPropReply : DataPacket {
	public int m_userId;
	public int m_propKey;
	public int m_propKey2;
	public string m_propVal;

	public override byte GetCommandId()
	{
		return 23;  // NetCmdUserPropReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdUserPropReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_userId = r.ReadInt32();
		m_propKey = r.ReadInt32();
		m_propKey2 = r.ReadInt32();
		// The string is read after 12 bytes of integers, in the same position where Serialize
		// writes it.
		m_propVal = ReadUtf8(r);
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_userId);
		w.Write(m_propKey);
		w.Write(m_propKey2);
		WriteUtf8(w, m_propVal);
	}

	public override string ToString()
	{
		string s = "NetCmdUserPropReply";
		s += ": UserId=[";
		s += String.Format("{0}", m_userId);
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
