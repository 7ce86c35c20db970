/*
 * Serializes a clan property change as two integer keys followed by the old and new values as
 * strings. Exec calls no handler, and ToString prints all four fields.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdClanPropSet : DataPacket {
    public int m_propKey;
    public int m_propKey2;
    public string m_oldVal;
    public string m_newVal;

    public override byte GetCommandId() {
      return 178;
    }

    public override void Exec(INetCmdExec e) {
    }

    /// <summary>
    /// The two Int32 keys take the first 8 bytes and the strings follow, so changing a key's size
    /// moves both value fields.
    /// </summary>
    public override void Deserialize(BinaryReader r) {
      m_propKey = r.ReadInt32();
      m_propKey2 = r.ReadInt32();
      m_oldVal = ReadUtf8(r);
      m_newVal = ReadUtf8(r);
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_propKey);
      w.Write(m_propKey2);
      WriteUtf8(w, m_oldVal);
      WriteUtf8(w, m_newVal);
    }

    public override string ToString() {
      string s = "NetCmdClanPropSet";
      s += ": PropKey=[" + string.Format("{0}", m_propKey) + "]";
      s += ", PropKey2=[" + string.Format("{0}", m_propKey2) + "]";
      s += ", OldVal=[" + m_oldVal + "]";
      s += ", NewVal=[" + m_newVal + "]";
      return s;
    }

  }

}
