/*
 * Packs a stage and a duration into six bytes (Int16 then Int32) and hands the decoded packet to
 * OnNetCmdChatAutoMatchProgress when executed.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdChatAutoMatchProgress : DataPacket {
    public short m_stage;
    public int m_duration;

    public override byte GetCommandId() {
      return 83;
    }

    public override void Exec(INetCmdExec e) {
      e.OnNetCmdChatAutoMatchProgress(this);
    }

    /// <summary>
    /// Reads the two fields in the same order Serialize writes them.
    /// </summary>
    public override void Deserialize(BinaryReader r) {
      m_stage = r.ReadInt16();
      m_duration = r.ReadInt32();
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_stage);
      w.Write(m_duration);
    }

    public override string ToString() {
      string s = "NetCmdChatAutoMatchProgress";
      s += ": Stage=[" + string.Format("{0}", m_stage) + "]";
      s += ", Duration=[" + string.Format("{0}", m_duration) + "]";
      return s;
    }

  }

}
