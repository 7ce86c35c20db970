/*
 * Carries the parameters for creating a chat room: a name, a password, a type, two user limits,
 * option text, an option blob and match data. Deserialize reads the fields in one fixed order and
 * Serialize writes them in the same order. A change to one method must be mirrored in the other,
 * or every later field shifts. Exec does nothing for this packet.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdChatRoomCreate : DataPacket {
	public string m_roomname;
	public string m_password;
	public byte m_type;
	public short m_maxUsers;
	public short m_maxMatchUsers;
	public string m_roomOptions;
	public byte[] m_options;
	public string m_matchData;

	public override byte GetCommandId()
	{
		return 67;  // NetCmdChatRoomCreate
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
		m_roomname = ReadUtf8(r);
		m_password = ReadUtf8(r);
		m_type = r.ReadByte();
		// Two-byte signed value, so limits above 32767 cannot be carried; Serialize writes the
		// same width through w.Write(short).
		m_maxUsers = r.ReadInt16();
		m_maxMatchUsers = r.ReadInt16();
		m_roomOptions = ReadUtf8(r);
		m_options = ReadBlob(r);
		m_matchData = ReadUtf8(r);
	}

	protected override void Serialize(BinaryWriter w)
	{
		WriteUtf8(w, m_roomname);
		WriteUtf8(w, m_password);
		w.Write(m_type);
		w.Write(m_maxUsers);
		w.Write(m_maxMatchUsers);
		WriteUtf8(w, m_roomOptions);
		WriteBlob(w, m_options);
		WriteUtf8(w, m_matchData);
	}

	public override string ToString()
	{
		string s = "NetCmdChatRoomCreate";
		s += ": Roomname=[";
		s += m_roomname;
		s += "]";
		s += ", Password=[";
		s += m_password;
		s += "]";
		s += ", Type=[";
		s += String.Format("{0}", m_type);
		s += "]";
		s += ", MaxUsers=[";
		s += String.Format("{0}", m_maxUsers);
		s += "]";
		s += ", MaxMatchUsers=[";
		s += String.Format("{0}", m_maxMatchUsers);
		s += "]";
		s += ", RoomOptions=[";
		s += m_roomOptions;
		s += "]";
		s += ", Options=[";
		// Only the blob length is printed; a null blob shows as "0 bytes".
		s += String.Format("{0} bytes", m_options == null ? 0 : m_options.Length);
		s += "]";
		s += ", MatchData=[";
		s += m_matchData;
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
