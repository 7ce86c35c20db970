/*
 * Reply to a clan kick, made of a result byte followed by the affected user id, five bytes in
 * total; Exec forwards it to OnNetCmdClanKickReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanKickReply : DataPacket {
	/// <summary>
	/// Named result codes 0 to 2; they are public constants only, and no member here checks them.
	/// </summary>
	public const int Success = 0;
	public const int Failure_NotInClan = 1;
	public const int Failure_InvalidRank = 2;
	public byte m_result;
	public int m_userId;

	public override byte GetCommandId()
	{
		return 167;  // NetCmdClanKickReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanKickReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_result = r.ReadByte();
		m_userId = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_result);
		w.Write(m_userId);
	}

	public override string ToString()
	{
		string s = "NetCmdClanKickReply";
		s += ": Result=[";
		s += String.Format("{0}", m_result);
		s += "]";
		s += ", UserId=[";
		s += String.Format("{0}", m_userId);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
