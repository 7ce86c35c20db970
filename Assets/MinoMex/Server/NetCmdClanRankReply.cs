/*
 * Carries clan rank reply 170 with a user id and a rank, which Exec passes to
 * OnNetCmdClanRankReply.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdClanRankReply : DataPacket {

        public int m_userId;
        public int m_clanRank;

        public override byte GetCommandId() {
            return 170;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdClanRankReply(this);
        }

        /// <summary>
        /// Reads two 4-byte ints in Serialize order; the 8-byte body always goes out with the short
        /// 2-byte header.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_userId = r.ReadInt32();
            m_clanRank = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_userId);
            w.Write(m_clanRank);
        }

        public override string ToString() {
            string s = "NetCmdClanRankReply";
            s += ": UserId=[";
            s += string.Format("{0}", m_userId);
            s += "]";
            s += ", ClanRank=[";
            s += string.Format("{0}", m_clanRank);
            s += "]";
            return s;
        }

    }
}
