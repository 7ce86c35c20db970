/*
 * Clan-delete command with an empty payload: Serialize writes nothing and Deserialize reads
 * nothing, so only the command id identifies it, and Exec calls no handler.
 */
using System.IO;
namespace MinoMex {
namespace Server {
public class NetCmdClanDelete : DataPacket {
	public override byte GetCommandId()
	{
		return 168;  // NetCmdClanDelete
	}

	public override void Exec(INetCmdExec e)
	{
	}

	public override void Deserialize(BinaryReader r)
	{
	}

	protected override void Serialize(BinaryWriter w)
	{
	}

	public override string ToString()
	{
		return "NetCmdClanDelete";
	}
}

}} // namespace MinoMex::Server
