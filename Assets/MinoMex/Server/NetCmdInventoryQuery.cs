/*
 * Carries inventory query 51 with a user id and a varint-counted list of type ids; Exec does
 * nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdInventoryQuery : DataPacket {

        public int m_userId;
        public int[] m_types;

        public override byte GetCommandId() {
            return 51;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Refuses a count that is negative or more than the remaining bytes divided by 4, checked
        /// before allocating. For example, 9 bytes left allows at most 2.
        /// </summary>
        private static int ReadCount(BinaryReader r, int elementSize) {
            int count = DataPacket.ReadVarInt(r);
            if (count < 0 || count > (r.BaseStream.Length - r.BaseStream.Position) / elementSize)
                throw new EndOfStreamException();
            return count;
        }

        public override void Deserialize(BinaryReader r) {
            m_userId = r.ReadInt32();
            m_types = new int[ReadCount(r, 4)];
            for (int i0 = 0; (i0 < m_types.Length); i0 = (i0 + 1)) {
                m_types[i0] = r.ReadInt32();
            }
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_userId);
            // A null list is sent as count 0 and reads back as an empty array, not null.
            DataPacket.WriteVarInt(w, (m_types == null ? 0 : m_types.Length));
            if ((m_types != null)) {
                for (int i0 = 0; (i0 < m_types.Length); i0 = (i0 + 1)) {
                    w.Write(m_types[i0]);
                }
            }
        }

        public override string ToString() {
            string s = "NetCmdInventoryQuery";
            s += ": UserId=[";
            s += string.Format("{0}", m_userId);
            s += "]";
            s += ", Types=[";
            // Types print as index:value pairs, for example Types=[0:3,1:8].
            for (int i0 = 0; (
            i0 < (m_types == null ? 0 : m_types.Length)); i0 = (i0 + 1)) {
                if ((i0 != 0))
                    s += ",";
                s += string.Format("{0}:", i0);
                s += string.Format("{0}", m_types[i0]);
            }
            s += "]";
            return s;
        }

    }
}
