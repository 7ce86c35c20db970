/*
 * Carries clan log query reply 190 with four arrays (ids, types, users, props), which Exec hands
 * to OnNetCmdClanLogQueryReply. Each array is sent as a varint count followed by its elements, so
 * each length is written and read on its own. A null array travels as count 0 and arrives as an
 * empty array, not null.
 */
using System;
using System.IO;

namespace MinoMex.Server {

    public class NetCmdClanLogQueryReply : DataPacket {

        public string[] m_id;
        public int[] m_type;
        public int[] m_user;
        public string[] m_prop;

        public override byte GetCommandId() {
            return 190;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdClanLogQueryReply(this);
        }

        /// <summary>
        /// Rejects a count that is negative or larger than the remaining bytes divided by the
        /// smallest size of one element, before any array is allocated. With 10 bytes left and a
        /// size of 4, the most allowed is 2. Strings use size 1 because each takes at least its
        /// one-byte length.
        /// </summary>
        private static int ReadCount(BinaryReader r, int elementSize) {
            int count = DataPacket.ReadVarInt(r);
            if (count < 0 || count > (r.BaseStream.Length - r.BaseStream.Position) / elementSize)
                throw new EndOfStreamException();
            return count;
        }

        /// <summary>
        /// Reads the arrays in the same order Serialize writes them: ids, types, users, props. A
        /// null string element comes back as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_id = new string[ReadCount(r, 1)];
            for (int i0 = 0; (i0 < m_id.Length); i0 = (i0 + 1)) {
                m_id[i0] = DataPacket.ReadUtf8(r);
            }
            // Size 4 because every element is a fixed Int32.
            m_type = new int[ReadCount(r, 4)];
            for (int i1 = 0; (i1 < m_type.Length); i1 = (i1 + 1)) {
                m_type[i1] = r.ReadInt32();
            }
            m_user = new int[ReadCount(r, 4)];
            for (int i2 = 0; (i2 < m_user.Length); i2 = (i2 + 1)) {
                m_user[i2] = r.ReadInt32();
            }
            m_prop = new string[ReadCount(r, 1)];
            for (int i3 = 0; (i3 < m_prop.Length); i3 = (i3 + 1)) {
                m_prop[i3] = DataPacket.ReadUtf8(r);
            }
        }

        protected override void Serialize(BinaryWriter w) {
            // The count goes first even for a null array, so the reader always finds four counts.
            DataPacket.WriteVarInt(w, (m_id == null ? 0 : m_id.Length));
            if ((m_id != null)) {
                for (int i0 = 0; (i0 < m_id.Length); i0 = (i0 + 1)) {
                    DataPacket.WriteUtf8(w, m_id[i0]);
                }
            }
            DataPacket.WriteVarInt(w, (m_type == null ? 0 : m_type.Length));
            if ((m_type != null)) {
                for (int i1 = 0; (i1 < m_type.Length); i1 = (i1 + 1)) {
                    w.Write(m_type[i1]);
                }
            }
            DataPacket.WriteVarInt(w, (m_user == null ? 0 : m_user.Length));
            if ((m_user != null)) {
                for (int i2 = 0; (i2 < m_user.Length); i2 = (i2 + 1)) {
                    w.Write(m_user[i2]);
                }
            }
            DataPacket.WriteVarInt(w, (m_prop == null ? 0 : m_prop.Length));
            if ((m_prop != null)) {
                for (int i3 = 0; (i3 < m_prop.Length); i3 = (i3 + 1)) {
                    DataPacket.WriteUtf8(w, m_prop[i3]);
                }
            }
        }

        /// <summary>
        /// Each array prints as index:value pairs joined by commas, so m_type {5, 7} gives
        /// Type=[0:5,1:7]; a null array prints as [].
        /// </summary>
        public override string ToString() {
            string s = "NetCmdClanLogQueryReply";
            s += ": Id=[";
            for (int i0 = 0; (
            i0 < (m_id == null ? 0 : m_id.Length)); i0 = (i0 + 1)) {
                if ((i0 != 0))
                    s += ",";
                s += string.Format("{0}:", i0);
                s += m_id[i0];
            }
            s += "]";
            s += ", Type=[";
            for (int i1 = 0; (
            i1 < (m_type == null ? 0 : m_type.Length)); i1 = (i1 + 1)) {
                if ((i1 != 0))
                    s += ",";
                s += string.Format("{0}:", i1);
                s += string.Format("{0}", m_type[i1]);
            }
            s += "]";
            s += ", User=[";
            for (int i2 = 0; (
            i2 < (m_user == null ? 0 : m_user.Length)); i2 = (i2 + 1)) {
                if ((i2 != 0))
                    s += ",";
                s += string.Format("{0}:", i2);
                s += string.Format("{0}", m_user[i2]);
            }
            s += "]";
            s += ", Prop=[";
            for (int i3 = 0; (
            i3 < (m_prop == null ? 0 : m_prop.Length)); i3 = (i3 + 1)) {
                if ((i3 != 0))
                    s += ",";
                s += string.Format("{0}:", i3);
                s += m_prop[i3];
            }
            s += "]";
            return s;
        }

    }
}
