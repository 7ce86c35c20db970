/*
 * Carries chat message 73 with a room id, a target user id and text; Exec does nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdChatMessage : DataPacket {

        public int m_roomId;
        public int m_toUser;
        public string m_msg;

        public override byte GetCommandId() {
            return 73;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads two 4-byte ints, then a length-prefixed UTF-8 string, in Serialize order. A null
        /// message reads back as an empty string.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_roomId = r.ReadInt32();
            m_toUser = r.ReadInt32();
            m_msg = DataPacket.ReadUtf8(r);
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_roomId);
            w.Write(m_toUser);
            DataPacket.WriteUtf8(w, m_msg);
        }

        /// <summary>
        /// Builds a debug line such as NetCmdChatMessage: RoomId=[1], ToUser=[2], Msg=[hi].
        /// </summary>
        public override string ToString() {
            string s = "NetCmdChatMessage";
            s += ": RoomId=[";
            s += string.Format("{0}", m_roomId);
            s += "]";
            s += ", ToUser=[";
            s += string.Format("{0}", m_toUser);
            s += "]";
            s += ", Msg=[";
            s += m_msg;
            s += "]";
            return s;
        }

    }
}
