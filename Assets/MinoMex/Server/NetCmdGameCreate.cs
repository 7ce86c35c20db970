using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGameCreate : DataPacket {
   public string  m_gamename;  // Gamename
   public int  m_gameId;  // GameId
   public string  m_options;  // Options
   public byte  m_maxUsers;  // MaxUsers
   public byte  m_mode;  // Mode
   public byte  m_ownTeam;  // OwnTeam
   public byte[]  m_playerInfo;  // PlayerInfo

   public override byte GetCommandId()
   {
      return 100;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_gamename = DataPacket.ReadUtf8(r);
      m_gameId = r.ReadInt32();
      m_options = DataPacket.ReadUtf8(r);
      m_maxUsers = r.ReadByte();
      m_mode = r.ReadByte();
      m_ownTeam = r.ReadByte();
      m_playerInfo = DataPacket.ReadBlob(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      DataPacket.WriteUtf8(w, m_gamename);
      w.Write(m_gameId);
      DataPacket.WriteUtf8(w, m_options);
      w.Write(m_maxUsers);
      w.Write(m_mode);
      w.Write(m_ownTeam);
      DataPacket.WriteBlob(w, m_playerInfo);
   }

   public override string ToString()
   {
      string msg = "NetCmdGameCreate";
      msg += ": Gamename=[";
      msg += m_gamename;  // Gamename
      msg += "]";
      msg += ", GameId=[";
      msg += string.Format("{0}", m_gameId);  // Gamename
      msg += "]";
      msg += ", Options=[";
      msg += m_options;  // Gamename
      msg += "]";
      msg += ", MaxUsers=[";
      msg += string.Format("{0}", m_maxUsers);  // Gamename
      msg += "]";
      msg += ", Mode=[";
      msg += string.Format("{0}", m_mode);  // Gamename
      msg += "]";
      msg += ", OwnTeam=[";
      msg += string.Format("{0}", m_ownTeam);  // Gamename
      msg += "]";
      msg += ", PlayerInfo=[";
      msg += string.Format("{0} bytes", (m_playerInfo == null ? 0 : m_playerInfo.Length));  // Gamename
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
