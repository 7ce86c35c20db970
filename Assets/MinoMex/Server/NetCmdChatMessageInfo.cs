using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdChatMessageInfo : DataPacket {
   public int  m_roomId;  // RoomId
   public string  m_fromUser;  // FromUser
   public int  m_fromUserId;  // FromUserId
   public byte  m_type;  // Type

   //--------------- SysMessage flags -----------------
   public const int SysMsg_UserOffline = 1;

   public byte  m_sysMsg;  // SysMsg
   public string  m_msg;  // Msg

   public override byte GetCommandId()
   {
      return 74;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdChatMessageInfo(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_roomId = r.ReadInt32();
      m_fromUser = DataPacket.ReadUtf8(r);
      m_fromUserId = r.ReadInt32();
      m_type = r.ReadByte();
      m_sysMsg = r.ReadByte();
      m_msg = DataPacket.ReadUtf8(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_roomId);
      DataPacket.WriteUtf8(w, m_fromUser);
      w.Write(m_fromUserId);
      w.Write(m_type);
      w.Write(m_sysMsg);
      DataPacket.WriteUtf8(w, m_msg);
   }

   public override string ToString()
   {
      string msg = "NetCmdChatMessageInfo";
      msg += ": RoomId=[";
      msg += string.Format("{0}", m_roomId);  // RoomId
      msg += "]";
      msg += ", FromUser=[";
      msg += m_fromUser;  // RoomId
      msg += "]";
      msg += ", FromUserId=[";
      msg += string.Format("{0}", m_fromUserId);  // RoomId
      msg += "]";
      msg += ", Type=[";
      msg += string.Format("{0}", m_type);  // RoomId
      msg += "]";
      msg += ", SysMsg=[";
      msg += string.Format("{0}", m_sysMsg);  // RoomId
      msg += "]";
      msg += ", Msg=[";
      msg += m_msg;  // RoomId
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
