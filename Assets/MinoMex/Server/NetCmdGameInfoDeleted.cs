/*
 * Announces removal of the game with m_gameId; the payload is that single four-byte integer, and
 * Exec hands the packet to OnNetCmdGameInfoDeleted.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdGameInfoDeleted : DataPacket {
	public int m_gameId;

	public override byte GetCommandId()
	{
		return 98;  // NetCmdGameInfoDeleted
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdGameInfoDeleted(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_gameId = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_gameId);
	}

	public override string ToString()
	{
		string s = "NetCmdGameInfoDeleted";
		s += ": GameId=[";
		s += String.Format("{0}", m_gameId);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
