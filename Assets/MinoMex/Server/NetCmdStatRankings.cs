/*
 * Request for a page of stat rankings, made of a type id, a duration byte, an offset and a count,
 * 13 bytes in total; Exec calls no handler.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdStatRankings : DataPacket {
	public int m_typeId;
	public byte m_duration;
	public int m_offset;
	public int m_count;

	public override byte GetCommandId()
	{
		return 10;  // NetCmdStatRankings
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
		m_typeId = r.ReadInt32();
		// The one-byte duration sits between four-byte fields, so the offset starts at byte 5 of
		// the payload and the count at byte 9.
		m_duration = r.ReadByte();
		m_offset = r.ReadInt32();
		m_count = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_typeId);
		w.Write(m_duration);
		w.Write(m_offset);
		w.Write(m_count);
	}

	public override string ToString()
	{
		string s = "NetCmdStatRankings";
		s += ": TypeId=[";
		s += String.Format("{0}", m_typeId);
		s += "]";
		s += ", Duration=[";
		s += String.Format("{0}", m_duration);
		s += "]";
		s += ", Offset=[";
		s += String.Format("{0}", m_offset);
		s += "]";
		s += ", Count=[";
		s += String.Format("{0}", m_count);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
