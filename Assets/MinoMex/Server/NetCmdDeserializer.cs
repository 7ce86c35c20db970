/*
 * Turns a one-byte command id and a slice of a byte buffer into a typed packet object. The method
 * holds no state: each call creates a fresh packet. It walks one chain of id comparisons to pick a
 * concrete DataPacket subclass, then lets that packet read its own fields from a reader confined
 * to the given slice. An id that matches no branch returns null, and nothing is read from the
 * buffer. Callers must check for null. They must also accept that the packet reads exactly what
 * its own Deserialize consumes, which need not equal dataLen.
 */
using System.IO;

namespace MinoMex.Server
{
    /// <summary>
    /// A single static entry point that maps command ids to packet types. It keeps no fields, so
    /// there is nothing to set up before calling it and nothing shared between calls.
    /// </summary>
    public class NetCmdDeserializer
    {
        /// <summary>
        /// cmdId selects the packet type. data, dataOfs and dataLen give the payload window that
        /// the packet reads, where dataOfs is the first payload byte and dataLen is the number of
        /// bytes available. The window is only checked when an id matches, because the stream is
        /// built only then. An unknown id with a bad range still returns null quietly.
        /// </summary>
        public static DataPacket Deserialize(
            byte    cmdId,
            byte[]  data,
            int     dataOfs,
            int     dataLen)
        {
            // Stays null unless a branch below matches. That null is both the "unknown command"
            // result and the signal that skips reading the payload.
            DataPacket packet = null ;

            // The branches are not in numeric order, so a new id can go anywhere in the chain. If
            // the same id were tested twice, only the earlier branch would ever run. Each test is
            // a plain byte comparison, and an id placed later in the chain costs more comparisons
            // before it is reached.
            if (cmdId == 118)
            {
                packet = new NetCmdGameInventory() ;
            }
            else if (cmdId == 71)
            {
                // Names ending in Reply often sit one id above their counterpart. Here 71 follows
                // 70 (NetCmdChatRoomLeave), and 102 below follows 101 (NetCmdGameJoin). Keep this
                // in mind when pairing request and reply ids.
                packet = new NetCmdChatRoomLeaveReply() ;
            }
            else if (cmdId == 102)
            {
                packet = new NetCmdGameJoinReply() ;
            }
            else if (cmdId == 18)
            {
                packet = new NetCmdUserStat() ;
            }
            else if (cmdId == 125)
            {
                packet = new NetCmdGamePlugin() ;
            }
            else if (cmdId == 16)
            {
                packet = new NetCmdUserOnlineRequest() ;
            }
            else if (cmdId == 27)
            {
                packet = new NetCmdUserMoney() ;
            }
            else if (cmdId == 190)
            {
                packet = new NetCmdClanLogQueryReply() ;
            }
            else if (cmdId == 161)
            {
                packet = new NetCmdClanCreateReply() ;
            }
            else if (cmdId == 194)
            {
                packet = new NetCmdClanQueryReply() ;
            }
            else if (cmdId == 20)
            {
                // 20 and 21 (NetCmdQueryUserReply) form another adjacent pair. Looking up both
                // names is the quickest way to confirm which payload layout goes with which id.
                packet = new NetCmdQueryUser() ;
            }
            else if (cmdId == 163)
            {
                packet = new NetCmdClanLeaveReply() ;
            }
            else if (cmdId == 109)
            {
                packet = new NetCmdGameMsg() ;
            }
            else if (cmdId == 175)
            {
                packet = new NetCmdClanLockReply() ;
            }
            else if (cmdId == 148)
            {
                packet = new NetCmdMailStatus() ;
            }
            else if (cmdId == 31)
            {
                packet = new NetCmdUserPropSetOther() ;
            }
            else if (cmdId == 11)
            {
                packet = new NetCmdStatRankingsReply() ;
            }
            else if (cmdId == 78)
            {
                packet = new NetCmdChatAdminCommand() ;
            }
            else if (cmdId == 106)
            {
                packet = new NetCmdGameState() ;
            }
            else if (cmdId == 65)
            {
                packet = new NetCmdChatRoomInfo() ;
            }
            else if (cmdId == 29)
            {
                packet = new NetCmdUserBlobReply() ;
            }
            else if (cmdId == 114)
            {
                packet = new NetCmdGameUserInfo() ;
            }
            else if (cmdId == 153)
            {
                packet = new NetCmdFriendFindReply() ;
            }
            else if (cmdId == 81)
            {
                packet = new NetCmdChatAutoMatchAbort() ;
            }
            else if (cmdId == 101)
            {
                packet = new NetCmdGameJoin() ;
            }
            else if (cmdId == 73)
            {
                packet = new NetCmdChatMessage() ;
            }
            else if (cmdId == 76)
            {
                packet = new NetCmdChatOptionsChange() ;
            }
            else if (cmdId == 67)
            {
                packet = new NetCmdChatRoomCreate() ;
            }
            else if (cmdId == 165)
            {
                packet = new NetCmdClanJoinReply() ;
            }
            else if (cmdId == 129)
            {
                packet = new NetCmdGlobalGetReply() ;
            }
            else if (cmdId == 2)
            {
                // Id 2 sits here, but id 1 (NetCmdLogin) is tested much later in the chain.
                // Position in the chain carries no meaning beyond the cost of the comparisons.
                packet = new NetCmdLoginReply() ;
            }
            else if (cmdId == 17)
            {
                packet = new NetCmdUserOnline() ;
            }
            else if (cmdId == 186)
            {
                packet = new NetCmdClanBlobSet() ;
            }
            else if (cmdId == 110)
            {
                packet = new NetCmdGameLeave() ;
            }
            else if (cmdId == 82)
            {
                packet = new NetCmdChatAutoMatchAbortReply() ;
            }
            else if (cmdId == 147)
            {
                packet = new NetCmdMailTextReply() ;
            }
            else if (cmdId == 168)
            {
                packet = new NetCmdClanDelete() ;
            }
            else if (cmdId == 184)
            {
                packet = new NetCmdClanBlob() ;
            }
            else if (cmdId == 112)
            {
                packet = new NetCmdGameKick() ;
            }
            else if (cmdId == 69)
            {
                packet = new NetCmdChatRoomJoinReply() ;
            }
            else if (cmdId == 191)
            {
                packet = new NetCmdClanRankings() ;
            }
            else if (cmdId == 172)
            {
                packet = new NetCmdClanInventoryChange() ;
            }
            else if (cmdId == 145)
            {
                packet = new NetCmdMailSend() ;
            }
            else if (cmdId == 49)
            {
                packet = new NetCmdInventoryReply() ;
            }
            else if (cmdId == 178)
            {
                packet = new NetCmdClanPropSet() ;
            }
            else if (cmdId == 24)
            {
                packet = new NetCmdUserPropSet() ;
            }
            else if (cmdId == 187)
            {
                packet = new NetCmdClanBlobSetReply() ;
            }
            else if (cmdId == 124)
            {
                packet = new NetCmdGameItemConsume() ;
            }
            else if (cmdId == 104)
            {
                packet = new NetCmdGameStateReply() ;
            }
            else if (cmdId == 131)
            {
                packet = new NetCmdGlobalSetReply() ;
            }
            else if (cmdId == 181)
            {
                packet = new NetCmdClanIntChangeReply() ;
            }
            else if (cmdId == 121)
            {
                packet = new NetCmdGameDebugPause() ;
            }
            else if (cmdId == 79)
            {
                packet = new NetCmdChatPlugin() ;
            }
            else if (cmdId == 154)
            {
                packet = new NetCmdFriend() ;
            }
            else if (cmdId == 23)
            {
                packet = new NetCmdUserPropReply() ;
            }
            else if (cmdId == 96)
            {
                packet = new NetCmdGameInfoRequest() ;
            }
            else if (cmdId == 159)
            {
                packet = new NetCmdVoucherRedeemReply() ;
            }
            else if (cmdId == 160)
            {
                packet = new NetCmdClanCreate() ;
            }
            else if (cmdId == 176)
            {
                packet = new NetCmdClanProp() ;
            }
            else if (cmdId == 8)
            {
                packet = new NetCmdPlugin() ;
            }
            else if (cmdId == 98)
            {
                packet = new NetCmdGameInfoDeleted() ;
            }
            else if (cmdId == 117)
            {
                packet = new NetCmdGameSpeedReply() ;
            }
            else if (cmdId == 5)
            {
                // Only the type is chosen here. Whatever bytes NetCmdPing expects are read in the
                // common step at the end, like every other branch.
                packet = new NetCmdPing() ;
            }
            else if (cmdId == 170)
            {
                packet = new NetCmdClanRankReply() ;
            }
            else if (cmdId == 21)
            {
                packet = new NetCmdQueryUserReply() ;
            }
            else if (cmdId == 7)
            {
                packet = new NetCmdServerTimeReply() ;
            }
            else if (cmdId == 26)
            {
                packet = new NetCmdUserMoneyChange() ;
            }
            else if (cmdId == 80)
            {
                packet = new NetCmdChatAutoMatch() ;
            }
            else if (cmdId == 193)
            {
                packet = new NetCmdClanQuery() ;
            }
            else if (cmdId == 119)
            {
                packet = new NetCmdGamePhaseMarker() ;
            }
            else if (cmdId == 99)
            {
                packet = new NetCmdGameReserve() ;
            }
            else if (cmdId == 180)
            {
                packet = new NetCmdClanIntChange() ;
            }
            else if (cmdId == 72)
            {
                packet = new NetCmdChatUserInfo() ;
            }
            else if (cmdId == 162)
            {
                packet = new NetCmdClanLeave() ;
            }
            else if (cmdId == 179)
            {
                packet = new NetCmdClanPropSetReply() ;
            }
            else if (cmdId == 74)
            {
                packet = new NetCmdChatMessageInfo() ;
            }
            else if (cmdId == 182)
            {
                packet = new NetCmdClanMoneyChange() ;
            }
            else if (cmdId == 108)
            {
                packet = new NetCmdGameCrc() ;
            }
            else if (cmdId == 115)
            {
                packet = new NetCmdGameUserChangeInfo() ;
            }
            else if (cmdId == 103)
            {
                packet = new NetCmdGameStateRequest() ;
            }
            else if (cmdId == 10)
            {
                packet = new NetCmdStatRankings() ;
            }
            else if (cmdId == 113)
            {
                packet = new NetCmdGameUserInfoRequest() ;
            }
            else if (cmdId == 152)
            {
                packet = new NetCmdFriendFind() ;
            }
            else if (cmdId == 189)
            {
                packet = new NetCmdClanLogQuery() ;
            }
            else if (cmdId == 167)
            {
                packet = new NetCmdClanKickReply() ;
            }
            else if (cmdId == 48)
            {
                packet = new NetCmdInventory() ;
            }
            else if (cmdId == 107)
            {
                packet = new NetCmdGameFrame() ;
            }
            else if (cmdId == 77)
            {
                packet = new NetCmdChatAdminRoomOptionsChange() ;
            }
            else if (cmdId == 174)
            {
                packet = new NetCmdClanLock() ;
            }
            else if (cmdId == 133)
            {
                packet = new NetCmdGlobalIntChangeReply() ;
            }
            else if (cmdId == 123)
            {
                packet = new NetCmdGameItemDrop() ;
            }
            else if (cmdId == 50)
            {
                packet = new NetCmdInventoryChange() ;
            }
            else if (cmdId == 64)
            {
                packet = new NetCmdChatRoomInfoRequest() ;
            }
            else if (cmdId == 97)
            {
                packet = new NetCmdGameInfo() ;
            }
            else if (cmdId == 41)
            {
                packet = new NetCmdNpcBuySell() ;
            }
            else if (cmdId == 52)
            {
                packet = new NetCmdInventoryQueryReply() ;
            }
            else if (cmdId == 173)
            {
                packet = new NetCmdClanInventoryChangeReply() ;
            }
            else if (cmdId == 66)
            {
                packet = new NetCmdChatRoomInfoDeleted() ;
            }
            else if (cmdId == 19)
            {
                packet = new NetCmdUserStatReply() ;
            }
            else if (cmdId == 70)
            {
                packet = new NetCmdChatRoomLeave() ;
            }
            else if (cmdId == 188)
            {
                packet = new NetCmdClanLog() ;
            }
            else if (cmdId == 68)
            {
                packet = new NetCmdChatRoomJoin() ;
            }
            else if (cmdId == 1)
            {
                // Id 1 is tested near the end of the chain, so a login packet pays for most of the
                // earlier comparisons before it matches.
                packet = new NetCmdLogin() ;
            }
            else if (cmdId == 166)
            {
                packet = new NetCmdClanKick() ;
            }
            else if (cmdId == 116)
            {
                packet = new NetCmdGameSpeed() ;
            }
            else if (cmdId == 30)
            {
                packet = new NetCmdUserBlobSet() ;
            }
            else if (cmdId == 144)
            {
                packet = new NetCmdMailInfo() ;
            }
            else if (cmdId == 100)
            {
                packet = new NetCmdGameCreate() ;
            }
            else if (cmdId == 25)
            {
                packet = new NetCmdUserStatChange() ;
            }
            else if (cmdId == 128)
            {
                packet = new NetCmdGlobalGet() ;
            }
            else if (cmdId == 28)
            {
                packet = new NetCmdUserBlob() ;
            }
            else if (cmdId == 120)
            {
                packet = new NetCmdGameStageVote() ;
            }
            else if (cmdId == 83)
            {
                packet = new NetCmdChatAutoMatchProgress() ;
            }
            else if (cmdId == 75)
            {
                packet = new NetCmdChatSlotChange() ;
            }
            else if (cmdId == 40)
            {
                packet = new NetCmdShopListBuySell() ;
            }
            else if (cmdId == 192)
            {
                packet = new NetCmdClanRankingsReply() ;
            }
            else if (cmdId == 177)
            {
                packet = new NetCmdClanPropReply() ;
            }
            else if (cmdId == 130)
            {
                packet = new NetCmdGlobalSet() ;
            }
            else if (cmdId == 155)
            {
                packet = new NetCmdFriendReply() ;
            }
            else if (cmdId == 122)
            {
                packet = new NetCmdGameDebugPauseReply() ;
            }
            else if (cmdId == 22)
            {
                packet = new NetCmdUserProp() ;
            }
            else if (cmdId == 42)
            {
                packet = new NetCmdBuySell() ;
            }
            else if (cmdId == 158)
            {
                packet = new NetCmdVoucherRedeem() ;
            }
            else if (cmdId == 105)
            {
                packet = new NetCmdGameStateProgress() ;
            }
            else if (cmdId == 6)
            {
                packet = new NetCmdServerTime() ;
            }
            else if (cmdId == 3)
            {
                packet = new NetCmdServerMessage() ;
            }
            else if (cmdId == 185)
            {
                packet = new NetCmdClanBlobReply() ;
            }
            else if (cmdId == 183)
            {
                packet = new NetCmdClanMoneyChangeReply() ;
            }
            else if (cmdId == 9)
            {
                packet = new NetCmdPluginReply() ;
            }
            else if (cmdId == 51)
            {
                packet = new NetCmdInventoryQuery() ;
            }
            else if (cmdId == 111)
            {
                packet = new NetCmdGameLeaveReply() ;
            }
            else if (cmdId == 146)
            {
                packet = new NetCmdMailText() ;
            }
            else if (cmdId == 4)
            {
                packet = new NetCmdLog() ;
            }
            else if (cmdId == 132)
            {
                packet = new NetCmdGlobalIntChange() ;
            }
            else if (cmdId == 164)
            {
                packet = new NetCmdClanJoin() ;
            }
            else if (cmdId == 169)
            {
                packet = new NetCmdClanRank() ;
            }
            else if (cmdId == 171)
            {
                // This is the last id tested. Any byte value not matched by now, for example 0 or
                // 255, leaves packet null and falls through to return null.
                packet = new NetCmdClanInventory() ;
            }

            // Skipping this block for unknown ids means an unrecognized command never touches the
            // buffer. It also avoids the MemoryStream constructor's argument checks, so a bad
            // range with an unknown id does not throw.
            if (packet != null)
            {
                // The stream covers data[dataOfs] through data[dataOfs + dataLen - 1], with
                // Position 0 at dataOfs. For example, with a 20-byte buffer, dataOfs 4 and dataLen
                // 10, the reader sees bytes 4 to 13. Reading past the tenth byte raises
                // EndOfStreamException. A null buffer throws ArgumentNullException. A negative
                // offset or length throws ArgumentOutOfRangeException, and dataOfs + dataLen
                // beyond the buffer length throws ArgumentException.
                MemoryStream mem = new MemoryStream(data,dataOfs,dataLen);

                // The packet pulls its own fields in its own order. Any layout knowledge lives in
                // each type's Deserialize, not here. Bytes it leaves unread are ignored, and an
                // attempt to read beyond dataLen propagates as an exception out of this method.
                packet.Deserialize(new BinaryReader(mem));
            }

            // Returns either a filled packet of the matched type or null for an unrecognized id.
            // The caller cannot tell from the result how many payload bytes were actually
            // consumed.
            return packet;
        }
    }
}
