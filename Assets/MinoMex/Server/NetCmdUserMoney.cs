using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdUserMoney : DataPacket {
   public byte m_type;  // Type
   public int m_amount;  // Amount

   public override byte GetCommandId()
   {
      return 27;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdUserMoney(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_type = r.ReadByte();
      m_amount = r.ReadInt32();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_type);
      w.Write(m_amount);
   }

   public override string ToString()
   {
      string msg = "NetCmdUserMoney";
      msg += ": Type=[";
      msg += string.Format("{0}", m_type);  // Type
      msg += "]";
      msg += ", Amount=[";
      msg += string.Format("{0}", m_amount);  // Type
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
