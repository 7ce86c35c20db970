/*
 * Reply to a game join request carrying the game and session ids, a failure code and message, an
 * option string, the player's own team and a blob of player info. Deserialize and Serialize walk
 * the same fixed order, mixing fixed-width integers with length-prefixed strings and a blob.
 * Inserting or reordering a field therefore breaks both sides. Exec forwards the packet to
 * OnNetCmdGameJoinReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdGameJoinReply : DataPacket {
	/// <summary>
	/// Named failure codes 0 to 4 for callers to compare against; no member of this class reads
	/// them.
	/// </summary>
	public const int Success = 0;
	public const int Failure_UnknownGame = 1;
	public const int Failure_GameFull = 2;
	public const int Failure_NoServersOnline = 3;
	public const int Failure_BlockedByStage = 4;
	public int m_gameId;
	public int m_sessionId;
	public byte m_failureCode;
	public string m_failureMsg;
	public string m_options;
	public byte m_ownTeam;
	public byte[] m_playerInfo;

	public override byte GetCommandId()
	{
		return 102;  // NetCmdGameJoinReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdGameJoinReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_gameId = r.ReadInt32();
		m_sessionId = r.ReadInt32();
		// The failure code is one byte, read between the two ids and the failure message string.
		m_failureCode = r.ReadByte();
		m_failureMsg = ReadUtf8(r);
		m_options = ReadUtf8(r);
		m_ownTeam = r.ReadByte();
		m_playerInfo = ReadBlob(r);
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_gameId);
		w.Write(m_sessionId);
		w.Write(m_failureCode);
		WriteUtf8(w, m_failureMsg);
		WriteUtf8(w, m_options);
		w.Write(m_ownTeam);
		WriteBlob(w, m_playerInfo);
	}

	public override string ToString()
	{
		string s = "NetCmdGameJoinReply";
		s += ": GameId=[";
		s += String.Format("{0}", m_gameId);
		s += "]";
		s += ", SessionId=[";
		s += String.Format("{0}", m_sessionId);
		s += "]";
		s += ", FailureCode=[";
		s += String.Format("{0}", m_failureCode);
		s += "]";
		s += ", FailureMsg=[";
		s += m_failureMsg;
		s += "]";
		s += ", Options=[";
		s += m_options;
		s += "]";
		s += ", OwnTeam=[";
		s += String.Format("{0}", m_ownTeam);
		s += "]";
		s += ", PlayerInfo=[";
		// Player info is logged only as its length, with null shown as "0 bytes".
		s += String.Format("{0} bytes", m_playerInfo == null ? 0 : m_playerInfo.Length);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
