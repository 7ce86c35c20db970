using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGlobalSet : DataPacket {
   public int  m_propKey;  // PropKey
   public int  m_propKey2;  // PropKey2
   public string  m_oldVal;  // OldVal
   public string  m_newVal;  // NewVal

   public override byte GetCommandId()
   {
      return 130;
   }

   public override void Exec(INetCmdExec e)
   {
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_propKey = r.ReadInt32();
      m_propKey2 = r.ReadInt32();
      m_oldVal = DataPacket.ReadUtf8(r);
      m_newVal = DataPacket.ReadUtf8(r);
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_propKey);
      w.Write(m_propKey2);
      DataPacket.WriteUtf8(w, m_oldVal);
      DataPacket.WriteUtf8(w, m_newVal);
   }

   public override string ToString()
   {
      string msg = "NetCmdGlobalSet";
      msg += ": PropKey=[";
      msg += string.Format("{0}", m_propKey);  // PropKey
      msg += "]";
      msg += ", PropKey2=[";
      msg += string.Format("{0}", m_propKey2);  // PropKey
      msg += "]";
      msg += ", OldVal=[";
      msg += m_oldVal;  // PropKey
      msg += "]";
      msg += ", NewVal=[";
      msg += m_newVal;  // PropKey
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
