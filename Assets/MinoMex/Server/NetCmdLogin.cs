using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdLogin : DataPacket {

   //--------------- LoginMode constants -----------------
   public const int Mode_Password = 0;
   public const int Mode_Session = 1;
   public const int Mode_NewUser = 2;

   public string  m_usernameOrId;  // UsernameOrId
   public byte  m_mode;  // Mode
   public string  m_passwordOrId;  // PasswordOrId
   public uint  m_exeCrc;  // ExeCrc
   public uint  m_dataCrc;  // DataCrc
   public byte  m_isSecondary;  // IsSecondary
   public string  m_forcedSession;  // ForcedSession

   public override byte GetCommandId()
   {
      return 1;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_usernameOrId = DataPacket.ReadUtf8(r);
      m_mode = r.ReadByte();
      m_passwordOrId = DataPacket.ReadUtf8(r);
      m_exeCrc = r.ReadUInt32();
      m_dataCrc = r.ReadUInt32();
      m_isSecondary = r.ReadByte();
      m_forcedSession = DataPacket.ReadUtf8(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      DataPacket.WriteUtf8(w, m_usernameOrId);
      w.Write(m_mode);
      DataPacket.WriteUtf8(w, m_passwordOrId);
      w.Write(m_exeCrc);
      w.Write(m_dataCrc);
      w.Write(m_isSecondary);
      DataPacket.WriteUtf8(w, m_forcedSession);
   }

   public override string ToString()
   {
      string msg = "NetCmdLogin";
      msg += ": UsernameOrId=[";
      msg += m_usernameOrId;  // UsernameOrId
      msg += "]";
      msg += ", Mode=[";
      msg += string.Format("{0}", m_mode);  // UsernameOrId
      msg += "]";
      msg += ", PasswordOrId=[";
      msg += (string.IsNullOrEmpty(m_passwordOrId) ? "" : "***");  // UsernameOrId
      msg += "]";
      msg += ", ExeCrc=[";
      msg += string.Format("{0}", m_exeCrc);  // UsernameOrId
      msg += "]";
      msg += ", DataCrc=[";
      msg += string.Format("{0}", m_dataCrc);  // UsernameOrId
      msg += "]";
      msg += ", IsSecondary=[";
      msg += string.Format("{0}", m_isSecondary);  // UsernameOrId
      msg += "]";
      msg += ", ForcedSession=[";
      msg += m_forcedSession;  // UsernameOrId
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
