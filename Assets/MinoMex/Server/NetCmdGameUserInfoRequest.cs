using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGameUserInfoRequest : DataPacket {
   public int  m_gameId;  // GameId

   public override byte GetCommandId()
   {
      return 113;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_gameId = r.ReadInt32();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_gameId);
   }

   public override string ToString()
   {
      string msg = "NetCmdGameUserInfoRequest";
      msg += ": GameId=[";
      msg += string.Format("{0}", m_gameId);  // GameId
      msg += "]";
      return msg;
   }
}

}
