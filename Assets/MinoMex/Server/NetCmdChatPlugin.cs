/*
 * Carries chat plugin packet 79: a room id, one plugin byte and a length-prefixed data blob; Exec
 * does nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdChatPlugin : DataPacket {

        public int m_roomId;
        public byte m_plugin;
        public byte[] m_data;

        public override byte GetCommandId() {
            return 79;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Must match Serialize: a 4-byte room id, one plugin byte, then the blob, which ReadBlob
        /// bounds-checks against the bytes left.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_roomId = r.ReadInt32();
            m_plugin = r.ReadByte();
            m_data = DataPacket.ReadBlob(r);
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_roomId);
            w.Write(m_plugin);
            DataPacket.WriteBlob(w, m_data);
        }

        public override string ToString() {
            string s = "NetCmdChatPlugin";
            s += ": RoomId=[";
            s += string.Format("{0}", m_roomId);
            s += "]";
            s += ", Plugin=[";
            s += string.Format("{0}", m_plugin);
            s += "]";
            s += ", Data=[";
            // Prints only the blob's size, with a null blob counted as 0 bytes.
            s += string.Format("{0} bytes", (m_data == null ? 0 : m_data.Length));
            s += "]";
            return s;
        }

    }
}
