/*
 * Reply to setting a clan blob, carrying the blob key and a one-byte result; the payload is five
 * bytes with the key first, and Exec forwards it to OnNetCmdClanBlobSetReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanBlobSetReply : DataPacket {
	public int m_blobKey;
	public byte m_result;

	public override byte GetCommandId()
	{
		return 187;  // NetCmdClanBlobSetReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanBlobSetReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		// The key is read before the result byte, matching the order in which Serialize writes
		// them.
		m_blobKey = r.ReadInt32();
		m_result = r.ReadByte();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_blobKey);
		w.Write(m_result);
	}

	public override string ToString()
	{
		string s = "NetCmdClanBlobSetReply";
		s += ": BlobKey=[";
		s += String.Format("{0}", m_blobKey);
		s += "]";
		s += ", Result=[";
		s += String.Format("{0}", m_result);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
