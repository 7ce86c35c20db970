using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdLoginReply : DataPacket {

   //--------------- Result status constants -----------------
   public const int CurrentVersion = 32;
   public const int Success = 0;
   public const int Failure_InvalidUserPass = 1;
   public const int Failure_AccountBlocked = 2;
   public const int Failure_SystemFull = 3;
   public const int Failure_AlreadyLoggedIn = 4;
   public const int Failure_Other = 5;
   public const int Failure_AlreadyRegistered = 6;

   public byte  m_result;  // Result
   public string  m_failureMessage;  // FailureMessage
   public short  m_version;  // Version
   public string  m_sessionId;  // SessionId
   public int  m_userId;  // UserId
   public string  m_username;  // Username
   public int  m_serverTime;  // ServerTime
   public int  m_clanId;  // ClanId
   public int  m_clanRank;  // ClanRank

   public override byte GetCommandId()
   {
      return 2;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdLoginReply(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_result = r.ReadByte();
      m_failureMessage = DataPacket.ReadUtf8(r);
      m_version = r.ReadInt16();
      m_sessionId = DataPacket.ReadUtf8(r);
      m_userId = r.ReadInt32();
      m_username = DataPacket.ReadUtf8(r);
      m_serverTime = r.ReadInt32();
      m_clanId = r.ReadInt32();
      m_clanRank = r.ReadInt32();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_result);
      DataPacket.WriteUtf8(w, m_failureMessage);
      w.Write(m_version);
      DataPacket.WriteUtf8(w, m_sessionId);
      w.Write(m_userId);
      DataPacket.WriteUtf8(w, m_username);
      w.Write(m_serverTime);
      w.Write(m_clanId);
      w.Write(m_clanRank);
   }

   public override string ToString()
   {
      string msg = "NetCmdLoginReply";
      msg += ": Result=[";
      msg += string.Format("{0}", m_result);  // Result
      msg += "]";
      msg += ", FailureMessage=[";
      msg += m_failureMessage;  // Result
      msg += "]";
      msg += ", Version=[";
      msg += string.Format("{0}", m_version);  // Result
      msg += "]";
      msg += ", SessionId=[";
      msg += m_sessionId;  // Result
      msg += "]";
      msg += ", UserId=[";
      msg += string.Format("{0}", m_userId);  // Result
      msg += "]";
      msg += ", Username=[";
      msg += m_username;  // Result
      msg += "]";
      msg += ", ServerTime=[";
      msg += string.Format("{0}", m_serverTime);  // Result
      msg += "]";
      msg += ", ClanId=[";
      msg += string.Format("{0}", m_clanId);  // Result
      msg += "]";
      msg += ", ClanRank=[";
      msg += string.Format("{0}", m_clanRank);  // Result
      msg += "]";
      return msg;
   }
}

}
