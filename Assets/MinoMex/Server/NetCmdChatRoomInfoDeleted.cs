/*
 * Announces that the chat room with m_roomId is gone; the whole payload is that one four-byte
 * integer, and Exec hands the packet to OnNetCmdChatRoomInfoDeleted.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdChatRoomInfoDeleted : DataPacket {
	public int m_roomId;

	public override byte GetCommandId()
	{
		return 66;  // NetCmdChatRoomInfoDeleted
	}

	public override void Exec(INetCmdExec e)
	{
		// Passes itself, so the handler receives the typed packet without casting.
		e.OnNetCmdChatRoomInfoDeleted(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_roomId = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_roomId);
	}

	public override string ToString()
	{
		string s = "NetCmdChatRoomInfoDeleted";
		s += ": RoomId=[";
		s += String.Format("{0}", m_roomId);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
