/*
 * Holds two counted arrays (Int16 values and strings) plus a short, two strings and a byte blob,
 * and converts them to and from a binary stream. Serialize writes each array as a variable-length
 * count followed by its elements, then the scalar fields. Deserialize reads them back in the same
 * order, sizing each array through ReadCount before filling it. Exec calls nothing, and the
 * INetCmdExec interface declared here has no method for this packet; it lists one callback per
 * packet type for other packets' Exec overrides.
 */
using System.IO;
namespace MinoMex.Server {
  public class NetCmdChatAutoMatch : DataPacket {
    /// <summary>
    /// Written and read with its own count, separate from m_stageQuery, so the two arrays may
    /// differ in length.
    /// </summary>
    public short[] m_stageTime;
    public string[] m_stageQuery;
    public short m_maxMatchUsers;
    public string m_roomOptions;
    /// <summary>
    /// Raw bytes handled by ReadBlob and WriteBlob; ToString reports only their count.
    /// </summary>
    public byte[] m_options;
    public string m_matchData;

    public override byte GetCommandId() {
      return 80;
    }

    /// <summary>
    /// Empty body: no INetCmdExec method is called for this packet.
    /// </summary>
    public override void Exec(INetCmdExec e) {
    }

    /// <summary>
    /// Reads a count and rejects it if it is negative or, on a seekable stream, if count times
    /// elementSize bytes would run past the end. For example, count 10 with elementSize 2 needs 20
    /// bytes, so it throws when only 15 remain. On a non-seekable stream only the negative check
    /// applies. Checking before allocation keeps a bad count from sizing an oversized array.
    /// </summary>
    private int ReadCount(BinaryReader r, int elementSize) {
      long count = ReadVarInt(r);
      Stream s = r.BaseStream;
      if (count < 0 || (s.CanSeek && count * elementSize > s.Length - s.Position)) {
        throw new EndOfStreamException("NetCmdChatAutoMatch: element count exceeds packet data");
      }
      return (int)count;
    }

    public override void Deserialize(BinaryReader r) {
      // elementSize 2 matches the two bytes ReadInt16 consumes per element.
      m_stageTime = new short[ReadCount(r, 2)];
      for (int i = 0; i < m_stageTime.Length; i++) {
        m_stageTime[i] = r.ReadInt16();
      }
      // elementSize 1 checks only one byte per string, since the space each string takes is not
      // fixed here.
      m_stageQuery = new string[ReadCount(r, 1)];
      for (int i = 0; i < m_stageQuery.Length; i++) {
        m_stageQuery[i] = ReadUtf8(r);
      }
      // The fixed fields follow the arrays; this order must match Serialize exactly or every later
      // field shifts.
      m_maxMatchUsers = r.ReadInt16();
      m_roomOptions = ReadUtf8(r);
      m_options = ReadBlob(r);
      m_matchData = ReadUtf8(r);
    }

    protected override void Serialize(BinaryWriter w) {
      // A null array is written as count 0 with no elements, so after a round trip it comes back
      // as an empty array rather than null.
      WriteVarInt(w, (m_stageTime == null) ? 0 : m_stageTime.Length);
      if (m_stageTime != null) {
        for (int i = 0; i < m_stageTime.Length; i++) {
          w.Write(m_stageTime[i]);
        }
      }
      WriteVarInt(w, (m_stageQuery == null) ? 0 : m_stageQuery.Length);
      if (m_stageQuery != null) {
        for (int i = 0; i < m_stageQuery.Length; i++) {
          WriteUtf8(w, m_stageQuery[i]);
        }
      }
      w.Write(m_maxMatchUsers);
      WriteUtf8(w, m_roomOptions);
      WriteBlob(w, m_options);
      WriteUtf8(w, m_matchData);
    }

    /// <summary>
    /// Builds a log line that lists array elements with their index, e.g. m_stageTime {30, 60}
    /// gives StageTime=[0:30,1:60]; a null array prints as [].
    /// </summary>
    public override string ToString() {
      string s = "NetCmdChatAutoMatch";
      s += ": StageTime=[";
      for (int i = 0; i < ((m_stageTime == null) ? 0 : m_stageTime.Length); i++) {
        if (i != 0) s += ",";
        s += string.Format("{0}:", i);
        s += string.Format("{0}", m_stageTime[i]);
      }
      s += "]";
      s += ", StageQuery=[";
      for (int i = 0; i < ((m_stageQuery == null) ? 0 : m_stageQuery.Length); i++) {
        if (i != 0) s += ",";
        s += string.Format("{0}:", i);
        s += m_stageQuery[i];
      }
      s += "]";
      s += ", MaxMatchUsers=[" + string.Format("{0}", m_maxMatchUsers) + "]";
      s += ", RoomOptions=[" + m_roomOptions + "]";
      s += ", Options=[" + string.Format("{0} bytes", (m_options == null) ? 0 : m_options.Length) + "]";
      s += ", MatchData=[" + m_matchData + "]";
      return s;
    }

  }

  /// <summary>
  /// Each method receives one packet type. A packet's Exec override passes itself to its matching
  /// method, as NetCmdChatAutoMatchProgress does with OnNetCmdChatAutoMatchProgress, so the handler
  /// gets the concrete type without casting.
  /// </summary>
  public interface INetCmdExec {
    void OnNetCmdGameJoinReply(NetCmdGameJoinReply msg);
    void OnNetCmdGameStateRequest(NetCmdGameStateRequest msg);
    void OnNetCmdGameStateProgress(NetCmdGameStateProgress msg);
    void OnNetCmdGameState(NetCmdGameState msg);
    void OnNetCmdGameFrame(NetCmdGameFrame msg);
    void OnNetCmdGameMsg(NetCmdGameMsg msg);
    void OnNetCmdStatRankingsReply(NetCmdStatRankingsReply msg);
    void OnNetCmdGameLeaveReply(NetCmdGameLeaveReply msg);
    void OnNetCmdGameKick(NetCmdGameKick msg);
    void OnNetCmdGameUserInfo(NetCmdGameUserInfo msg);
    void OnNetCmdGameSpeedReply(NetCmdGameSpeedReply msg);
    void OnNetCmdGameDebugPauseReply(NetCmdGameDebugPauseReply msg);
    void OnNetCmdGlobalGetReply(NetCmdGlobalGetReply msg);
    void OnNetCmdGlobalSetReply(NetCmdGlobalSetReply msg);
    void OnNetCmdGlobalIntChangeReply(NetCmdGlobalIntChangeReply msg);
    void OnNetCmdMailInfo(NetCmdMailInfo msg);
    void OnNetCmdMailTextReply(NetCmdMailTextReply msg);
    void OnNetCmdFriendFindReply(NetCmdFriendFindReply msg);
    void OnNetCmdFriendReply(NetCmdFriendReply msg);
    void OnNetCmdVoucherRedeemReply(NetCmdVoucherRedeemReply msg);
    void OnNetCmdClanCreateReply(NetCmdClanCreateReply msg);
    void OnNetCmdClanLeaveReply(NetCmdClanLeaveReply msg);
    void OnNetCmdClanJoinReply(NetCmdClanJoinReply msg);
    void OnNetCmdClanKickReply(NetCmdClanKickReply msg);
    void OnNetCmdUserOnline(NetCmdUserOnline msg);
    void OnNetCmdClanRankReply(NetCmdClanRankReply msg);
    void OnNetCmdClanInventory(NetCmdClanInventory msg);
    void OnNetCmdClanInventoryChangeReply(NetCmdClanInventoryChangeReply msg);
    void OnNetCmdClanLockReply(NetCmdClanLockReply msg);
    void OnNetCmdClanPropReply(NetCmdClanPropReply msg);
    void OnNetCmdClanPropSetReply(NetCmdClanPropSetReply msg);
    void OnNetCmdClanIntChangeReply(NetCmdClanIntChangeReply msg);
    void OnNetCmdClanMoneyChangeReply(NetCmdClanMoneyChangeReply msg);
    void OnNetCmdClanBlobReply(NetCmdClanBlobReply msg);
    void OnNetCmdClanBlobSetReply(NetCmdClanBlobSetReply msg);
    void OnNetCmdUserStatReply(NetCmdUserStatReply msg);
    void OnNetCmdClanLogQueryReply(NetCmdClanLogQueryReply msg);
    void OnNetCmdClanRankingsReply(NetCmdClanRankingsReply msg);
    void OnNetCmdClanQueryReply(NetCmdClanQueryReply msg);
    void OnNetCmdLoginReply(NetCmdLoginReply msg);
    void OnNetCmdQueryUserReply(NetCmdQueryUserReply msg);
    void OnNetCmdUserPropReply(NetCmdUserPropReply msg);
    void OnNetCmdUserMoney(NetCmdUserMoney msg);
    void OnNetCmdUserBlobReply(NetCmdUserBlobReply msg);
    void OnNetCmdServerMessage(NetCmdServerMessage msg);
    void OnNetCmdInventoryReply(NetCmdInventoryReply msg);
    void OnNetCmdInventoryQueryReply(NetCmdInventoryQueryReply msg);
    void OnNetCmdChatRoomInfo(NetCmdChatRoomInfo msg);
    void OnNetCmdChatRoomInfoDeleted(NetCmdChatRoomInfoDeleted msg);
    void OnNetCmdChatRoomJoinReply(NetCmdChatRoomJoinReply msg);
    void OnNetCmdServerTimeReply(NetCmdServerTimeReply msg);
    void OnNetCmdChatRoomLeaveReply(NetCmdChatRoomLeaveReply msg);
    void OnNetCmdChatUserInfo(NetCmdChatUserInfo msg);
    void OnNetCmdChatMessageInfo(NetCmdChatMessageInfo msg);
    void OnNetCmdChatAutoMatchAbortReply(NetCmdChatAutoMatchAbortReply msg);
    void OnNetCmdChatAutoMatchProgress(NetCmdChatAutoMatchProgress msg);
    void OnNetCmdPluginReply(NetCmdPluginReply msg);
    void OnNetCmdGameInfo(NetCmdGameInfo msg);
    void OnNetCmdGameInfoDeleted(NetCmdGameInfoDeleted msg);
  }

}
