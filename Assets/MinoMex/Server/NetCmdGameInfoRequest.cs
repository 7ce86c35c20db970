using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGameInfoRequest : DataPacket {
   public byte  m_enabled;  // Enabled

   public override byte GetCommandId()
   {
      return 96;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_enabled = r.ReadByte();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_enabled);
   }

   public override string ToString()
   {
      string msg = "NetCmdGameInfoRequest";
      msg += ": Enabled=[";
      msg += string.Format("{0}", m_enabled);  // Enabled
      msg += "]";
      return msg;
   }
}

}
