/*
 * Defines the binary commands exchanged with the server, one DataPacket subclass per command. Each
 * class returns a fixed command id from GetCommandId, writes its fields in Serialize and reads
 * them back in Deserialize in the same order, so the statement order in those two methods is the
 * byte layout on the wire. Exec either passes the decoded object to the matching On... method of
 * an INetCmdExec or does nothing. Strings, blobs, variable-length counts and game messages go
 * through helpers inherited from DataPacket. ToString renders each command as a bracketed field
 * list for logging.
 */
using System;
using System.IO;

namespace MinoMex.Server
{
	/// <summary>
	/// Carries a stat type id and a signed int delta. The payload is two 32-bit ints, which
	/// BinaryWriter writes little-endian, so it is 8 bytes in total.
	/// </summary>
	public class NetCmdUserStatChange : DataPacket
	{
		public int  m_typeId; 
		public int  m_delta; 

		public override byte GetCommandId ()
		{
			// Each class in this file returns a different id from GetCommandId. All ids fit the
			// unsigned byte range 0..255, including values above 127 such as 174 and 194.
			return 25;	// NetCmdUserStatChange
		}

		/// <summary>
		/// Exec is empty, so a received instance of this command reaches no INetCmdExec handler.
		/// </summary>
		public override void Exec (INetCmdExec e)
		{
		}

		/// <summary>
		/// Reads the two ints in the order Serialize writes them. Reordering either method alone
		/// would swap type id and delta on the receiving side.
		/// </summary>
		public override void Deserialize (BinaryReader r)
		{
			m_typeId = r.ReadInt32 ();
			m_delta = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_typeId);
			w.Write (m_delta);
		}

		public override string ToString ()
		{
			string ret = "NetCmdUserStatChange";
			// For m_typeId 3 and m_delta -2, ToString produces NetCmdUserStatChange: TypeId=[3],
			// Delta=[-2].
			ret += ": TypeId=["; ret += string.Format ("{0}", m_typeId); ret += "]";
			ret += ", Delta=["; ret += string.Format ("{0}", m_delta); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Describes one inventory slot as an index, a type id, a count and a property string.
	/// NetCmdInventoryChange has the same field shapes, but only this class dispatches to a handler
	/// in Exec.
	/// </summary>
	public class NetCmdInventoryReply : DataPacket
	{
		public int  m_index; 
		public int  m_typeId; 
		public int  m_count; 
		public string  m_prop; 

		public override byte GetCommandId ()
		{
			return 49;	// NetCmdInventoryReply
		}

		public override void Exec (INetCmdExec e)
		{
			// The handler receives this object as it is, so its fields hold whatever Deserialize
			// last read into them.
			e.OnNetCmdInventoryReply (this);
		}
		public override void Deserialize (BinaryReader r)
		{
			// The three 4-byte ints take 12 bytes ahead of the property string. The string
			// therefore starts at offset 12 of the payload.
			m_index = r.ReadInt32 ();
			m_typeId = r.ReadInt32 ();
			m_count = r.ReadInt32 ();
			m_prop = ReadUtf8 (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_index);
			w.Write (m_typeId);
			w.Write (m_count);
			WriteUtf8 (w, m_prop);
		}

		public override string ToString ()
		{
			string ret = "NetCmdInventoryReply";
			ret += ": Index=["; ret += string.Format ("{0}", m_index); ret += "]";
			ret += ", TypeId=["; ret += string.Format ("{0}", m_typeId); ret += "]";
			ret += ", Count=["; ret += string.Format ("{0}", m_count); ret += "]";
			// m_prop is appended directly, and C# concatenation treats a null string as empty, so
			// a null property logs as Prop=[].
			ret += ", Prop=["; ret += m_prop; ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Has the same byte layout as NetCmdInventoryReply, but the third int is named as a count
	/// delta instead of an absolute count. The two commands are distinguished only by their ids, 50
	/// and 49.
	/// </summary>
	public class NetCmdInventoryChange : DataPacket
	{
		public int  m_index; 
		public int  m_typeId; 
		public int  m_deltaCount; 
		public string  m_prop; 

		public override byte GetCommandId ()
		{
			return 50;	// NetCmdInventoryChange
		}

		/// <summary>
		/// Exec does nothing for this command.
		/// </summary>
		public override void Exec (INetCmdExec e)
		{
		}
		public override void Deserialize (BinaryReader r)
		{
			m_index = r.ReadInt32 ();
			m_typeId = r.ReadInt32 ();
			m_deltaCount = r.ReadInt32 ();
			m_prop = ReadUtf8 (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_index);
			w.Write (m_typeId);
			w.Write (m_deltaCount);
			WriteUtf8 (w, m_prop);
		}

		public override string ToString ()
		{
			string ret = "NetCmdInventoryChange";
			ret += ": Index=["; ret += string.Format ("{0}", m_index); ret += "]";
			ret += ", TypeId=["; ret += string.Format ("{0}", m_typeId); ret += "]";
			ret += ", DeltaCount=["; ret += string.Format ("{0}", m_deltaCount); ret += "]";
			ret += ", Prop=["; ret += m_prop; ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries no fields, so the command id by itself is the whole message. Serialize writes no
	/// payload bytes and Deserialize consumes none.
	/// </summary>
	public class NetCmdInventory : DataPacket
	{

		public override byte GetCommandId ()
		{
			return 48;	// NetCmdInventory
		}

		public override void Exec (INetCmdExec e)
		{
		}
		public override void Deserialize (BinaryReader r)
		{
		}

		protected override void Serialize (BinaryWriter w)
		{
		}

		public override string ToString ()
		{
			string ret = "NetCmdInventory";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries a single int state in 4 bytes, the same shape as NetCmdGameDebugPause with id 121,
	/// which defines State_ constants for its own m_state.
	/// </summary>
	public class NetCmdGameDebugPauseReply : DataPacket
	{
		public int  m_state; 

		public override byte GetCommandId ()
		{
			return 122;	// NetCmdGameDebugPauseReply
		}

		public override void Exec (INetCmdExec e)
		{
			// This reply is handed to the INetCmdExec handler. The request form,
			// NetCmdGameDebugPause, has an empty Exec.
			e.OnNetCmdGameDebugPauseReply (this);
		}
		public override void Deserialize (BinaryReader r)
		{
			m_state = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_state);
		}

		public override string ToString ()
		{
			string ret = "NetCmdGameDebugPauseReply";
			ret += ": State=["; ret += string.Format ("{0}", m_state); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries a mode byte followed by two int keys, 9 bytes in all.
	/// </summary>
	public class NetCmdClanLock : DataPacket
	{
		/// <summary>
		/// These are int constants with values 0, 1 and 2, and all fit in a byte. Storing one in
		/// the byte field m_mode therefore needs an explicit cast but loses nothing.
		/// </summary>
		public const int  Test = 0; 
		public const int  Acquire = 1; 
		public const int  Release = 2; 
		public byte  m_mode; 
		public int  m_key; 
		public int  m_key2; 

		public override byte GetCommandId ()
		{
			return 174;	// NetCmdClanLock
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			// ReadByte consumes exactly one byte, matching the Write(byte) overload that Serialize
			// selects because m_mode is declared byte. Declaring it int would move both keys three
			// bytes later in the payload.
			m_mode = r.ReadByte ();
			m_key = r.ReadInt32 ();
			m_key2 = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_mode);
			w.Write (m_key);
			w.Write (m_key2);
		}

		public override string ToString ()
		{
			string ret = "NetCmdClanLock";
			ret += ": Mode=["; ret += string.Format ("{0}", m_mode); ret += "]";
			ret += ", Key=["; ret += string.Format ("{0}", m_key); ret += "]";
			ret += ", Key2=["; ret += string.Format ("{0}", m_key2); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends a clan id and then a blob key, 8 bytes. NetCmdUserBlob has the same two-int shape with
	/// a user id in the first position.
	/// </summary>
	public class NetCmdClanBlob : DataPacket
	{
		public int  m_clanId; 
		public int  m_blobKey; 

		public override byte GetCommandId ()
		{
			return 184;	// NetCmdClanBlob
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_clanId = r.ReadInt32 ();
			m_blobKey = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_clanId);
			w.Write (m_blobKey);
		}

		public override string ToString ()
		{
			string ret = "NetCmdClanBlob";
			ret += ": ClanId=["; ret += string.Format ("{0}", m_clanId); ret += "]";
			ret += ", BlobKey=["; ret += string.Format ("{0}", m_blobKey); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries a room id followed by a byte blob that is written and read through the inherited
	/// WriteBlob and ReadBlob helpers.
	/// </summary>
	public class NetCmdChatOptionsChange : DataPacket
	{
		public int  m_roomId; 
		public byte[]  m_options; 

		public override byte GetCommandId ()
		{
			return 76;	// NetCmdChatOptionsChange
		}

		public override void Exec (INetCmdExec e)
		{
		}
		public override void Deserialize (BinaryReader r)
		{
			m_roomId = r.ReadInt32 ();
			m_options = ReadBlob (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_roomId);
			WriteBlob (w, m_options);
		}

		public override string ToString ()
		{
			string ret = "NetCmdChatOptionsChange";
			ret += ": RoomId=["; ret += string.Format ("{0}", m_roomId); ret += "]";
			// Only the blob length is logged, never its contents, and a null blob prints as 0
			// bytes instead of throwing.
			ret += ", Options=["; ret += string.Format ("{0} bytes", m_options == null ? 0 : m_options.Length); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Returns a page of rankings. It sends a stat type, a one-byte duration and an offset, then
	/// three arrays, each prefixed by its own varint element count, so the three lengths travel
	/// independently.
	/// </summary>
	public class NetCmdStatRankingsReply : DataPacket
	{
		public int  m_typeId; 
		public byte  m_duration; 
		public int  m_offset; 
		public int[]  m_value; 
		public int[]  m_userId; 
		public string[]  m_username; 

		public override byte GetCommandId ()
		{
			return 11;	// NetCmdStatRankingsReply
		}

		public override void Exec (INetCmdExec e)
		{
			e.OnNetCmdStatRankingsReply (this);
		}
		public override void Deserialize (BinaryReader r)
		{
			m_typeId = r.ReadInt32 ();
			m_duration = r.ReadByte ();
			m_offset = r.ReadInt32 ();
			// Each array is allocated from a count that ReadCount has checked before any element
			// is read. The 4 passed in is the byte size of one int element.
			m_value = new int[ReadCount (r, 4)];
			for (int i=0; i<m_value.Length; i++) {
				m_value[i] = r.ReadInt32 ();
			}
			// The user id array is read right after the last value element, so a wrong count for
			// m_value misaligns everything after it.
			m_userId = new int[ReadCount (r, 4)];
			for (int i=0; i<m_userId.Length; i++) {
				m_userId[i] = r.ReadInt32 ();
			}
			// Strings are given a minimum element size of 1. On a seekable stream, this allows at
			// most one string per remaining byte.
			m_username = new string[ReadCount (r, 1)];
			for (int i=0; i<m_username.Length; i++) {
				m_username[i] = ReadUtf8 (r);
			}
		}

		/// <summary>
		/// Checks a varint element count before it becomes an array length. A negative count, or
		/// one above int.MaxValue, throws InvalidDataException. On a seekable stream it also throws
		/// EndOfStreamException when the remaining bytes cannot hold n elements of minElementSize.
		/// For example, with 10 bytes left and size 4, 10/4 = 2, so a count of 3 is rejected.
		/// Non-seekable streams skip this second check.
		/// </summary>
		private int ReadCount (BinaryReader r, int minElementSize)
		{
			long n = ReadVarInt (r);
			if (n < 0 || n > int.MaxValue) {
				throw new InvalidDataException ("Invalid element count");
			}
			// Integer division rounds the capacity down, so a trailing partial element never
			// counts toward it. For example, 7 bytes left with size 4 allows only one int.
			if (r.BaseStream.CanSeek && n > (r.BaseStream.Length - r.BaseStream.Position) / minElementSize) {
				throw new EndOfStreamException ();
			}
			// The cast cannot overflow, because the range check above already rejected anything
			// above int.MaxValue.
			return (int)n;
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_typeId);
			w.Write (m_duration);
			w.Write (m_offset);
			// A null array is written as count 0 with no elements. After a round trip, the
			// receiver therefore gets an empty array, not null.
			WriteVarInt (w, m_value == null ? 0 : m_value.Length);
			if (m_value != null) {
				for (int i=0; i<m_value.Length; i++) {
					w.Write (m_value[i]);
				}
			}
			WriteVarInt (w, m_userId == null ? 0 : m_userId.Length);
			if (m_userId != null) {
				for (int i=0; i<m_userId.Length; i++) {
					w.Write (m_userId[i]);
				}
			}
			// Usernames are written one after another through WriteUtf8, with no per-element
			// framing beyond what that helper writes itself.
			WriteVarInt (w, m_username == null ? 0 : m_username.Length);
			if (m_username != null) {
				for (int i=0; i<m_username.Length; i++) {
					WriteUtf8 (w, m_username[i]);
				}
			}
		}

		public override string ToString ()
		{
			string ret = "NetCmdStatRankingsReply";
			ret += ": TypeId=["; ret += string.Format ("{0}", m_typeId); ret += "]";
			ret += ", Duration=["; ret += string.Format ("{0}", m_duration); ret += "]";
			ret += ", Offset=["; ret += string.Format ("{0}", m_offset); ret += "]";
			ret += ", Value=[";
			// Arrays print as index:value pairs separated by commas, with no comma before the
			// first. For example, {100, 90} gives Value=[0:100,1:90], and a null array gives
			// Value=[].
			for (int i=0; i<(m_value == null ? 0 : m_value.Length); i++) {
						if (i != 0) {
							ret += ",";
						}
				ret += string.Format ("{0}:", i); ret += string.Format ("{0}", m_value[i]);
			}
			ret += "]";
			ret += ", UserId=[";
			for (int i=0; i<(m_userId == null ? 0 : m_userId.Length); i++) {
						if (i != 0) {
							ret += ",";
						}
				ret += string.Format ("{0}:", i); ret += string.Format ("{0}", m_userId[i]);
			}
			ret += "]";
			ret += ", Username=[";
			for (int i=0; i<(m_username == null ? 0 : m_username.Length); i++) {
						if (i != 0) {
							ret += ",";
						}
				ret += string.Format ("{0}:", i); ret += m_username[i];
			}
			ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries mail metadata: a mail id, sender name and sender id, a reply-for id, a date, a type,
	/// a status, and a header blob at the end. No body field is part of this command.
	/// </summary>
	public class NetCmdMailInfo : DataPacket
	{
		/// <summary>
		/// The Status_ values are ints like m_status. Status_Deleted is -1, outside the run 0..3 of
		/// the others, and an int field can hold it.
		/// </summary>
		public const int  Status_Unread = 0; 
		public const int  Status_Read = 1; 
		public const int  Status_Replied = 2; 
		public const int  Status_Timeout = 3; 
		public const int  Status_Deleted = -1; 
		public string  m_mailId; 
		public string  m_sender; 
		public int  m_senderId; 
		public string  m_replyForId; 
		public int  m_date; 
		public int  m_type; 
		public int  m_status; 
		public byte[]  m_header; 

		public override byte GetCommandId ()
		{
			return 144;	// NetCmdMailInfo
		}

		public override void Exec (INetCmdExec e)
		{
			e.OnNetCmdMailInfo (this);
		}
		public override void Deserialize (BinaryReader r)
		{
			// The order here is the layout. Two strings come first, the sender id sits between
			// them and the reply-for id string, and the header blob is read last.
			m_mailId = ReadUtf8 (r);
			m_sender = ReadUtf8 (r);
			m_senderId = r.ReadInt32 ();
			m_replyForId = ReadUtf8 (r);
			m_date = r.ReadInt32 ();
			m_type = r.ReadInt32 ();
			m_status = r.ReadInt32 ();
			m_header = ReadBlob (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			WriteUtf8 (w, m_mailId);
			WriteUtf8 (w, m_sender);
			w.Write (m_senderId);
			WriteUtf8 (w, m_replyForId);
			w.Write (m_date);
			w.Write (m_type);
			w.Write (m_status);
			WriteBlob (w, m_header);
		}

		public override string ToString ()
		{
			string ret = "NetCmdMailInfo";
			ret += ": MailId=["; ret += m_mailId; ret += "]";
			ret += ", Sender=["; ret += m_sender; ret += "]";
			ret += ", SenderId=["; ret += string.Format ("{0}", m_senderId); ret += "]";
			ret += ", ReplyForId=["; ret += m_replyForId; ret += "]";
			ret += ", Date=["; ret += string.Format ("{0}", m_date); ret += "]";
			ret += ", Type=["; ret += string.Format ("{0}", m_type); ret += "]";
			ret += ", Status=["; ret += string.Format ("{0}", m_status); ret += "]";
			// Only the header length is logged, and a null header prints as 0 bytes.
			ret += ", Header=["; ret += string.Format ("{0} bytes", m_header == null ? 0 : m_header.Length); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends five ints, 20 bytes: a two-part property key, a delta, and min and max values.
	/// NetCmdClanIntChange uses an identical layout under id 180.
	/// </summary>
	public class NetCmdGlobalIntChange : DataPacket
	{
		public int  m_propKey; 
		public int  m_propKey2; 
		public int  m_delta; 
		public int  m_min; 
		public int  m_max; 

		public override byte GetCommandId ()
		{
			return 132;	// NetCmdGlobalIntChange
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_propKey = r.ReadInt32 ();
			m_propKey2 = r.ReadInt32 ();
			m_delta = r.ReadInt32 ();
			m_min = r.ReadInt32 ();
			m_max = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_propKey);
			w.Write (m_propKey2);
			w.Write (m_delta);
			w.Write (m_min);
			w.Write (m_max);
		}

		public override string ToString ()
		{
			string ret = "NetCmdGlobalIntChange";
			ret += ": PropKey=["; ret += string.Format ("{0}", m_propKey); ret += "]";
			ret += ", PropKey2=["; ret += string.Format ("{0}", m_propKey2); ret += "]";
			ret += ", Delta=["; ret += string.Format ("{0}", m_delta); ret += "]";
			ret += ", Min=["; ret += string.Format ("{0}", m_min); ret += "]";
			ret += ", Max=["; ret += string.Format ("{0}", m_max); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries a single user id, 4 bytes, and Exec does nothing with it.
	/// </summary>
	public class NetCmdClanJoin : DataPacket
	{
		public int  m_userId; 

		public override byte GetCommandId ()
		{
			return 164;	// NetCmdClanJoin
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_userId = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_userId);
		}

		public override string ToString ()
		{
			string ret = "NetCmdClanJoin";
			ret += ": UserId=["; ret += string.Format ("{0}", m_userId); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends four ints, 16 bytes: shop list, index, type id and count delta. Because m_deltaCount
	/// is a signed int, it can carry negative values.
	/// </summary>
	public class NetCmdShopListBuySell : DataPacket
	{
		public int  m_shopList; 
		public int  m_index; 
		public int  m_typeId; 
		public int  m_deltaCount; 

		public override byte GetCommandId ()
		{
			return 40;	// NetCmdShopListBuySell
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_shopList = r.ReadInt32 ();
			m_index = r.ReadInt32 ();
			m_typeId = r.ReadInt32 ();
			m_deltaCount = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_shopList);
			w.Write (m_index);
			w.Write (m_typeId);
			w.Write (m_deltaCount);
		}

		public override string ToString ()
		{
			string ret = "NetCmdShopListBuySell";
			ret += ": ShopList=["; ret += string.Format ("{0}", m_shopList); ret += "]";
			ret += ", Index=["; ret += string.Format ("{0}", m_index); ret += "]";
			ret += ", TypeId=["; ret += string.Format ("{0}", m_typeId); ret += "]";
			ret += ", DeltaCount=["; ret += string.Format ("{0}", m_deltaCount); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends a mail. The receiver id array comes right after the mail id, so its varint count is
	/// the second item on the wire. The header and body follow as two separate blobs at the end.
	/// </summary>
	public class NetCmdMailSend : DataPacket
	{
		public string  m_mailId; 
		public int[]  m_receiverId; 
		public string  m_replyForId; 
		public int  m_timeout; 
		public int  m_timeoutReply; 
		public int  m_type; 
		public byte[]  m_header; 
		public byte[]  m_body; 

		public override byte GetCommandId ()
		{
			return 145;	// NetCmdMailSend
		}

		public override void Exec (INetCmdExec e)
		{
		}
		public override void Deserialize (BinaryReader r)
		{
			m_mailId = ReadUtf8 (r);
			// Receiver ids are 4-byte ints, so the count check uses a minimum element size of 4.
			m_receiverId = new int[ReadCount (r, 4)];
			for (int i=0; i<m_receiverId.Length; i++) {
				m_receiverId[i] = r.ReadInt32 ();
			}
			m_replyForId = ReadUtf8 (r);
			m_timeout = r.ReadInt32 ();
			m_timeoutReply = r.ReadInt32 ();
			m_type = r.ReadInt32 ();
			m_header = ReadBlob (r);
			m_body = ReadBlob (r);
		}

		/// <summary>
		/// Applies the same validation as the copy in NetCmdStatRankingsReply. Each of the three
		/// array-bearing classes in this file keeps its own private copy, so changing the rule
		/// means editing all three. For example, a count of 5 with 12 bytes left gives 12/4 = 3,
		/// and the call throws EndOfStreamException.
		/// </summary>
		private int ReadCount (BinaryReader r, int minElementSize)
		{
			long n = ReadVarInt (r);
			if (n < 0 || n > int.MaxValue) {
				throw new InvalidDataException ("Invalid element count");
			}
			if (r.BaseStream.CanSeek && n > (r.BaseStream.Length - r.BaseStream.Position) / minElementSize) {
				throw new EndOfStreamException ();
			}
			return (int)n;
		}

		protected override void Serialize (BinaryWriter w)
		{
			WriteUtf8 (w, m_mailId);
			// A null receiver array becomes count 0, and no ids follow it.
			WriteVarInt (w, m_receiverId == null ? 0 : m_receiverId.Length);
			if (m_receiverId != null) {
				for (int i=0; i<m_receiverId.Length; i++) {
					w.Write (m_receiverId[i]);
				}
			}
			WriteUtf8 (w, m_replyForId);
			w.Write (m_timeout);
			w.Write (m_timeoutReply);
			w.Write (m_type);
			WriteBlob (w, m_header);
			WriteBlob (w, m_body);
		}

		public override string ToString ()
		{
			string ret = "NetCmdMailSend";
			ret += ": MailId=["; ret += m_mailId; ret += "]";
			ret += ", ReceiverId=[";
			for (int i=0; i<(m_receiverId == null ? 0 : m_receiverId.Length); i++) {
						if (i != 0) {
							ret += ",";
						}
				// Receivers log as index:id pairs. For example, ids 42 and 7 give
				// ReceiverId=[0:42,1:7].
				ret += string.Format ("{0}:", i); ret += string.Format ("{0}", m_receiverId[i]);
			}
			ret += "]";
			ret += ", ReplyForId=["; ret += m_replyForId; ret += "]";
			ret += ", Timeout=["; ret += string.Format ("{0}", m_timeout); ret += "]";
			ret += ", TimeoutReply=["; ret += string.Format ("{0}", m_timeoutReply); ret += "]";
			ret += ", Type=["; ret += string.Format ("{0}", m_type); ret += "]";
			ret += ", Header=["; ret += string.Format ("{0} bytes", m_header == null ? 0 : m_header.Length); ret += "]";
			ret += ", Body=["; ret += string.Format ("{0} bytes", m_body == null ? 0 : m_body.Length); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Wraps a single player info blob and nothing else.
	/// </summary>
	public class NetCmdGameUserChangeInfo : DataPacket
	{
		public byte[]  m_playerInfo; 

		public override byte GetCommandId ()
		{
			return 115;	// NetCmdGameUserChangeInfo
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_playerInfo = ReadBlob (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			WriteBlob (w, m_playerInfo);
		}

		public override string ToString ()
		{
			string ret = "NetCmdGameUserChangeInfo";
			ret += ": PlayerInfo=["; ret += string.Format ("{0} bytes", m_playerInfo == null ? 0 : m_playerInfo.Length); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends a frame number, a piece byte, an int crc, two percent bytes and two blobs, in that
	/// order. The fixed part is 4+1+4+1+1 = 11 bytes before the first blob starts.
	/// </summary>
	public class NetCmdGameStateReply : DataPacket
	{
		public int  m_frame; 
		public byte  m_piece; 
		public int  m_crc; 
		public byte  m_fromPercent; 
		public byte  m_toPercent; 
		public byte[]  m_data; 
		public byte[]  m_clientData; 

		public override byte GetCommandId ()
		{
			return 104;	// NetCmdGameStateReply
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_frame = r.ReadInt32 ();
			m_piece = r.ReadByte ();
			m_crc = r.ReadInt32 ();
			// Both percent fields are bytes, so each is limited to 0..255 by its type.
			m_fromPercent = r.ReadByte ();
			m_toPercent = r.ReadByte ();
			m_data = ReadBlob (r);
			// The client data blob is read immediately after the data blob, so the two blob
			// encodings must agree on where the first one ends.
			m_clientData = ReadBlob (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_frame);
			w.Write (m_piece);
			w.Write (m_crc);
			w.Write (m_fromPercent);
			w.Write (m_toPercent);
			WriteBlob (w, m_data);
			WriteBlob (w, m_clientData);
		}

		public override string ToString ()
		{
			string ret = "NetCmdGameStateReply";
			ret += ": Frame=["; ret += string.Format ("{0}", m_frame); ret += "]";
			ret += ", Piece=["; ret += string.Format ("{0}", m_piece); ret += "]";
			ret += ", Crc=["; ret += string.Format ("{0}", m_crc); ret += "]";
			ret += ", FromPercent=["; ret += string.Format ("{0}", m_fromPercent); ret += "]";
			ret += ", ToPercent=["; ret += string.Format ("{0}", m_toPercent); ret += "]";
			ret += ", Data=["; ret += string.Format ("{0} bytes", m_data == null ? 0 : m_data.Length); ret += "]";
			ret += ", ClientData=["; ret += string.Format ("{0} bytes", m_clientData == null ? 0 : m_clientData.Length); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// The payload is a single stage byte.
	/// </summary>
	public class NetCmdGameStageVote : DataPacket
	{
		public byte  m_stage; 

		public override byte GetCommandId ()
		{
			return 120;	// NetCmdGameStageVote
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_stage = r.ReadByte ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_stage);
		}

		public override string ToString ()
		{
			string ret = "NetCmdGameStageVote";
			ret += ": Stage=["; ret += string.Format ("{0}", m_stage); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Has an empty payload, yet Exec still passes the command to its handler, so receiving the id
	/// alone triggers OnNetCmdGameLeaveReply.
	/// </summary>
	public class NetCmdGameLeaveReply : DataPacket
	{

		public override byte GetCommandId ()
		{
			return 111;	// NetCmdGameLeaveReply
		}

		public override void Exec (INetCmdExec e)
		{
			e.OnNetCmdGameLeaveReply (this);
		}
		public override void Deserialize (BinaryReader r)
		{
		}

		protected override void Serialize (BinaryWriter w)
		{
		}

		public override string ToString ()
		{
			string ret = "NetCmdGameLeaveReply";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	public class NetCmdGameKick : DataPacket
	{
		/// <summary>
		/// These int constants, 1 to 3, fit the byte m_reason. No constant is named for 0, which is
		/// the value m_reason holds on a new instance.
		/// </summary>
		public const int  Desync = 1; 
		public const int  TooSlow = 2; 
		public const int  Cheat = 3; 
		public int  m_userId; 
		public int  m_onFrame; 
		public byte  m_reason; 

		public override byte GetCommandId ()
		{
			return 112;	// NetCmdGameKick
		}

		public override void Exec (INetCmdExec e)
		{
			e.OnNetCmdGameKick (this);
		}

		public override void Deserialize (BinaryReader r)
		{
			// The layout is user id, then frame, then one reason byte, 9 bytes in total.
			m_userId = r.ReadInt32 ();
			m_onFrame = r.ReadInt32 ();
			m_reason = r.ReadByte ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_userId);
			w.Write (m_onFrame);
			w.Write (m_reason);
		}

		public override string ToString ()
		{
			string ret = "NetCmdGameKick";
			ret += ": UserId=["; ret += string.Format ("{0}", m_userId); ret += "]";
			ret += ", OnFrame=["; ret += string.Format ("{0}", m_onFrame); ret += "]";
			ret += ", Reason=["; ret += string.Format ("{0}", m_reason); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends a clan name and id followed by two int arrays, each with its own count. Deserialize
	/// does not require the two lengths to be equal.
	/// </summary>
	public class NetCmdClanQueryReply : DataPacket
	{
		public string  m_clanname; 
		public int  m_clanId; 
		public int[]  m_userId; 
		public int[]  m_money; 

		public override byte GetCommandId ()
		{
			return 194;	// NetCmdClanQueryReply
		}

		public override void Exec (INetCmdExec e)
		{
			e.OnNetCmdClanQueryReply (this);
		}
		public override void Deserialize (BinaryReader r)
		{
			m_clanname = ReadUtf8 (r);
			m_clanId = r.ReadInt32 ();
			// Both arrays pass through ReadCount with element size 4 before they are allocated.
			m_userId = new int[ReadCount (r, 4)];
			for (int i=0; i<m_userId.Length; i++) {
				m_userId[i] = r.ReadInt32 ();
			}
			m_money = new int[ReadCount (r, 4)];
			for (int i=0; i<m_money.Length; i++) {
				m_money[i] = r.ReadInt32 ();
			}
		}

		private int ReadCount (BinaryReader r, int minElementSize)
		{
			long n = ReadVarInt (r);
			if (n < 0 || n > int.MaxValue) {
				throw new InvalidDataException ("Invalid element count");
			}
			if (r.BaseStream.CanSeek && n > (r.BaseStream.Length - r.BaseStream.Position) / minElementSize) {
				throw new EndOfStreamException ();
			}
			return (int)n;
		}

		protected override void Serialize (BinaryWriter w)
		{
			WriteUtf8 (w, m_clanname);
			w.Write (m_clanId);
			WriteVarInt (w, m_userId == null ? 0 : m_userId.Length);
			if (m_userId != null) {
				for (int i=0; i<m_userId.Length; i++) {
					w.Write (m_userId[i]);
				}
			}
			// A null money array is written as count 0, independently of the user id array.
			WriteVarInt (w, m_money == null ? 0 : m_money.Length);
			if (m_money != null) {
				for (int i=0; i<m_money.Length; i++) {
					w.Write (m_money[i]);
				}
			}
		}

		public override string ToString ()
		{
			string ret = "NetCmdClanQueryReply";
			ret += ": Clanname=["; ret += m_clanname; ret += "]";
			ret += ", ClanId=["; ret += string.Format ("{0}", m_clanId); ret += "]";
			ret += ", UserId=[";
			for (int i=0; i<(m_userId == null ? 0 : m_userId.Length); i++) {
						if (i != 0) {
							ret += ",";
						}
				ret += string.Format ("{0}:", i); ret += string.Format ("{0}", m_userId[i]);
			}
			ret += "]";
			ret += ", Money=[";
			// Money entries log as index:value pairs, just like the user ids above.
			for (int i=0; i<(m_money == null ? 0 : m_money.Length); i++) {
						if (i != 0) {
							ret += ",";
						}
				ret += string.Format ("{0}:", i); ret += string.Format ("{0}", m_money[i]);
			}
			ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Uses the same five-int layout as NetCmdGlobalIntChange. Only the command id, 180 against
	/// 132, tells them apart.
	/// </summary>
	public class NetCmdClanIntChange : DataPacket
	{
		public int  m_propKey; 
		public int  m_propKey2; 
		public int  m_delta; 
		public int  m_min; 
		public int  m_max; 

		public override byte GetCommandId ()
		{
			return 180;	// NetCmdClanIntChange
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_propKey = r.ReadInt32 ();
			m_propKey2 = r.ReadInt32 ();
			m_delta = r.ReadInt32 ();
			m_min = r.ReadInt32 ();
			m_max = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_propKey);
			w.Write (m_propKey2);
			w.Write (m_delta);
			w.Write (m_min);
			w.Write (m_max);
		}

		public override string ToString ()
		{
			string ret = "NetCmdClanIntChange";
			ret += ": PropKey=["; ret += string.Format ("{0}", m_propKey); ret += "]";
			ret += ", PropKey2=["; ret += string.Format ("{0}", m_propKey2); ret += "]";
			ret += ", Delta=["; ret += string.Format ("{0}", m_delta); ret += "]";
			ret += ", Min=["; ret += string.Format ("{0}", m_min); ret += "]";
			ret += ", Max=["; ret += string.Format ("{0}", m_max); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Carries only a room id, 4 bytes.
	/// </summary>
	public class NetCmdChatRoomLeave : DataPacket
	{
		public int  m_roomId; 

		public override byte GetCommandId ()
		{
			return 70;	// NetCmdChatRoomLeave
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_roomId = r.ReadInt32 ();
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_roomId);
		}

		public override string ToString ()
		{
			string ret = "NetCmdChatRoomLeave";
			ret += ": RoomId=["; ret += string.Format ("{0}", m_roomId); ret += "]";
			return ret;
		}
	}

}
namespace MinoMex.Server
{
	/// <summary>
	/// Sends a room id, a password string and an options blob. The blob is handled with the same
	/// helpers as NetCmdChatOptionsChange.
	/// </summary>
	public class NetCmdChatRoomJoin : DataPacket
	{
		public int  m_roomId; 
		public string  m_password; 
		public byte[]  m_options; 

		public override byte GetCommandId ()
		{
			return 68;	// NetCmdChatRoomJoin
		}

		public override void Exec (INetCmdExec e)
		{
		}

		public override void Deserialize (BinaryReader r)
		{
			m_roomId = r.ReadInt32 ();
			m_password = ReadUtf8 (r);
			m_options = ReadBlob (r);
		}

		protected override void Serialize (BinaryWriter w)
		{
			w.Write (m_roomId);
			WriteUtf8 (w, m_password);
			WriteBlob (w, m_options);
		}

		public override string ToString ()
		{
			string ret = "NetCmdChatRoomJoin";
			ret += ": RoomId=["; ret += string.Format ("{0}", m_roomId); ret += "]";
			// The password is masked in the log. Any non-empty value prints as ***, while null or
			// empty prints nothing, so the log shows only whether a password was set.
			ret += ", Password=["; ret += string.IsNullOrEmpty (m_password) ? "" : "***"; ret += "]";
			ret += ", Options=["; ret += string.Format ("{0} bytes", m_options == null ? 0 : m_options.Length); ret += "]";
			return ret;
		}
	}

}

namespace MinoMex.Server
{
	// NetCmdChatRoomInfoRequest

	public class NetCmdChatRoomInfoRequest : DataPacket
	{
		/// <summary>
		/// This single byte is the whole payload of the command, and any of its 256 values passes
		/// through unchanged.
		/// </summary>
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
		/// <summary>
		/// The command carries a room id, a password, two 16-bit limits and two more strings.
		/// </summary>
		public int m_roomId;
		public string m_password;
		/// <summary>
		/// This field is a short, so it takes 2 bytes on the wire and can only hold -32768..32767.
		/// </summary>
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
			// ReadInt16 must pair with the Write(short) overload in Serialize. If either limit
			// became an int, the strings after it would be read two bytes off.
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
		/// <summary>
		/// Carries a reward id, a user id and a username, and Exec passes the command to its
		/// handler.
		/// </summary>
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
		/// <summary>
		/// The command carries two int arrays, one for online user ids and one for offline user
		/// ids, each prefixed by a varint count.
		/// </summary>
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
			// The varint count becomes the array length directly, and that many 4-byte ints are
			// then read.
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
			// A null array is written as count 0, so it comes back as an empty array.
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
				// Entries log as index:value pairs. For example, online ids 5 and 9 give
				// Online=[0:5,1:9].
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
		/// <summary>
		/// The username comes first on the wire, and the 4-byte user id follows it.
		/// </summary>
		public string m_username;
		public int m_userId;

		public override byte GetCommandId()
		{
			return 20;
		}

		/// <summary>
		/// Exec does nothing for this command.
		/// </summary>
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

	// NetCmdGameItemDrop

	public class NetCmdGameItemDrop : DataPacket
	{
		/// <summary>
		/// Sends two ints, m_index and m_nextTo, 8 bytes.
		/// </summary>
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
		/// <summary>
		/// A single frame number, which Exec passes to OnNetCmdGameFrame.
		/// </summary>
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
		/// <summary>
		/// Sends two strings first, then the limit and the query id as 4-byte ints.
		/// </summary>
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
		/// <summary>
		/// Places a user id in front of the two keys that NetCmdClanLock also sends, 12 bytes in
		/// total. No mode byte is part of this reply.
		/// </summary>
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
		/// <summary>
		/// These are int constants 0 to 2. Both m_type and m_result are bytes, so either one can
		/// hold these values after a cast.
		/// </summary>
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
			// The room id comes first, followed by two single bytes, 6 bytes in total.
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
		/// <summary>
		/// This command has no fields. Serialize writes nothing, and the handler is reached through
		/// Exec on the command alone.
		/// </summary>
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
			return "NetCmdChatAutoMatchAbortReply";
		}
	}

	// NetCmdUserStatReply

	public class NetCmdUserStatReply : DataPacket
	{
		/// <summary>
		/// The layout is user id, type id, a one-byte duration and a value, 4+4+1+4 = 13 bytes. The
		/// duration has the same byte type as in NetCmdStatRankingsReply.
		/// </summary>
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
		/// <summary>
		/// A single flag byte; any of its 256 values is sent unchanged.
		/// </summary>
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
		/// <summary>
		/// Sends a user id and a blob key, 8 bytes, in the same order as NetCmdClanBlob.
		/// </summary>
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
		/// <summary>
		/// This command has no payload, and its Exec does nothing.
		/// </summary>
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
			return "NetCmdServerTime";
		}
	}

	// NetCmdMailText

	public class NetCmdMailText : DataPacket
	{
		/// <summary>
		/// Only the mail id string is sent.
		/// </summary>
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
		/// <summary>
		/// Sends a two-part int key followed by a string value.
		/// </summary>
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
		/// <summary>
		/// These are range markers. The values 180..194 span Msg_PlayerLeft through
		/// Msg_ItemConsume, and 195..199 span Msg_PlayerPreJoin and Msg_CrcOther. Every value fits
		/// the byte field m_type.
		/// </summary>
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
		/// <summary>
		/// The player field is a single byte, so at most 256 distinct players can be addressed.
		/// </summary>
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
			// The message body uses the inherited ReadGameMsg helper rather than ReadBlob, so
			// Serialize must use the matching WriteGameMsg for the byte counts to agree.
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
			// Only the message length is logged, and a null message prints as 0 bytes.
			str += String.Format("{0} bytes", m_msg == null ? 0 : m_msg.Length);
			str += "]";
			return str;
		}
	}

	// NetCmdGameDebugPause

	public class NetCmdGameDebugPause : DataPacket
	{
		/// <summary>
		/// These are int state values 0 to 2 for the int m_state. The request has an empty Exec,
		/// while the reply with id 122 has a handler.
		/// </summary>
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
			// The state travels as a full 4-byte int, matching the int field in
			// NetCmdGameDebugPauseReply.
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
