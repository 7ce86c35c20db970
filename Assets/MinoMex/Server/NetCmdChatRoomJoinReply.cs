/*
 * Decodes a reply holding a new room id, a type, a result code and a slot, and passes it to
 * OnNetCmdChatRoomJoinReply on Exec.
 */
using System;
using System.IO;
namespace MinoMex.Server {
  public class NetCmdChatRoomJoinReply : DataPacket {
    /// <summary>
    /// Values for m_result; being small constants, they can be assigned to or compared with the
    /// byte field directly.
    /// </summary>
    public const int Success = 0;
    public const int Fail_Password = 1;
    public const int Fail_Full = 2;
    public const int Fail_Invalid = 3;

    public int m_newRoomId;
    public byte m_type;
    public byte m_result;
    public short m_slot;

    public override byte GetCommandId() {
      return 69;
    }

    public override void Exec(INetCmdExec e) {
      e.OnNetCmdChatRoomJoinReply(this);
    }

    /// <summary>
    /// Fixed 8-byte layout: Int32 room id, byte type, byte result, Int16 slot, in the order
    /// Serialize writes them.
    /// </summary>
    public override void Deserialize(BinaryReader r) {
      m_newRoomId = r.ReadInt32();
      m_type = r.ReadByte();
      m_result = r.ReadByte();
      m_slot = r.ReadInt16();
    }

    protected override void Serialize(BinaryWriter w) {
      w.Write(m_newRoomId);
      w.Write(m_type);
      w.Write(m_result);
      w.Write(m_slot);
    }

    public override string ToString() {
      string s = "NetCmdChatRoomJoinReply";
      s += ": NewRoomId=[" + string.Format("{0}", m_newRoomId) + "]";
      s += ", Type=[" + string.Format("{0}", m_type) + "]";
      s += ", Result=[" + string.Format("{0}", m_result) + "]";
      s += ", Slot=[" + string.Format("{0}", m_slot) + "]";
      return s;
    }

  }

}
