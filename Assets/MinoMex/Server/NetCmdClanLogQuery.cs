/*
 * Query for clan log entries, starting from the string m_fromId and asking for m_count entries;
 * Exec calls no handler for it.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanLogQuery : DataPacket {
	public string m_fromId;
	public int m_count;

	public override byte GetCommandId()
	{
		return 189;  // NetCmdClanLogQuery
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
		// The string comes first through ReadUtf8, then the four-byte count, in the same order as
		// Serialize.
		m_fromId = ReadUtf8(r);
		m_count = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		WriteUtf8(w, m_fromId);
		w.Write(m_count);
	}

	public override string ToString()
	{
		string s = "NetCmdClanLogQuery";
		s += ": FromId=[";
		s += m_fromId;
		s += "]";
		s += ", Count=[";
		s += String.Format("{0}", m_count);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
