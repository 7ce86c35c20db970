using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdInventoryQueryReply : DataPacket {
   public int  m_userId;  // UserId
   public int  m_index;  // Index
   public int  m_typeId;  // TypeId
   public int  m_count;  // Count
   public string  m_prop;  // Prop

   public override byte GetCommandId()
   {
      return 52;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdInventoryQueryReply(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_userId = r.ReadInt32();
      m_index = r.ReadInt32();
      m_typeId = r.ReadInt32();
      m_count = r.ReadInt32();
      m_prop = DataPacket.ReadUtf8(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_userId);
      w.Write(m_index);
      w.Write(m_typeId);
      w.Write(m_count);
      DataPacket.WriteUtf8(w, m_prop);
   }

   public override string ToString()
   {
      string msg = "NetCmdInventoryQueryReply";
      msg += ": UserId=[";
      msg += string.Format("{0}", m_userId);  // UserId
      msg += "]";
      msg += ", Index=[";
      msg += string.Format("{0}", m_index);  // UserId
      msg += "]";
      msg += ", TypeId=[";
      msg += string.Format("{0}", m_typeId);  // UserId
      msg += "]";
      msg += ", Count=[";
      msg += string.Format("{0}", m_count);  // UserId
      msg += "]";
      msg += ", Prop=[";
      msg += m_prop;  // UserId
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
