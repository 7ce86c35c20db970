using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGameLeave : DataPacket {

   public override byte GetCommandId()
   {
      return 110;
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
      string msg = "NetCmdGameLeave";
      return msg;
   }
}

}  // namespace MinoMex.Server
