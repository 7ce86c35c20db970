/*
 * Reply giving a game delay value as one four-byte integer; Exec forwards it to
 * OnNetCmdGameSpeedReply, and ToString prints it as Delay=[n].
 */
using System;
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdGameSpeedReply : DataPacket {
	public int m_delay;

	public override byte GetCommandId()
	{
		return 117;  // NetCmdGameSpeedReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdGameSpeedReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
		m_delay = r.ReadInt32();
	}

	protected override void Serialize(BinaryWriter w)
	{
		w.Write(m_delay);
	}

	public override string ToString()
	{
		string s = "NetCmdGameSpeedReply";
		s += ": Delay=[";
		s += String.Format("{0}", m_delay);
		s += "]";
		return s;
	}
}

}} // namespace MinoMex::Server
