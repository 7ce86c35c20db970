using System.IO;
using System.Collections.Generic;

//
// Machine generated. DO NOT EDIT!
//
// Generated from command.cs.t
//

namespace MinoMex.Server
{

public class NetCmdGameState : DataPacket {
   public int  m_frame;  // Frame
   public byte  m_playerSlot;  // PlayerSlot
   public byte[]  m_data;  // Data
   public byte[][]  m_clientData;  // ClientData

   public override byte GetCommandId()
   {
      return 106;
   }

   public override void Exec(INetCmdExec e)
   {
      e.OnNetCmdGameState(this);
   }

   public override void Deserialize(System.IO.BinaryReader r)
   {
      m_frame = r.ReadInt32();
      m_playerSlot = r.ReadByte();
      m_data = DataPacket.ReadBlob(r);
      int clientDataCount = ReadCount(r);
      List<byte[]> clientData = new List<byte[]>();
      for (int i = 0; i < clientDataCount; i++) {
         clientData.Add(DataPacket.ReadBlob(r));
      }
      m_clientData = clientData.ToArray();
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
      w.Write(m_frame);
      w.Write(m_playerSlot);
      DataPacket.WriteBlob(w, m_data);
      DataPacket.WriteVarInt(w, (m_clientData == null ? 0 : m_clientData.Length));
      if (m_clientData != null) {
         for(int i = 0;i < m_clientData.Length; i++) {
            DataPacket.WriteBlob(w, m_clientData[i]);
         }
      }
   }

   public override string ToString()
   {
      string msg = "NetCmdGameState";
      msg += ": Frame=[";
      msg += string.Format("{0}", m_frame);  // Frame
      msg += "]";
      msg += ", PlayerSlot=[";
      msg += string.Format("{0}", m_playerSlot);  // Frame
      msg += "]";
      msg += ", Data=[";
      msg += string.Format("{0} bytes", (m_data == null ? 0 : m_data.Length));  // Frame
      msg += "]";
      msg += ", ClientData=[";
      for(int i = 0;i < (m_clientData == null ? 0 : m_clientData.Length); i++) {
         if (i != 0)
            msg += ",";
         msg += string.Format("{0}:", i);  // Frame
         msg += string.Format("{0} bytes", (m_clientData[i] == null ? 0 : m_clientData[i].Length));  // Frame
      }
      msg += "]";
      return msg;
   }
}

}  // namespace MinoMex.Server
