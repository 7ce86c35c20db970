using System;
using System.IO;
using System.Linq;


namespace MinoMex.Server
{
	// NetCmdChatRoomInfoRequest

	public class NetCmdChatRoomInfoRequest : DataPacket
	{
		public byte m_enabled;

		public override byte GetCommandId()
		{
			return 64;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_enabled = r.ReadByte();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_enabled);
		}

		public override string ToString()
		{
			string str = "NetCmdChatRoomInfoRequest";
			str += ": Enabled=[";
			str += String.Format("{0}", m_enabled);
			str += "]";
			return str;
		}
	}

	// NetCmdChatAdminRoomOptionsChange

	public class NetCmdChatAdminRoomOptionsChange : DataPacket
	{
		public int m_roomId;
		public string m_password;
		public short m_maxUsers;
		public short m_maxMatchUsers;
		public string m_roomOptions;
		public string m_matchData;

		public override byte GetCommandId()
		{
			return 77;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_roomId = r.ReadInt32();
			m_password = ReadUtf8(r);
			m_maxUsers = r.ReadInt16();
			m_maxMatchUsers = r.ReadInt16();
			m_roomOptions = ReadUtf8(r);
			m_matchData = ReadUtf8(r);
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_roomId);
			WriteUtf8(w, m_password);
			w.Write(m_maxUsers);
			w.Write(m_maxMatchUsers);
			WriteUtf8(w, m_roomOptions);
			WriteUtf8(w, m_matchData);
		}

		public override string ToString()
		{
			string str = "NetCmdChatAdminRoomOptionsChange";
			str += ": RoomId=[";
			str += String.Format("{0}", m_roomId);
			str += "]";
			str += ", Password=[";
			str += m_password;
			str += "]";
			str += ", MaxUsers=[";
			str += String.Format("{0}", m_maxUsers);
			str += "]";
			str += ", MaxMatchUsers=[";
			str += String.Format("{0}", m_maxMatchUsers);
			str += "]";
			str += ", RoomOptions=[";
			str += m_roomOptions;
			str += "]";
			str += ", MatchData=[";
			str += m_matchData;
			str += "]";
			return str;
		}
	}

	// NetCmdVoucherRedeemReply

	public class NetCmdVoucherRedeemReply : DataPacket
	{
		public int m_rewardId;
		public int m_userId;
		public string m_username;

		public override byte GetCommandId()
		{
			return 159;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdVoucherRedeemReply(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_rewardId = r.ReadInt32();
			m_userId = r.ReadInt32();
			m_username = ReadUtf8(r);
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_rewardId);
			w.Write(m_userId);
			WriteUtf8(w, m_username);
		}

		public override string ToString()
		{
			string str = "NetCmdVoucherRedeemReply";
			str += ": RewardId=[";
			str += String.Format("{0}", m_rewardId);
			str += "]";
			str += ", UserId=[";
			str += String.Format("{0}", m_userId);
			str += "]";
			str += ", Username=[";
			str += m_username;
			str += "]";
			return str;
		}
	}

	// NetCmdUserOnline

	public class NetCmdUserOnline : DataPacket
	{
		public int[] m_online;
		public int[] m_offline;

		public override byte GetCommandId()
		{
			return 17;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdUserOnline(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_online = new int[ReadVarInt(r)];
			for(int i = 0; i < m_online.Length; i++)
			{
				m_online[i] = r.ReadInt32();
			}
			m_offline = new int[ReadVarInt(r)];
			for(int i = 0; i < m_offline.Length; i++)
			{
				m_offline[i] = r.ReadInt32();
			}
		}

		protected override void Serialize(BinaryWriter w)
		{
			WriteVarInt(w, m_online == null ? 0 : m_online.Length);
			if(m_online != null)
			{
				for(int i = 0; i < m_online.Length; i++)
				{
					w.Write(m_online[i]);
				}
			}
			WriteVarInt(w, m_offline == null ? 0 : m_offline.Length);
			if(m_offline != null)
			{
				for(int i = 0; i < m_offline.Length; i++)
				{
					w.Write(m_offline[i]);
				}
			}
		}

		public override string ToString()
		{
			string str = "NetCmdUserOnline";
			str += ": Online=[";
			for(int i = 0; i < (m_online == null ? 0 : m_online.Length); i++)
			{
				if(i != 0)
				{
					str += ",";
				}
				str += String.Format("{0}:", i );
				str += String.Format("{0}", m_online[i]);
			}
			str += "]";
			str += ", Offline=[";
			for(int i = 0; i < (m_offline == null ? 0 : m_offline.Length); i++)
			{
				if(i != 0)
				{
					str += ",";
				}
				str += String.Format("{0}:", i );
				str += String.Format("{0}", m_offline[i]);
			}
			str += "]";
			return str;
		}
	}

	// NetCmdQueryUser

	public class NetCmdQueryUser : DataPacket
	{
		public string m_username;
		public int m_userId;

		public override byte GetCommandId()
		{
			return 20;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_username = ReadUtf8(r);
			m_userId = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			WriteUtf8(w, m_username);
			w.Write(m_userId);
		}

		public override string ToString()
		{
			string str = "NetCmdQueryUser";
			str += ": Username=[";
			str += m_username;
			str += "]";
			str += ", UserId=[";
			str += String.Format("{0}", m_userId);
			str += "]";
			return str;
		}
	}

	// NetCmdProcessor

	public class NetCmdProcessor
	{
		private byte[] m_buffer = new byte[131072];
		private byte[] m_large = new byte[131072];
		private int m_largeSize = 0;
		private int m_bufferPos = 0;
		private int m_bufferEnd = 0;

		public void Update(System.Net.Sockets.NetworkStream str, INetCmdExec exec)
		{
			if(str.DataAvailable)
			{
				// Ensure data is pulled from the buffer

				if(m_bufferPos == m_bufferEnd)
				{
					m_bufferPos = 0;
					m_bufferEnd = str.Read(m_buffer, 0, m_buffer.Length);
				}
				else
				{
					if(m_buffer.Length - m_bufferEnd < 1000)
					{
						Buffer.BlockCopy(m_buffer, m_bufferPos, m_buffer, 0, m_bufferEnd - m_bufferPos);
						m_bufferEnd -= m_bufferPos;
						m_bufferPos = 0;
					}
					m_bufferEnd += str.Read(m_buffer, m_bufferEnd, m_buffer.Length - m_bufferEnd);
				}
				while(m_bufferPos + 1 < m_bufferEnd)
				{
					// Read operation size

					int opSize = m_buffer[m_bufferPos+1];
					if(opSize >= 128)
					{
						opSize = (opSize - 128) * 256 + m_buffer[m_bufferPos+2] + 128;
					}

					DataPacket nextObject = null;

					if(m_bufferPos + 2 + (opSize < 128 ? 0 : 1) + opSize > m_bufferEnd)
					{
						// Wait until all data received

						break;
					}
					else if(m_buffer[m_bufferPos] == 255)
					{
						// Read next chunk of the large object

						if(opSize > m_large.Length - m_largeSize)
						{
							// Object does not fit in the reassembly buffer, discard it

							m_largeSize = 0;
						}
						else
						{
							Buffer.BlockCopy(m_buffer, m_bufferPos+2 + (opSize < 128 ? 0 : 1), m_large, m_largeSize, opSize);
							m_largeSize += opSize;
							if(m_largeSize >= 5)
							{
								int objectSize = 0;
								for(int j = 0; j < 4; j++)
								{
									objectSize |= m_large[1 + j] << (j * 8);
								}

								if(objectSize < 0 || objectSize > m_large.Length - 5)
								{
									// Declared size cannot be held by the reassembly buffer, discard it

									m_largeSize = 0;
								}
								else if(m_largeSize >= objectSize + 5)
								{
									nextObject = NetCmdDeserializer.Deserialize(m_large[0], m_large, 5, objectSize);
									if(nextObject != null)
									{
										CDralaviaDebug.Log(nextObject);
										nextObject.Exec(exec);
									}
									m_largeSize = 0;
								}
							}
						}
					}
					else
					{
						// Read small object

						nextObject = NetCmdDeserializer.Deserialize(m_buffer[m_bufferPos], m_buffer, m_bufferPos+2 + (opSize < 128 ? 0 : 1), opSize);
						if(nextObject != null)
						{
							nextObject.Exec(exec);
						}
					}

					// Move to next command

					m_bufferPos += 2 + (opSize < 128 ? 0 : 1) + opSize;
				}
			}
		}
	}

	// NetCmdGameItemDrop

	public class NetCmdGameItemDrop : DataPacket
	{
		public int m_index;
		public int m_nextTo;

		public override byte GetCommandId()
		{
			return 123;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_index = r.ReadInt32();
			m_nextTo = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_index);
			w.Write(m_nextTo);
		}

		public override string ToString()
		{
			string str = "NetCmdGameItemDrop";
			str += ": Index=[";
			str += String.Format("{0}", m_index);
			str += "]";
			str += ", NextTo=[";
			str += String.Format("{0}", m_nextTo);
			str += "]";
			return str;
		}
	}

	// NetCmdGameFrame

	public class NetCmdGameFrame : DataPacket
	{
		public int m_frame;

		public override byte GetCommandId()
		{
			return 107;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdGameFrame(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_frame = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_frame);
		}

		public override string ToString()
		{
			string str = "NetCmdGameFrame";
			str += ": Frame=[";
			str += String.Format("{0}", m_frame);
			str += "]";
			return str;
		}
	}

	// NetCmdFriendFind

	public class NetCmdFriendFind : DataPacket
	{
		public string m_query;
		public string m_sort;
		public int m_limit;
		public int m_queryId;

		public override byte GetCommandId()
		{
			return 152;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_query = ReadUtf8(r);
			m_sort = ReadUtf8(r);
			m_limit = r.ReadInt32();
			m_queryId = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			WriteUtf8(w, m_query);
			WriteUtf8(w, m_sort);
			w.Write(m_limit);
			w.Write(m_queryId);
		}

		public override string ToString()
		{
			string str = "NetCmdFriendFind";
			str += ": Query=[";
			str += m_query;
			str += "]";
			str += ", Sort=[";
			str += m_sort;
			str += "]";
			str += ", Limit=[";
			str += String.Format("{0}", m_limit);
			str += "]";
			str += ", QueryId=[";
			str += String.Format("{0}", m_queryId);
			str += "]";
			return str;
		}
	}

	// NetCmdClanLockReply

	public class NetCmdClanLockReply : DataPacket
	{
		public int m_userId;
		public int m_key;
		public int m_key2;

		public override byte GetCommandId()
		{
			return 175;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdClanLockReply(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_userId = r.ReadInt32();
			m_key = r.ReadInt32();
			m_key2 = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_userId);
			w.Write(m_key);
			w.Write(m_key2);
		}

		public override string ToString()
		{
			string str = "NetCmdClanLockReply";
			str += ": UserId=[";
			str += String.Format("{0}", m_userId);
			str += "]";
			str += ", Key=[";
			str += String.Format("{0}", m_key);
			str += "]";
			str += ", Key2=[";
			str += String.Format("{0}", m_key2);
			str += "]";
			return str;
		}
	}

	// NetCmdChatRoomLeaveReply

	public class NetCmdChatRoomLeaveReply : DataPacket
	{
		public const int Normal = 0;
		public const int Kick = 1;
		public const int NotInRoom = 2;

		public int m_roomId;
		public byte m_type;
		public byte m_result;

		public override byte GetCommandId()
		{
			return 71;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdChatRoomLeaveReply(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_roomId = r.ReadInt32();
			m_type = r.ReadByte();
			m_result = r.ReadByte();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_roomId);
			w.Write(m_type);
			w.Write(m_result);
		}

		public override string ToString()
		{
			string str = "NetCmdChatRoomLeaveReply";
			str += ": RoomId=[";
			str += String.Format("{0}", m_roomId);
			str += "]";
			str += ", Type=[";
			str += String.Format("{0}", m_type);
			str += "]";
			str += ", Result=[";
			str += String.Format("{0}", m_result);
			str += "]";
			return str;
		}
	}

	// NetCmdChatAutoMatchAbortReply

	public class NetCmdChatAutoMatchAbortReply : DataPacket
	{
		public override byte GetCommandId()
		{
			return 82;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdChatAutoMatchAbortReply(this);
		}

		public override void Deserialize(BinaryReader r)
		{
		}

		protected override void Serialize(BinaryWriter w)
		{
		}

		public override string ToString()
		{
			string str = "NetCmdChatAutoMatchAbortReply";
			return str;
		}
	}

	// NetCmdUserStatReply

	public class NetCmdUserStatReply : DataPacket
	{
		public int m_userId;
		public int m_typeId;
		public byte m_duration;
		public int m_value;

		public override byte GetCommandId()
		{
			return 19;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdUserStatReply(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_userId = r.ReadInt32();
			m_typeId = r.ReadInt32();
			m_duration = r.ReadByte();
			m_value = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_userId);
			w.Write(m_typeId);
			w.Write(m_duration);
			w.Write(m_value);
		}

		public override string ToString()
		{
			string str = "NetCmdUserStatReply";
			str += ": UserId=[";
			str += String.Format("{0}", m_userId);
			str += "]";
			str += ", TypeId=[";
			str += String.Format("{0}", m_typeId);
			str += "]";
			str += ", Duration=[";
			str += String.Format("{0}", m_duration);
			str += "]";
			str += ", Value=[";
			str += String.Format("{0}", m_value);
			str += "]";
			return str;
		}
	}

	// NetCmdUserOnlineRequest

	public class NetCmdUserOnlineRequest : DataPacket
	{
		public byte m_enabled;

		public override byte GetCommandId()
		{
			return 16;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_enabled = r.ReadByte();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_enabled);
		}

		public override string ToString()
		{
			string str = "NetCmdUserOnlineRequest";
			str += ": Enabled=[";
			str += String.Format("{0}", m_enabled);
			str += "]";
			return str;
		}
	}

	// NetCmdUserBlob

	public class NetCmdUserBlob : DataPacket
	{
		public int m_userId;
		public int m_blobKey;

		public override byte GetCommandId()
		{
			return 28;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_userId = r.ReadInt32();
			m_blobKey = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_userId);
			w.Write(m_blobKey);
		}

		public override string ToString()
		{
			string str = "NetCmdUserBlob";
			str += ": UserId=[";
			str += String.Format("{0}", m_userId);
			str += "]";
			str += ", BlobKey=[";
			str += String.Format("{0}", m_blobKey);
			str += "]";
			return str;
		}
	}

	// NetCmdServerTime

	public class NetCmdServerTime : DataPacket
	{
		public override byte GetCommandId()
		{
			return 6;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
		}

		protected override void Serialize(BinaryWriter w)
		{
		}

		public override string ToString()
		{
			string str = "NetCmdServerTime";
			return str;
		}
	}

	// NetCmdMailText

	public class NetCmdMailText : DataPacket
	{
		public string m_mailId;

		public override byte GetCommandId()
		{
			return 146;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_mailId = ReadUtf8(r);
		}

		protected override void Serialize(BinaryWriter w)
		{
			WriteUtf8(w, m_mailId);
		}

		public override string ToString()
		{
			string str = "NetCmdMailText";
			str += ": MailId=[";
			str += m_mailId;
			str += "]";
			return str;
		}
	}

	// NetCmdGlobalGetReply

	public class NetCmdGlobalGetReply : DataPacket
	{
		public int m_propKey;
		public int m_propKey2;
		public string m_propVal;

		public override byte GetCommandId()
		{
			return 129;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdGlobalGetReply(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_propKey = r.ReadInt32();
			m_propKey2 = r.ReadInt32();
			m_propVal = ReadUtf8(r);
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_propKey);
			w.Write(m_propKey2);
			WriteUtf8(w, m_propVal);
		}

		public override string ToString()
		{
			string str = "NetCmdGlobalGetReply";
			str += ": PropKey=[";
			str += String.Format("{0}", m_propKey);
			str += "]";
			str += ", PropKey2=[";
			str += String.Format("{0}", m_propKey2);
			str += "]";
			str += ", PropVal=[";
			str += m_propVal;
			str += "]";
			return str;
		}
	}

	// NetCmdGameMsg

	public class NetCmdGameMsg : DataPacket
	{
		public const int Msg_ServerFirst = 180;
		public const int Msg_ServerOnlyLast = 194;
		public const int Msg_ServerLast = 199;

		// Client to server only.  These messages will only be sent to the server

		public const int Msg_PlayerLeft = 180;		// Sends to all players that one left, so they can pause the run
		public const int Msg_PhaseMarker = 181;		// Player phase marker, used to reconcile frames from the client if necessary
		public const int Msg_Inventory = 182;		// Player inventory
		public const int Msg_GameStage = 183;		// Game stage picker
		public const int Msg_ItemDrop = 184;		// Player dropping an item.  Used by server to know what to use when filling empty slots
		public const int Msg_ItemConsume = 185;		// Player consuming an item.  Used by server to know what to use when filling empty slots

		// Server to client only.  Will be sent to all peers.

		public const int Msg_PlayerPreJoin = 195;	// Used to signal to another player who is waiting for them to be ready before starting the game
		public const int Msg_CrcOther = 196;		// Determines if two players have played the game the same for consistency reasons

		// Common message format

		public byte m_type;
		public byte m_player;
		public byte[] m_msg;

		public override byte GetCommandId()
		{
			return 109;
		}

		public override void Exec(INetCmdExec e)
		{
			e.OnNetCmdGameMsg(this);
		}

		public override void Deserialize(BinaryReader r)
		{
			m_type = r.ReadByte();
			m_player = r.ReadByte();
			m_msg = ReadGameMsg(r);
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_type);
			w.Write(m_player);
			WriteGameMsg(w, m_msg);
		}

		public override string ToString()
		{
			string str = "NetCmdGameMsg";
			str += ": Type=[";
			str += String.Format("{0}", m_type);
			str += "]";
			str += ", Player=[";
			str += String.Format("{0}", m_player);
			str += "]";
			str += ", Msg=[";
			str += String.Format("{0} bytes", m_msg == null ? 0 : m_msg.Length);
			str += "]";
			return str;
		}
	}

	// NetCmdGameDebugPause

	public class NetCmdGameDebugPause : DataPacket
	{
		public const int State_Running = 0;
		public const int State_SingleStep = 1;
		public const int State_Paused = 2;
		public int m_state;

		public override byte GetCommandId()
		{
			return 121;
		}

		public override void Exec(INetCmdExec e)
		{
		}

		public override void Deserialize(BinaryReader r)
		{
			m_state = r.ReadInt32();
		}

		protected override void Serialize(BinaryWriter w)
		{
			w.Write(m_state);
		}

		public override string ToString()
		{
			string str = "NetCmdGameDebugPause";
			str += ": State=[";
			str += String.Format("{0}", m_state);
			str += "]";
			return str;
		}
	}
}
