/*
 * Pairs a mail id string with a body blob and passes the decoded packet to OnNetCmdMailTextReply
 * on Exec.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdMailTextReply : DataPacket {
    public string m_mailId;
    public byte[] m_body;

    public override byte GetCommandId() {
      return 147;
    }

    public override void Exec(INetCmdExec e) {
      e.OnNetCmdMailTextReply(this);
    }

    public override void Deserialize(BinaryReader r) {
      m_mailId = ReadUtf8(r);
      m_body = ReadBlob(r);
    }

    protected override void Serialize(BinaryWriter w) {
      WriteUtf8(w, m_mailId);
      WriteBlob(w, m_body);
    }

    /// <summary>
    /// Reports the body as a byte count, e.g. "12 bytes", and a null body as "0 bytes" rather than
    /// printing its contents.
    /// </summary>
    public override string ToString() {
      string s = "NetCmdMailTextReply";
      s += ": MailId=[" + m_mailId + "]";
      s += ", Body=[" + string.Format("{0} bytes", (m_body == null) ? 0 : m_body.Length) + "]";
      return s;
    }

  }

}
