/*
 * Reply to leaving a clan that carries no payload: Serialize writes nothing, Deserialize reads
 * nothing, and Exec passes the packet to OnNetCmdClanLeaveReply.
 */
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanLeaveReply : DataPacket {
	public override byte GetCommandId()
	{
		return 163;  // NetCmdClanLeaveReply
	}

	public override void Exec(INetCmdExec e)
	{
		e.OnNetCmdClanLeaveReply(this);
	}

	public override void Deserialize(BinaryReader r)
	{
	}

	protected override void Serialize(BinaryWriter w)
	{
	}

	public override string ToString()
	{
		return "NetCmdClanLeaveReply";
	}
}

}} // namespace MinoMex::Server
