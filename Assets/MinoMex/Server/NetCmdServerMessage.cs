/*
 * Carries server message packet 3, holding one UTF-8 string, which Exec passes to
 * OnNetCmdServerMessage.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdServerMessage : DataPacket {

        public string m_msg;

        public override byte GetCommandId() {
            return 3;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdServerMessage(this);
        }

        /// <summary>
        /// A null message is written as one zero byte and arrives as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_msg = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            DataPacket.WriteUtf8(w, m_msg);
        }

        public override string ToString() {
            string s = "NetCmdServerMessage";
            s += ": Msg=[";
            s += m_msg;
            s += "]";
            return s;
        }

    }
}
