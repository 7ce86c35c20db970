/*
 * Carries game item consume packet 124 with index, count and use-by ints; Exec does nothing with
 * it.
 */
using System;
using System.IO;

namespace MinoMex.Server {

    public class NetCmdGameItemConsume : DataPacket {

        public int m_index;
        public int m_count;
        public int m_useBy;

        public override byte GetCommandId() {
            return 124;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// The body is a fixed 12 bytes: three little-endian Int32s read in the order Serialize
        /// writes them.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_index = r.ReadInt32();
            m_count = r.ReadInt32();
            m_useBy = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_index);
            w.Write(m_count);
            w.Write(m_useBy);
        }

        /// <summary>
        /// Lists Index, Count and UseBy in wire order.
        /// </summary>
        public override string ToString() {
            string s = "NetCmdGameItemConsume";
            s += ": Index=[";
            s += string.Format("{0}", m_index);
            s += "]";
            s += ", Count=[";
            s += string.Format("{0}", m_count);
            s += "]";
            s += ", UseBy=[";
            s += string.Format("{0}", m_useBy);
            s += "]";
            return s;
        }

    }
}
