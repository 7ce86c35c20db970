using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGameJoin : DataPacket {
   public int  m_gameId;  // GameId
   public byte  m_ownTeam;  // OwnTeam
   public byte[]  m_playerInfo;  // PlayerInfo

   public override byte GetCommandId()
   {
      return 101;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_gameId = r.ReadInt32();
      m_ownTeam = r.ReadByte();
      m_playerInfo = DataPacket.ReadBlob(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_gameId);
      w.Write(m_ownTeam);
      DataPacket.WriteBlob(w, m_playerInfo);
   }

   public override string ToString()
   {
      string msg = "NetCmdGameJoin";
      msg += ": GameId=[";
      msg += string.Format("{0}", m_gameId);  // GameId
      msg += "]";
      msg += ", OwnTeam=[";
      msg += string.Format("{0}", m_ownTeam);  // GameId
      msg += "]";
      msg += ", PlayerInfo=[";
      msg += string.Format("{0} bytes", (m_playerInfo == null ? 0 : m_playerInfo.Length));  // GameId
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
