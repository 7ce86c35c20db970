/*
 * Carries NPC buy/sell packet 41 with npc, index, type id and delta count ints; Exec does nothing
 * with it.
 */
using System;
using System.IO;

namespace MinoMex.Server {

    public class NetCmdNpcBuySell : DataPacket {

        public int m_npc;
        public int m_index;
        public int m_typeId;
        public int m_deltaCount;

        public override byte GetCommandId() {
            return 41;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads a fixed 16-byte body of four Int32s in Serialize order, so the packet always uses
        /// the short header and goes out as 18 bytes.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_npc = r.ReadInt32();
            m_index = r.ReadInt32();
            m_typeId = r.ReadInt32();
            m_deltaCount = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_npc);
            w.Write(m_index);
            w.Write(m_typeId);
            w.Write(m_deltaCount);
        }

        /// <summary>
        /// Lists all four fields in wire order.
        /// </summary>
        public override string ToString() {
            string s = "NetCmdNpcBuySell";
            s += ": Npc=[";
            s += string.Format("{0}", m_npc);
            s += "]";
            s += ", Index=[";
            s += string.Format("{0}", m_index);
            s += "]";
            s += ", TypeId=[";
            s += string.Format("{0}", m_typeId);
            s += "]";
            s += ", DeltaCount=[";
            s += string.Format("{0}", m_deltaCount);
            s += "]";
            return s;
        }

    }
}
