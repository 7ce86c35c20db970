/*
 * Carries a checksum value for one frame number as two four-byte integers, read and written in the
 * order frame then crc; Exec calls no handler.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdGameCrc : DataPacket {
	public int m_frame;
	public int m_crc;

	public override byte GetCommandId()
	{
		return 108;  // NetCmdGameCrc
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
		m_frame = r.ReadInt32();
		m_crc = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_frame);
		w.Write(m_crc);
	}

	public override string ToString()
	{
		string s = "NetCmdGameCrc";
		s += ": Frame=[";
		s += String.Format("{0}", m_frame);
		s += "]";
		s += ", Crc=[";
		s += String.Format("{0}", m_crc);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
