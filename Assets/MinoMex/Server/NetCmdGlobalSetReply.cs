using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGlobalSetReply : DataPacket {
   public int  m_propKey;  // PropKey
   public int  m_propKey2;  // PropKey2
   public string  m_propVal;  // PropVal
   public byte  m_success;  // Success

   public override byte GetCommandId()
   {
      return 131;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdGlobalSetReply(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_propKey = r.ReadInt32();
      m_propKey2 = r.ReadInt32();
      m_propVal = DataPacket.ReadUtf8(r);
      m_success = r.ReadByte();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_propKey);
      w.Write(m_propKey2);
      DataPacket.WriteUtf8(w, m_propVal);
      w.Write(m_success);
   }

   public override string ToString()
   {
      string msg = "NetCmdGlobalSetReply";
      msg += ": PropKey=[";
      msg += string.Format("{0}", m_propKey);  // PropKey
      msg += "]";
      msg += ", PropKey2=[";
      msg += string.Format("{0}", m_propKey2);  // PropKey
      msg += "]";
      msg += ", PropVal=[";
      msg += m_propVal;  // PropKey
      msg += "]";
      msg += ", Success=[";
      msg += string.Format("{0}", m_success);  // PropKey
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
