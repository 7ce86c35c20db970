/*
 * Writes a game name and an options string followed by three single-byte values (max users, mode,
 * limit users). Exec calls no handler.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdGameReserve : DataPacket {
    public string m_gamename;
    public string m_options;
    /// <summary>
    /// Stored as bytes, so user counts range from 0 to 255.
    /// </summary>
    public byte m_maxUsers;
    public byte m_mode;
    public byte m_limitUsers;

    public override byte GetCommandId() {
      return 99;
    }

    public override void Exec(INetCmdExec e) {
    }

    /// <summary>
    /// The strings come first, so where the three trailing bytes sit depends on the encoded string
    /// lengths; Serialize must keep the same order.
    /// </summary>
    public override void Deserialize(BinaryReader r) {
      m_gamename = ReadUtf8(r);
      m_options = ReadUtf8(r);
      m_maxUsers = r.ReadByte();
      m_mode = r.ReadByte();
      m_limitUsers = r.ReadByte();
    }

    protected override void Serialize(BinaryWriter w) {
      WriteUtf8(w, m_gamename);
      WriteUtf8(w, m_options);
      w.Write(m_maxUsers);
      w.Write(m_mode);
      w.Write(m_limitUsers);
    }

    public override string ToString() {
      string s = "NetCmdGameReserve";
      s += ": Gamename=[" + m_gamename + "]";
      s += ", Options=[" + m_options + "]";
      s += ", MaxUsers=[" + string.Format("{0}", m_maxUsers) + "]";
      s += ", Mode=[" + string.Format("{0}", m_mode) + "]";
      s += ", LimitUsers=[" + string.Format("{0}", m_limitUsers) + "]";
      return s;
    }

  }

}
