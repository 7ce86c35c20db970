using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdClanLeave : DataPacket {

   public override byte GetCommandId()
   {
      return 162;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
   }

   public override string ToString()
   {
      string msg = "NetCmdClanLeave";
      return msg;
   }
}

}  // namespace MinoMex.Server
