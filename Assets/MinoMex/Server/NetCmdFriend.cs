/*
 * Carries friend packet 154 with a user id and a one-byte status; Exec does nothing with it.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdFriend : DataPacket {

        public const int Status_Unfriend = 0;
        public const int Status_Friend = 1;
        public const int Status_Blocked = 2;

        public int m_userId;
        public byte m_status;

        public override byte GetCommandId() {
            return 154;
        }

        public override void Exec(INetCmdExec e) {

        }

        /// <summary>
        /// Reads a 4-byte user id, then one status byte, in the same order as Serialize. The status
        /// byte passes through as is, so any value from 0 to 255 arrives unchanged.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_userId = r.ReadInt32();
            m_status = r.ReadByte();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_userId);
            w.Write(m_status);
        }

        public override string ToString() {
            string s = "NetCmdFriend";
            s += ": UserId=[";
            s += string.Format("{0}", m_userId);
            s += "]";
            s += ", Status=[";
            s += string.Format("{0}", m_status);
            s += "]";
            return s;
        }

    }
}
