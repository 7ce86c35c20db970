/*
 * Carries clan create packet 160, whose body is one length-prefixed UTF-8 clan name; Exec does
 * nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdClanCreate : DataPacket {

        public string m_clanName;

        public override byte GetCommandId() {
            return 160;
        }

        public override void Exec(INetCmdExec e) {

        }

        public override void Deserialize(BinaryReader r) {
            // A null name, written as length 0, reads back as an empty string.
            m_clanName = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            DataPacket.WriteUtf8(w, m_clanName);
        }

        public override string ToString() {
            string s = "NetCmdClanCreate";
            s += ": ClanName=[";
            s += m_clanName;
            s += "]";
            return s;
        }

    }
}
