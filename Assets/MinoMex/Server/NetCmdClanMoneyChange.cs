/*
 * Describes a change to clan money as an array of deltas, a type code and a log string. The array
 * goes on the wire as a variable-length count followed by one four-byte integer per element. The
 * private ReadInt32Array reads it back. Exec calls no handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanMoneyChange : DataPacket {
	public int[] m_delta;
	public int m_type;
	public string m_log;

	public override byte GetCommandId()
	{
		return 182;  // NetCmdClanMoneyChange
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
		{
			m_delta = ReadInt32Array(r);
		}
		m_type = r.ReadInt32();
		m_log = ReadUtf8(r);
	}

	private int[] ReadInt32Array(BinaryReader r)
	{
		// A negative count is rejected with OverflowException; for a count of 3, the loop then
		// reads 12 bytes.
		int count = ReadVarInt(r);
		if (count < 0)
			throw new OverflowException();
		List<int> values = new List<int>();
		for (int i = 0; i < count; ++i)
			values.Add(r.ReadInt32());
		return values.ToArray();
	}

	protected override void Serialize(BinaryWriter w)
	{
		{
			// A null array is written as count 0, so it deserializes as an empty array, not as
			// null.
			WriteVarInt(w, m_delta == null ? 0 : m_delta.Length);
			if (m_delta != null)
				for (int i = 0; i < m_delta.Length; ++i)
					w.Write(m_delta[i]);
		}
		w.Write(m_type);
		WriteUtf8(w, m_log);
	}

	public override string ToString()
	{
		string s = "NetCmdClanMoneyChange";
		s += ": Delta=[";
		// Entries print as index:value; for example, deltas {10, -5} give "Delta=[0:10,1:-5]".
		for (int i = 0; i < (m_delta == null ? 0 : m_delta.Length); ++i) {
			if (i != 0) s += ",";
			s += String.Format("{0}:", i);
			s += String.Format("{0}", m_delta[i]);
		}
		s += "]";
		s += ", Type=[";
		s += String.Format("{0}", m_type);
		s += "]";
		s += ", Log=[";
		s += m_log;
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
