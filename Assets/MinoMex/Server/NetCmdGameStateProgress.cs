/*
 * Carries game state progress packet 105, a single percent byte, which Exec passes to
 * OnNetCmdGameStateProgress.
 */
using System.IO;

namespace MinoMex.Server {
    public class NetCmdGameStateProgress : DataPacket {

        public byte m_percent;

        public override byte GetCommandId() {
            return 105;
        }

        public override void Exec(INetCmdExec e) {
            e.OnNetCmdGameStateProgress(this);
        }

        /// <summary>
        /// The body is exactly one byte, so the frame is 3 bytes: the id, length 1, then the value.
        /// </summary>
        public override void Deserialize(BinaryReader r) {
            m_percent = r.ReadByte();
        }

        protected override void Serialize(BinaryWriter w) {
            w.Write(m_percent);
        }

        public override string ToString() {
            string s = "NetCmdGameStateProgress";
            s += ": Percent=[";
            s += string.Format("{0}", m_percent);
            s += "]";
            return s;
        }

    }
}
