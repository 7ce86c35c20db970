using System.IO;
using System.Collections.Generic;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdClanRankingsReply : DataPacket {
   public int  m_offset;  // Offset
   public int[]  m_value;  // Value
   public int[]  m_clanId;  // ClanId
   public string[]  m_clanname;  // Clanname

   public override byte GetCommandId()
   {
      return 192;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdClanRankingsReply(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_offset = r.ReadInt32();
      int valueCount = ReadCount(r);
      List<int> value = new List<int>();
      for(int i = 0;i < valueCount; i++) {
         value.Add(r.ReadInt32());
      }
      m_value = value.ToArray();
      int clanIdCount = ReadCount(r);
      List<int> clanId = new List<int>();
      for(int i = 0;i < clanIdCount; i++) {
         clanId.Add(r.ReadInt32());
      }
      m_clanId = clanId.ToArray();
      int clannameCount = ReadCount(r);
      List<string> clanname = new List<string>();
      for(int i = 0;i < clannameCount; i++) {
         clanname.Add(DataPacket.ReadUtf8(r));
      }
      m_clanname = clanname.ToArray();
   }

   private static int ReadCount(System.IO.BinaryReader r)
   {
      long count = DataPacket.ReadVarInt(r);
      if (count < 0 || count > int.MaxValue)
         throw new InvalidDataException("Invalid element count");
      return (int)count;
   }

   protected override void Serialize(System.IO.BinaryWriter w)
   {
      w.Write(m_offset);
      DataPacket.WriteVarInt(w, (m_value == null ? 0 : m_value.Length));
      if (m_value != null) {
         for(int i = 0;i < m_value.Length; i++) {
            w.Write(m_value[i]);
         }
      }
      DataPacket.WriteVarInt(w, (m_clanId == null ? 0 : m_clanId.Length));
      if (m_clanId != null) {
         for(int i = 0;i < m_clanId.Length; i++) {
            w.Write(m_clanId[i]);
         }
      }
      DataPacket.WriteVarInt(w, (m_clanname == null ? 0 : m_clanname.Length));
      if (m_clanname != null) {
         for(int i = 0;i < m_clanname.Length; i++) {
            DataPacket.WriteUtf8(w, m_clanname[i]);
         }
      }
   }

   public override string ToString()
   {
      string msg = "NetCmdClanRankingsReply";
      msg += ": Offset=[";
      msg += string.Format("{0}", m_offset);  // Offset
      msg += "]";
      msg += ", Value=[";
      for(int i = 0;i < (m_value == null ? 0 : m_value.Length); i++) {
         if (i != 0)
            msg += ",";
         msg += string.Format("{0}:", i);  // Offset
         msg += string.Format("{0}", m_value[i]);  // Offset
      }
      msg += "]";
      msg += ", ClanId=[";
      for(int i = 0;i < (m_clanId == null ? 0 : m_clanId.Length); i++) {
         if (i != 0)
            msg += ",";
         msg += string.Format("{0}:", i);  // Offset
         msg += string.Format("{0}", m_clanId[i]);  // Offset
      }
      msg += "]";
      msg += ", Clanname=[";
      for(int i = 0;i < (m_clanname == null ? 0 : m_clanname.Length); i++) {
         if (i != 0)
            msg += ",";
         msg += string.Format("{0}:", i);  // Offset
         msg += (m_clanname[i]);  // Offset
      }
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
