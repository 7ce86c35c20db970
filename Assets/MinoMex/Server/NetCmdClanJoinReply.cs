/*
 * Reply to a clan join with a result byte, the clan id and the user id, nine bytes in that order;
 * Exec forwards it to OnNetCmdClanJoinReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanJoinReply : DataPacket {
	/// <summary>
	/// Named result codes 0 to 4 for callers to compare against; this class itself never reads
	/// them.
	/// </summary>
	public const int Success = 0;
	public const int Failure_AlreadyInClan = 1;
	public const int Failure_InvalidRank = 2;
	public const int Failure_ClanFull = 3;
	public const int Failure_UnknownUser = 4;
	public byte m_result;
	public int m_clanId;
	public int m_userId;

	public override byte GetCommandId()
	{
		return 165;  // NetCmdClanJoinReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanJoinReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		// The result comes first, then the two four-byte ids, the same order Serialize uses.
		m_result = r.ReadByte();
		m_clanId = r.ReadInt32();
		m_userId = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_result);
		w.Write(m_clanId);
		w.Write(m_userId);
	}

	public override string ToString()
	{
		string s = "NetCmdClanJoinReply";
		s += ": Result=[";
		s += String.Format("{0}", m_result);
		s += "]";
		s += ", ClanId=[";
		s += String.Format("{0}", m_clanId);
		s += "]";
		s += ", UserId=[";
		s += String.Format("{0}", m_userId);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
