/*
 * Carries voucher redeem packet 158, whose body is one length-prefixed UTF-8 key; Exec does
 * nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdVoucherRedeem : DataPacket {

        public string m_key;

        public override byte GetCommandId() {
            return 158;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// A null key is written as a single zero byte and reads back as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_key = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            DataPacket.WriteUtf8(w, m_key);
        }

        public override string ToString() {
            string s = "NetCmdVoucherRedeem";
            s += ": Key=[";
            s += m_key;
            s += "]";
            return s;
        }

    }
}
