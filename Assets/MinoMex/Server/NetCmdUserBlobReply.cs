/*
 * Reply carrying one stored blob for a user: the user id and blob key as four-byte integers, then
 * the blob itself. Exec forwards it to OnNetCmdUserBlobReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdUserBlobReply : DataPacket {
	public int m_userId;
	public int m_blobKey;
	public byte[] m_data;

	public override byte GetCommandId()
	{
		return 29;  // NetCmdUserBlobReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdUserBlobReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_userId = r.ReadInt32();
		m_blobKey = r.ReadInt32();
		// The blob is read last, after 8 bytes of ids, matching its position in Serialize.
		m_data = ReadBlob(r);
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_userId);
		w.Write(m_blobKey);
		WriteBlob(w, m_data);
	}

	public override string ToString()
	{
		string s = "NetCmdUserBlobReply";
		s += ": UserId=[";
		s += String.Format("{0}", m_userId);
		s += "]";
		s += ", BlobKey=[";
		s += String.Format("{0}", m_blobKey);
		s += "]";
		s += ", Data=[";
		// Only the blob length is logged; a null blob shows as "0 bytes".
		s += String.Format("{0} bytes", m_data == null ? 0 : m_data.Length);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
