using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdChatUserInfo : DataPacket {
   public int  m_roomId;  // RoomId
   public int  m_userId;  // UserId
   public short  m_slot;  // Slot
   public byte  m_team;  // Team
   public string  m_username;  // Username
   public byte[]  m_options;  // Options

   //--------------- UserClass types -----------------
   public const int Class_User = 0;
   public const int Class_Admin = 1;
   public const int Class_SuperAdmin = 2;

   //--------------- Flags -----------------
   public const int Flag_AutoMatched = 1;

   //--------------- Special slot numbers -----------------
   public const int Slot_AutoMatched = 30000;

   public byte  m_class;  // Class
   public byte  m_flags;  // Flags

   public override byte GetCommandId()
   {
      return 72;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdChatUserInfo(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_roomId = r.ReadInt32();
      m_userId = r.ReadInt32();
      m_slot = r.ReadInt16();
      m_team = r.ReadByte();
      m_username = DataPacket.ReadUtf8(r);
      m_options = DataPacket.ReadBlob(r);
      m_class = r.ReadByte();
      m_flags = r.ReadByte();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_roomId);
      w.Write(m_userId);
      w.Write(m_slot);
      w.Write(m_team);
      DataPacket.WriteUtf8(w, m_username);
      DataPacket.WriteBlob(w, m_options);
      w.Write(m_class);
      w.Write(m_flags);
   }

   public override string ToString()
   {
      string msg = "NetCmdChatUserInfo";
      msg += ": RoomId=[";
      msg += string.Format("{0}", m_roomId);  // RoomId
      msg += "]";
      msg += ", UserId=[";
      msg += string.Format("{0}", m_userId);  // RoomId
      msg += "]";
      msg += ", Slot=[";
      msg += string.Format("{0}", m_slot);  // RoomId
      msg += "]";
      msg += ", Team=[";
      msg += string.Format("{0}", m_team);  // RoomId
      msg += "]";
      msg += ", Username=[";
      msg += m_username;  // RoomId
      msg += "]";
      msg += ", Options=[";
      msg += string.Format("{0} bytes", (m_options == null ? 0 : m_options.Length));  // RoomId
      msg += "]";
      msg += ", Class=[";
      msg += string.Format("{0}", m_class);  // RoomId
      msg += "]";
      msg += ", Flags=[";
      msg += string.Format("{0}", m_flags);  // RoomId
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
