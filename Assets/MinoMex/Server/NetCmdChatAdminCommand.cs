/*
 * Carries chat admin command 78: a room id, then command and options strings; Exec does nothing
 * with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdChatAdminCommand : DataPacket {

        public int m_roomId;
        public string m_command;
        public string m_options;

        public override byte GetCommandId() {
            return 78;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads a 4-byte room id, then two length-prefixed strings, in the order Serialize writes
        /// them, so any change must go in both methods. A null string comes back as an empty
        /// string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_roomId = r.ReadInt32();
            m_command = DataPacket.ReadUtf8(r);
            m_options = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_roomId);
            DataPacket.WriteUtf8(w, m_command);
            DataPacket.WriteUtf8(w, m_options);
        }

        public override string ToString() {
            string s = "NetCmdChatAdminCommand";
            s += ": RoomId=[";
            s += string.Format("{0}", m_roomId);
            s += "]";
            s += ", Command=[";
            s += m_command;
            s += "]";
            s += ", Options=[";
            s += m_options;
            s += "]";
            return s;
        }

    }
}
