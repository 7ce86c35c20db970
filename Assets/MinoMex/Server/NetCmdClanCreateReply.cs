/*
 * Reply to creating a clan, made of a one-byte result followed by the four-byte clan id, five
 * bytes in all; Exec forwards it to OnNetCmdClanCreateReply.
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanCreateReply : DataPacket {
	/// <summary>
	/// Named result codes 0 to 3 for callers to compare against; no member of this class reads
	/// them.
	/// </summary>
	public const int Success = 0;
	public const int Failure_AlreadyInClan = 1;
	public const int Failure_ClanExists = 2;
	public const int Failure_Other = 3;
	public byte m_result;
	public int m_clanId;

	public override byte GetCommandId()
	{
		return 161;  // NetCmdClanCreateReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanCreateReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_result = r.ReadByte();
		m_clanId = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_result);
		w.Write(m_clanId);
	}

	public override string ToString()
	{
		string s = "NetCmdClanCreateReply";
		s += ": Result=[";
		s += String.Format("{0}", m_result);
		s += "]";
		s += ", ClanId=[";
		s += String.Format("{0}", m_clanId);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
