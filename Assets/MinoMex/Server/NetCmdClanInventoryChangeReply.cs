using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdClanInventoryChangeReply : DataPacket {
   public byte  m_result;  // Result
   public int  m_index;  // Index
   public int  m_typeId;  // TypeId
   public int  m_count;  // Count
   public string  m_prop;  // Prop
   public int  m_randomId;  // RandomId

   public override byte GetCommandId()
   {
      return 173;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdClanInventoryChangeReply(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_result = r.ReadByte();
      m_index = r.ReadInt32();
      m_typeId = r.ReadInt32();
      m_count = r.ReadInt32();
      m_prop = DataPacket.ReadUtf8(r);
      m_randomId = r.ReadInt32();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_result);
      w.Write(m_index);
      w.Write(m_typeId);
      w.Write(m_count);
      DataPacket.WriteUtf8(w, m_prop);
      w.Write(m_randomId);
   }

   public override string ToString()
   {
      string msg = "NetCmdClanInventoryChangeReply";
      msg += ": Result=[";
      msg += string.Format("{0}", m_result);  // Result
      msg += "]";
      msg += ", Index=[";
      msg += string.Format("{0}", m_index);  // Result
      msg += "]";
      msg += ", TypeId=[";
      msg += string.Format("{0}", m_typeId);  // Result
      msg += "]";
      msg += ", Count=[";
      msg += string.Format("{0}", m_count);  // Result
      msg += "]";
      msg += ", Prop=[";
      msg += m_prop;  // Result
      msg += "]";
      msg += ", RandomId=[";
      msg += string.Format("{0}", m_randomId);  // Result
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
