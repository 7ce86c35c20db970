/*
 * Carries game state request 103 with a frame number, a piece byte and from and to percent bytes,
 * which Exec passes to OnNetCmdGameStateRequest.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdGameStateRequest : DataPacket {

        public int m_frame;
        public byte m_piece;
        public byte m_fromPercent;
        public byte m_toPercent;

        public override byte GetCommandId() {
            return 103;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdGameStateRequest(this);
        }

        /// <summary>
        /// Reads a fixed 7-byte body: a 4-byte frame, then three single bytes, in the order
        /// Serialize writes them. Any reordering must be made in both methods.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_frame = r.ReadInt32();
            m_piece = r.ReadByte();
            m_fromPercent = r.ReadByte();
            m_toPercent = r.ReadByte();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_frame);
            w.Write(m_piece);
            w.Write(m_fromPercent);
            w.Write(m_toPercent);
        }

        /// <summary>
        /// Prints all four fields in wire order.
        /// </summary>
        public override string ToString() {
            string s = "NetCmdGameStateRequest";
            s += ": Frame=[";
            s += string.Format("{0}", m_frame);
            s += "]";
            s += ", Piece=[";
            s += string.Format("{0}", m_piece);
            s += "]";
            s += ", FromPercent=[";
            s += string.Format("{0}", m_fromPercent);
            s += "]";
            s += ", ToPercent=[";
            s += string.Format("{0}", m_toPercent);
            s += "]";
            return s;
        }

    }
}
