/*
 * Carries a single Int32 id, four bytes on the wire, and calls no handler when executed.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdGamePhaseMarker : DataPacket {
    public int m_id;

    public override byte GetCommandId() {
      return 119;
    }

    public override void Exec(INetCmdExec e) {
    }

    /// <summary>
    /// ReadInt32 throws EndOfStreamException if fewer than four bytes remain.
    /// </summary>
    public override void Deserialize(BinaryReader r) {
      m_id = r.ReadInt32();
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_id);
    }

    public override string ToString() {
      string s = "NetCmdGamePhaseMarker";
      s += ": Id=[" + string.Format("{0}", m_id) + "]";
      return s;
    }

  }

}
