/*
 * Base for every network command: a subclass gives a one-byte command id, writes and reads its own
 * body, and passes itself to an INetCmdExec handler through Exec. Write serializes the body into
 * one static 64 KiB buffer shared by all packets, leaving three bytes in front for the header. It
 * then fills in a two- or three-byte header and sends the frame to a NetworkStream. The protected
 * helpers set the shared field encodings: a variable-length signed int, length-prefixed UTF-8
 * strings and blobs, and a raw trailing game message.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace MinoMex.Server {
    public abstract class DataPacket {

        static UTF8Encoding m_utf8 = new UTF8Encoding();

        // buffer used for packet serialization
        static byte[] m_writeBuffer = new byte[64 * 1024];
        /// <summary>
        /// The stream wraps the fixed buffer and cannot grow, so a body that runs past the buffer
        /// end makes the write throw. Because this state is static, two Write calls must never
        /// overlap.
        /// </summary>
        static MemoryStream m_writeStream = new MemoryStream(m_writeBuffer, true);
        static BinaryWriter m_writer = new BinaryWriter(m_writeStream);


        public abstract byte GetCommandId();
        protected abstract void Serialize(BinaryWriter w);
        public abstract void Deserialize(BinaryReader r);
        public abstract void Exec(INetCmdExec e);


        // variable int implementation

        protected static void WriteVarInt(BinaryWriter w, int n) {
            // Each test checks whether n survives sign extension from 7, 14, 21 or 28 bits, and
            // the shortest form that fits is chosen. For example, 300 fails the 7-bit test and is
            // written as 0x81 (top bits 10 plus bits 8-13, here 1) and then 0x2C. Anything wider
            // than 28 bits gets lead byte 240 and a full Int32.
            if ((((n << 25) >> 25) == n)) {
                w.Write((byte)((n & 0x7f)));
                return;
            }
            else if ((((n << 18) >> 18) == n)) {
                w.Write((byte)((((n >> 8) & 0x3f)
                                | 0x80)));
                w.Write((byte)((n & 0xff)));
                return;
            }
            else if ((((n << 11) >> 11) == n)) {
                w.Write((byte)((((n >> 16) & 0x1f)
                                | 0xc0)));
                w.Write((byte)((n & 0xff)));
                w.Write((byte)(((n >> 8) & 0xff)));
                return;
            }
            else if ((((n << 4) >> 4) == n)) {
                w.Write((byte)((((n >> 24) & 0x0f)
                                | 0xe0)));
                w.Write((byte)((n & 0xff)));
                w.Write((byte)(((n >> 8) & 0xff)));
                w.Write((byte)(((n >> 16) & 0xff)));
                return;
            }
            else {
                w.Write((byte)240);
                w.Write(n);
                return;
            }

        }

        /// <summary>
        /// The lead byte's top bits pick the width: 0 means 1 byte, 10 means 2, 110 means 3, 1110
        /// means 4, and 240 or more means a full Int32. The shift pairs sign-extend the result, so
        /// 0x7F reads as -1, and 0x81 followed by 0x2C gives 44 + 256 = 300.
        /// </summary>
        protected static int ReadVarInt(BinaryReader r) {
            int leadByte = r.ReadByte();
            int value;
            if ((leadByte < 128)) {
                return ((leadByte << 25) >> 25);
            }
            if ((leadByte < 192)) {
                value = r.ReadByte();
                value = (value + ((leadByte & 0x3f) << 8));
                return ((value << 18) >> 18);
            }
            if ((leadByte < 224)) {
                value = r.ReadUInt16();
                value = (value + ((leadByte & 0x1f) << 16));
                return ((value << 11) >> 11);
            }
            if ((leadByte < 240)) {
                value = r.ReadUInt16();
                value = (value + (r.ReadByte() << 16));
                value = (value + ((leadByte & 0xf) << 24));
                return ((value << 4) >> 4);
            }
            return r.ReadInt32();
        }


        // read and write strings

        protected static void WriteUtf8(BinaryWriter w, string s) {
            if ((s != null)) {
                byte[] bytes = m_utf8.GetBytes(s);
                WriteVarInt(w, bytes.Length);
                w.Write(bytes);
            }
            else {
                w.Write((byte)0);
            }
        }

        /// <summary>
        /// The bounds check needs a base stream that reports Length and Position, and it throws on
        /// a negative length or one past the bytes left. A null string was sent as length 0, so it
        /// reads back as an empty string.
        /// </summary>
        protected static string ReadUtf8(BinaryReader r) {
            int byteCount = ReadVarInt(r);
            if (byteCount < 0 || byteCount > (r.BaseStream.Length - r.BaseStream.Position))
                throw new EndOfStreamException();
            return m_utf8.GetString(r.ReadBytes(byteCount));
        }


        // read and write game message

        protected static void WriteGameMsg(BinaryWriter w, byte[] data) {
            // Writes the raw bytes with no length prefix; null writes nothing.
            if ((data != null))
                w.Write(data);
        }

        /// <summary>
        /// Takes every remaining byte, so it only works as the last field of a body.
        /// </summary>
        protected static byte[] ReadGameMsg(BinaryReader r) {
            return r.ReadBytes(((int)((r.BaseStream.Length - r.BaseStream.Position))));
        }


        // read and write binary chunks

        protected static void WriteBlob(BinaryWriter w, byte[] data) {
            // Uses the same framing as strings: a varint length, then the bytes. A null blob is
            // sent as length 0 and reads back as an empty array.
            if ((data != null)) {
                WriteVarInt(w, (data.Length));
                w.Write(data);
            }
            else {
                w.Write((byte)0);
            }
        }

        protected static byte[] ReadBlob(BinaryReader r) {
            int length = ReadVarInt(r);
            if (length < 0 || length > (r.BaseStream.Length - r.BaseStream.Position))
                throw new EndOfStreamException();
            return r.ReadBytes(length);
        }


        // generate packet an send it

        public void Write(NetworkStream str) {
            // The body starts at offset 3 so that the longer header fits in front without moving
            // the body.
            m_writer.Seek(3, SeekOrigin.Begin);
            this.Serialize(m_writer);
            m_writer.Flush();
            int packetLength = (((int)(m_writer.BaseStream.Position)) - 3);
            // Bodies of 128 bytes or more get a 3-byte header: the id, then (length - 128) as two
            // big-endian bytes with the top bit of the first one set. A length of 300 gives 128,
            // 172. The limit 32895 is 128 + 32767, the most that the 15 free bits can hold.
            if ((packetLength >= 128)) {
                if ((packetLength > 32895))
                    throw new IOException("Packet body too large for the length header.");
                m_writeBuffer[0] = this.GetCommandId();
                m_writeBuffer[1] = (byte)((128 + (((packetLength - 128) / 256))));
                m_writeBuffer[2] = (byte)(((packetLength - 128) % 256));
                str.Write(m_writeBuffer, 0, (packetLength + 3));
            }
            else {
                // A short body gets the id plus one length byte below 128 and is sent from offset
                // 1. A reader tells the two forms apart by the top bit of the second byte.
                m_writeBuffer[1] = this.GetCommandId();
                m_writeBuffer[2] = (byte)(packetLength);
                str.Write(m_writeBuffer, 1, (packetLength + 2));
            }
        }

    }
}
