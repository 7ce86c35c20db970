/*
 * Carries server time reply 7, holding one Int32 time value, which Exec passes to
 * OnNetCmdServerTimeReply.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdServerTimeReply : DataPacket {

        public int m_serverTime;

        public override byte GetCommandId() {
            return 7;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdServerTimeReply(this);
        }

        /// <summary>
        /// The body is always exactly 4 bytes, so the frame is 6 bytes with the short header.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_serverTime = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_serverTime);
        }

        public override string ToString() {
            string s = "NetCmdServerTimeReply";
            s += ": ServerTime=[";
            s += string.Format("{0}", m_serverTime);
            s += "]";
            return s;
        }

    }
}
