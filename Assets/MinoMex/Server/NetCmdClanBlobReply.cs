/*
 * Carries clan blob reply 185, which Exec passes to OnNetCmdClanBlobReply, holding a clan id, a
 * blob key, a data blob and a random id.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdClanBlobReply : DataPacket {

        public int m_clanId;
        public int m_blobKey;
        public byte[] m_data;
        public int m_randomId;

        public override byte GetCommandId() {
            return 185;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdClanBlobReply(this);
        }

        /// <summary>
        /// The blob sits between fixed ints, so its varint length is what lets the reader find
        /// m_randomId. A null blob was sent as length 0 and reads back as an empty array.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_clanId = r.ReadInt32();
            m_blobKey = r.ReadInt32();
            m_data = DataPacket.ReadBlob(r);
            m_randomId = r.ReadInt32();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_clanId);
            w.Write(m_blobKey);
            DataPacket.WriteBlob(w, m_data);
            w.Write(m_randomId);
        }

        public override string ToString() {
            string s = "NetCmdClanBlobReply";
            s += ": ClanId=[";
            s += string.Format("{0}", m_clanId);
            s += "]";
            s += ", BlobKey=[";
            s += string.Format("{0}", m_blobKey);
            s += "]";
            s += ", Data=[";
            // Data shows only its byte count.
            s += string.Format("{0} bytes", (m_data == null ? 0 : m_data.Length));
            s += "]";
            s += ", RandomId=[";
            s += string.Format("{0}", m_randomId);
            s += "]";
            return s;
        }

    }
}
