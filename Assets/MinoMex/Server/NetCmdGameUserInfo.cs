/*
 * Carries game user info packet 114 for one game slot: a game id, slot index, username, user id,
 * team, status and a player info blob. Exec passes it to OnNetCmdGameUserInfo.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdGameUserInfo : DataPacket {

        public const int Status_Empty = 0;
        public const int Status_Joining = 1;
        public const int Status_InGame = 2;

        public int m_gameId;
        public byte m_slotIndex;
        public string m_username;
        public int m_userId;
        public byte m_team;
        public byte m_status;
        public byte[] m_playerInfo;

        public override byte GetCommandId() {
            return 114;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdGameUserInfo(this);
        }

        /// <summary>
        /// Reads a 4-byte game id, a slot byte, a length-prefixed username, a 4-byte user id, a
        /// team byte, a status byte, then the blob. The username's length prefix is what places
        /// every field after it, so the order must match Serialize exactly.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_gameId = r.ReadInt32();
            m_slotIndex = r.ReadByte();
            m_username = DataPacket.ReadUtf8(r);
            m_userId = r.ReadInt32();
            m_team = r.ReadByte();
            m_status = r.ReadByte();
            m_playerInfo = DataPacket.ReadBlob(r);
        }

        /// <summary>
        /// A null username or blob is sent as a single zero byte.
        /// </summary>
        protected override void Serialize(BinaryWriter w) {
            w.Write(m_gameId);
            w.Write(m_slotIndex);
            DataPacket.WriteUtf8(w, m_username);
            w.Write(m_userId);
            w.Write(m_team);
            w.Write(m_status);
            DataPacket.WriteBlob(w, m_playerInfo);
        }

        public override string ToString() {
            string s = "NetCmdGameUserInfo";
            s += ": GameId=[";
            s += string.Format("{0}", m_gameId);
            s += "]";
            s += ", SlotIndex=[";
            s += string.Format("{0}", m_slotIndex);
            s += "]";
            s += ", Username=[";
            s += m_username;
            s += "]";
            s += ", UserId=[";
            s += string.Format("{0}", m_userId);
            s += "]";
            s += ", Team=[";
            s += string.Format("{0}", m_team);
            s += "]";
            s += ", Status=[";
            s += string.Format("{0}", m_status);
            s += "]";
            s += ", PlayerInfo=[";
            // PlayerInfo prints only its byte count, with a null blob shown as 0 bytes.
            s += string.Format("{0} bytes", (m_playerInfo == null ? 0 : m_playerInfo.Length));
            s += "]";
            return s;
        }

    }
}
