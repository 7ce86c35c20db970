/*
 * Wraps an opaque byte blob for a plugin reply. Serialize and Deserialize use the blob helpers,
 * Exec forwards the packet to OnNetCmdPluginReply, and ToString reports only the byte count.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdPluginReply : DataPacket {
	public byte[] m_data;

	public override byte GetCommandId()
	{
		return 9;  // NetCmdPluginReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdPluginReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_data = ReadBlob(r);
	}

	protected override void Serialize(BinaryWriter w)
	{
		WriteBlob(w, m_data);
	}

	public override string ToString()
	{
		string s = "NetCmdPluginReply";
		s += ": Data=[";
		s += String.Format("{0} bytes", m_data == null ? 0 : m_data.Length);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
