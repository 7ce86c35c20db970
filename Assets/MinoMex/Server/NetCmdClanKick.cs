/*
 * Carries clan kick packet 166, whose 4-byte body is a user id; Exec does nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdClanKick : DataPacket {

        public int m_userId;

        public override byte GetCommandId() {
            return 166;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// The body is always 4 bytes, so Write uses the short 2-byte header and sends 6 bytes in
        /// all.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_userId = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_userId);
        }

        public override string ToString() {
            string s = "NetCmdClanKick";
            s += ": UserId=[";
            s += string.Format("{0}", m_userId);
            s += "]";
            return s;
        }

    }
}
