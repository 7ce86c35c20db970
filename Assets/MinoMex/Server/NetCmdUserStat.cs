/*
 * Encodes a stat query of user id, type id and duration code in nine bytes (two Int32 values, then
 * one byte); Exec calls no handler.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdUserStat : DataPacket {
    /// <summary>
    /// Codes for m_duration; all of them fit in a byte, so as constants they can be assigned to the
    /// byte field without a cast.
    /// </summary>
    public const int Duration_Hour = 0;
    public const int Duration_Day = 2;
    public const int Duration_Week = 4;
    public const int Duration_Month = 6;
    public const int Duration_Year = 8;
    public const int Duration_All = 10;
    public const int Duration_Previous = 1;

    public int m_userId;
    public int m_typeId;
    public byte m_duration;

    public override byte GetCommandId() {
      return 18;
    }

    public override void Exec(INetCmdExec e) {
    }

    public override void Deserialize(BinaryReader r) {
      m_userId = r.ReadInt32();
      m_typeId = r.ReadInt32();
      // A single byte, so no code above 255 can be sent.
      m_duration = r.ReadByte();
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_userId);
      w.Write(m_typeId);
      w.Write(m_duration);
    }

    public override string ToString() {
      string s = "NetCmdUserStat";
      s += ": UserId=[" + string.Format("{0}", m_userId) + "]";
      s += ", TypeId=[" + string.Format("{0}", m_typeId) + "]";
      s += ", Duration=[" + string.Format("{0}", m_duration) + "]";
      return s;
    }

  }

}
