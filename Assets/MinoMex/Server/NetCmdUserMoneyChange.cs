/*
 * Encodes a money change as a type byte, a signed Int32 delta and a log string, with five fixed
 * bytes before the string. Exec calls no handler.
 */
using System;
using System.IO;
namespace MinoMex.Server {
  public class NetCmdUserMoneyChange : DataPacket {
    public byte m_type;
    /// <summary>
    /// Signed, so a decrease is sent as a negative value such as -50.
    /// </summary>
    public int m_delta;
    public string m_log;

    public override byte GetCommandId() {
      return 26;
    }

    public override void Exec(INetCmdExec e) {
    }

    public override void Deserialize(BinaryReader r) {
      m_type = r.ReadByte();
      m_delta = r.ReadInt32();
      m_log = ReadUtf8(r);
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_type);
      w.Write(m_delta);
      WriteUtf8(w, m_log);
    }

    public override string ToString() {
      string s = "NetCmdUserMoneyChange";
      s += ": Type=[" + string.Format("{0}", m_type) + "]";
      s += ", Delta=[" + string.Format("{0}", m_delta) + "]";
      s += ", Log=[" + m_log + "]";
      return s;
    }

  }

}
