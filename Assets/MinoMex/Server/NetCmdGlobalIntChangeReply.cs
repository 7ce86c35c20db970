/*
 * Carries global int change reply 133 with two prop keys, a prop value string and a delta, which
 * Exec passes to OnNetCmdGlobalIntChangeReply.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdGlobalIntChangeReply : DataPacket {

        public int m_propKey;
        public int m_propKey2;
        public string m_propVal;
        public int m_delta;

        public override byte GetCommandId() {
            return 133;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdGlobalIntChangeReply(this);
        }

        /// <summary>
        /// The string sits between fixed ints, so m_delta is found only after reading the string's
        /// varint length. The order matches Serialize, and a null value arrives as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_propKey = r.ReadInt32();
            m_propKey2 = r.ReadInt32();
            m_propVal = DataPacket.ReadUtf8(r);
            m_delta = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_propKey);
            w.Write(m_propKey2);
            DataPacket.WriteUtf8(w, m_propVal);
            w.Write(m_delta);
        }

        /// <summary>
        /// Lists the four fields in wire order.
        /// </summary>
        public override string ToString() {
            string s = "NetCmdGlobalIntChangeReply";
            s += ": PropKey=[";
            s += string.Format("{0}", m_propKey);
            s += "]";
            s += ", PropKey2=[";
            s += string.Format("{0}", m_propKey2);
            s += "]";
            s += ", PropVal=[";
            s += m_propVal;
            s += "]";
            s += ", Delta=[";
            s += string.Format("{0}", m_delta);
            s += "]";
            return s;
        }

    }
}
