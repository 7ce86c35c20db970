using System.IO;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdClanIntChangeReply : DataPacket {
   public int  m_propKey;  // PropKey
   public int  m_propKey2;  // PropKey2
   public string  m_propVal;  // PropVal
   public int  m_delta;  // Delta

   public override byte GetCommandId()
   {
      return 181;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdClanIntChangeReply(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_propKey = r.ReadInt32();
      m_propKey2 = r.ReadInt32();
      m_propVal = DataPacket.ReadUtf8(r);
      m_delta = r.ReadInt32();
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_propKey);
      w.Write(m_propKey2);
      DataPacket.WriteUtf8(w, m_propVal);
      w.Write(m_delta);
   }

   public override string ToString()
   {
      string msg = "NetCmdClanIntChangeReply";
      msg += ": PropKey=[";
      msg += string.Format("{0}", m_propKey);  // PropKey
      msg += "]";
      msg += ", PropKey2=[";
      msg += string.Format("{0}", m_propKey2);  // PropKey
      msg += "]";
      msg += ", PropVal=[";
      msg += m_propVal;  // PropKey
      msg += "]";
      msg += ", Delta=[";
      msg += string.Format("{0}", m_delta);  // PropKey
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
