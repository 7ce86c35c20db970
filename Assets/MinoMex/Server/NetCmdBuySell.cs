using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdBuySell : DataPacket {
   public int  m_index;  // Index
   public int  m_typeId;  // TypeId
   public int  m_deltaCount;  // DeltaCount

   public override byte GetCommandId()
   {
      return 42;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_index = r.ReadInt32();
      m_typeId = r.ReadInt32();
      m_deltaCount = r.ReadInt32();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_index);
      w.Write(m_typeId);
      w.Write(m_deltaCount);
   }

   public override string ToString()
   {
      string msg = "NetCmdBuySell";
      msg += ": Index=[";
      msg += string.Format("{0}", m_index);  // Index
      msg += "]";
      msg += ", TypeId=[";
      msg += string.Format("{0}", m_typeId);  // Index
      msg += "]";
      msg += ", DeltaCount=[";
      msg += string.Format("{0}", m_deltaCount);  // Index
      msg += "]";
      return msg;
   }
}

}
