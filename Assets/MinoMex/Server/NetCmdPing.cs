/*
 * A packet with no payload: only its command id identifies it, and Exec calls no handler.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdPing : DataPacket {
    public override byte GetCommandId() {
      return 5;
    }

    public override void Exec(INetCmdExec e) {
    }

    public override void Deserialize(BinaryReader r) {
    }

    protected override void Serialize(BinaryWriter w) {
    }

    public override string ToString() {
      return "NetCmdPing";
    }

  }

}
