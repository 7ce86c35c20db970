using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdChatRoomInfo : DataPacket {
   public int  m_roomId;  // RoomId

   //--------------- Room TYPES constants -----------------
   public const int GlobalChat = 0;
   public const int SystemChat = 1;
   public const int NormalGameLobby = 2;
   public const int HiddenGameLobby = 66;
   public const int GroupChat = 3;
   public const int ClanChat = 4;
   public const int MapChat = 5;
   public const int PrivateChat = 6;
   public const int SystemMessage = 7;

   public string  m_roomname;  // Roomname
   public byte  m_type;  // Type
   public byte  m_hasPassword;  // HasPassword
   public short  m_numUsers;  // NumUsers
   public short  m_maxUsers;  // MaxUsers
   public string  m_roomOptions;  // RoomOptions

   public override byte GetCommandId()
   {
      return 65;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdChatRoomInfo(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_roomId = r.ReadInt32();
      m_roomname = DataPacket.ReadUtf8(r);
      m_type = r.ReadByte();
      m_hasPassword = r.ReadByte();
      m_numUsers = r.ReadInt16();
      m_maxUsers = r.ReadInt16();
      m_roomOptions = DataPacket.ReadUtf8(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_roomId);
      DataPacket.WriteUtf8(w, m_roomname);
      w.Write(m_type);
      w.Write(m_hasPassword);
      w.Write(m_numUsers);
      w.Write(m_maxUsers);
      DataPacket.WriteUtf8(w, m_roomOptions);
   }

   public override string ToString()
   {
      string msg = "NetCmdChatRoomInfo";
      msg += ": RoomId=[";
      msg += string.Format("{0}", m_roomId);  // RoomId
      msg += "]";
      msg += ", Roomname=[";
      msg += m_roomname;  // RoomId
      msg += "]";
      msg += ", Type=[";
      msg += string.Format("{0}", m_type);  // RoomId
      msg += "]";
      msg += ", HasPassword=[";
      msg += string.Format("{0}", m_hasPassword);  // RoomId
      msg += "]";
      msg += ", NumUsers=[";
      msg += string.Format("{0}", m_numUsers);  // RoomId
      msg += "]";
      msg += ", MaxUsers=[";
      msg += string.Format("{0}", m_maxUsers);  // RoomId
      msg += "]";
      msg += ", RoomOptions=[";
      msg += m_roomOptions;  // RoomId
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
