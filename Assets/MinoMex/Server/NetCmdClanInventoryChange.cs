/*
 * Carries clan inventory change 172: four 4-byte ints (random id, index, new type id, new count),
 * then a prop string; Exec does nothing with it.
 */
using System;
using System.IO;

namespace MinoMex.Server {

    public class NetCmdClanInventoryChange : DataPacket {

        public int m_randomId;
        public int m_index;
        public int m_newTypeId;
        public int m_newCount;
        public string m_newProp;

        public override byte GetCommandId() {
            return 172;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads a fixed 16-byte prefix, then a varint-length UTF-8 string, in the same order as
        /// Serialize. A null m_newProp comes back as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_randomId = r.ReadInt32();
            m_index = r.ReadInt32();
            m_newTypeId = r.ReadInt32();
            m_newCount = r.ReadInt32();
            m_newProp = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_randomId);
            w.Write(m_index);
            w.Write(m_newTypeId);
            w.Write(m_newCount);
            DataPacket.WriteUtf8(w, m_newProp);
        }

        /// <summary>
        /// Produces one line listing every field in wire order, with the prop string printed raw
        /// between brackets.
        /// </summary>
        public override string ToString() {
            string s = "NetCmdClanInventoryChange";
            s += ": RandomId=[";
            s += string.Format("{0}", m_randomId);
            s += "]";
            s += ", Index=[";
            s += string.Format("{0}", m_index);
            s += "]";
            s += ", NewTypeId=[";
            s += string.Format("{0}", m_newTypeId);
            s += "]";
            s += ", NewCount=[";
            s += string.Format("{0}", m_newCount);
            s += "]";
            s += ", NewProp=[";
            s += m_newProp;
            s += "]";
            return s;
        }

    }
}
