/*
 * Carries clan log packet 188 with a type int and a prop string; Exec does nothing with it.
 */
using System;
using System.IO;

namespace MinoMex.Server {

    public class NetCmdClanLog : DataPacket {

        public int m_type;
        public string m_prop;

        public override byte GetCommandId() {
            return 188;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads a 4-byte type, then a length-prefixed UTF-8 prop, matching Serialize. A null prop
        /// and an empty prop both arrive as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_type = r.ReadInt32();
            m_prop = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_type);
            DataPacket.WriteUtf8(w, m_prop);
        }

        public override string ToString() {
            string s = "NetCmdClanLog";
            s += ": Type=[";
            s += string.Format("{0}", m_type);
            s += "]";
            s += ", Prop=[";
            s += m_prop;
            s += "]";
            return s;
        }

    }
}
