/*
 * Sends a user property as two Int32 keys and a string value. This is the same key layout
 * NetCmdClanPropSet uses, but with one value instead of an old and a new one. Exec calls no
 * handler.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdUserPropSet : DataPacket {
    public int m_propKey;
    public int m_propKey2;
    public string m_propVal;

    public override byte GetCommandId() {
      return 24;
    }

    public override void Exec(INetCmdExec e) {
    }

    /// <summary>
    /// The keys take the first 8 bytes and the string follows.
    /// </summary>
    public override void Deserialize(BinaryReader r) {
      m_propKey = r.ReadInt32();
      m_propKey2 = r.ReadInt32();
      m_propVal = ReadUtf8(r);
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_propKey);
      w.Write(m_propKey2);
      WriteUtf8(w, m_propVal);
    }

    public override string ToString() {
      string s = "NetCmdUserPropSet";
      s += ": PropKey=[" + string.Format("{0}", m_propKey) + "]";
      s += ", PropKey2=[" + string.Format("{0}", m_propKey2) + "]";
      s += ", PropVal=[" + m_propVal + "]";
      return s;
    }

  }

}
