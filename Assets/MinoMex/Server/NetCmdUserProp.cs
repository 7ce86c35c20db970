/*
 * Carries user prop packet 22 with a user id and two prop keys; Exec does nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdUserProp : DataPacket {

        public int m_userId;
        public int m_propKey;
        public int m_propKey2;

        public override byte GetCommandId() {
            return 22;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads three Int32s in Serialize order, a fixed 12-byte body.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_userId = r.ReadInt32();
            m_propKey = r.ReadInt32();
            m_propKey2 = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_userId);
            w.Write(m_propKey);
            w.Write(m_propKey2);
        }

        /// <summary>
        /// Prints UserId, PropKey and PropKey2 in wire order.
        /// </summary>
        public override string ToString() {
            string s = "NetCmdUserProp";
            s += ": UserId=[";
            s += string.Format("{0}", m_userId);
            s += "]";
            s += ", PropKey=[";
            s += string.Format("{0}", m_propKey);
            s += "]";
            s += ", PropKey2=[";
            s += string.Format("{0}", m_propKey2);
            s += "]";
            return s;
        }

    }
}
