/*
 * Simulates a turn-based online chess opponent without a network service. Requests are answered
 * with events that are queued with a delay in seconds and dispatched from OnUpdateManager. The
 * manager listens to its own events, so about two seconds after a submitted turn is confirmed,
 * ProvideAnswerMove builds a reply: a random legal black move, an accepted draw, or a confirmation
 * that the match has ended. The state of the single match lives in one TurnBasedMatch holding the
 * latest MatchData. MatchData is the message format, a JSON object with short keys turned into
 * bytes through CUtils, and it is checked on decode by validating its FEN.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SharpChess.Model;
using SimpleJSON;
using Dralavia;

namespace Schach_und_Matt.Multiplayer
{
	public class CDummyTurnBasedMultiplayerManager : CTurnBasedMultiplayerManager, IDralaviaEventListener
	{
		/// <summary>
		/// Private event id scheduled after a submitted turn; OnDralaviaEvent turns it into
		/// ProvideAnswerMove.
		/// </summary>
		private const int __EVENT_SEND_ANSWER_MOVE = 3001;
		
		/// <summary>
		/// Starts as true, becomes false in SubmitTurn and becomes true again once an answer is
		/// produced.
		/// </summary>
		private bool m_bLocalPlayersTurn = true;
		private TurnBasedMatch m_match = new TurnBasedMatch();
		private List<DelayedEventStruct> m_delayedEventList = new List<DelayedEventStruct>();
		
		public CDummyTurnBasedMultiplayerManager()
		{
		}
		
		protected override void OnAddManager()
		{
			base.OnAddManager();
			AddDralaviaEventListener(this);
		}
		
		protected override void OnRemoveManager()
		{
			base.OnRemoveManager();
		}
		
		public override bool IsTurnBasedMultiplayerAvailable()
		{
			return false;
		}
		
		public override string GetLocalPlayerName()
		{
			return "Local Player Name";
		}
		
		public override string GetRemotePlayerName()
		{
			return "Remote Player Name";
		}
		
		public override void SyncData()
		{
			DispatchEventDelayed(EVENT_SYNC_DATA_FINISHED, null, 2f);
		}
		
		/// <summary>
		/// The group and attribute values only feed the log line, where attributes print in hex,
		/// with uint.MaxValue shown as "ffffffff". Both matchmaking modes switch to the same game
		/// state, and their parameters carry only the expert flag.
		/// </summary>
		public override void StartNormalMatchMaking()
		{
			CGamecenterMatchLogicParams tmpParams = new CGamecenterMatchLogicParams(false);
			EEloRankingGroup tmpGroup = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.eloGroup;
			uint tmpPlayerGroup = 0u;
			uint tmpAttributes = uint.MaxValue;
			if(tmpGroup == EEloRankingGroup.BEGINNER)
			{
				tmpPlayerGroup = 1u;
			}
			else if(tmpGroup == EEloRankingGroup.PROFI)
			{
				tmpPlayerGroup = 2u;
			}
			else
			{
				tmpPlayerGroup = 0u;
				tmpAttributes = 65535u;
			}
			CDralaviaDebug.Log("Starting matchmaking for player group: " + tmpGroup + "; mode: normal; params: [group: " + tmpPlayerGroup + "; attributes: " + Convert.ToString((long)tmpAttributes, 16) + "]");
			CGameManager.Instance.SwitchGameState(EGameState.MATCH_ONLINE_MP_ASYNC, tmpParams);
		}
		
		public override void StartExpertMatchMaking()
		{
			CGamecenterMatchLogicParams tmpParams = new CGamecenterMatchLogicParams(true);
			EEloRankingGroup tmpGroup = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.eloGroup;
			uint tmpPlayerGroup = 0u;
			uint tmpAttributes = uint.MaxValue;
			if(tmpGroup == EEloRankingGroup.BEGINNER)
			{
				tmpPlayerGroup = 3u;
				tmpAttributes = 4294901760u;
			}
			else if(tmpGroup == EEloRankingGroup.PROFI)
			{
				tmpPlayerGroup = 2u;
				tmpAttributes = 65535u;
			}
			else
			{
				tmpPlayerGroup = 2u;
				tmpAttributes = 65535u;
			}
			CDralaviaDebug.Log("Starting matchmaking for player group: " + tmpGroup + "; mode: expert; params: [group: " + tmpPlayerGroup + "; attributes: " + Convert.ToString((long)tmpAttributes, 16) + "]");
			CGameManager.Instance.SwitchGameState(EGameState.MATCH_ONLINE_MP_ASYNC, tmpParams);
		}
		
		public override void ShowExistingMatches()
		{
			CGamecenterMatchLogicParams tmpParams = new CGamecenterMatchLogicParams(false);
			CGameManager.Instance.SwitchGameState(EGameState.MATCH_ONLINE_MP_ASYNC, tmpParams);
		}
		
		public override void LoadMatchData()
		{
			// Delivers the current matchData after three seconds.
			DispatchEventDelayed(EVENT_LOAD_MATCH_DATA_FINISHED, m_match.matchData, 3f);
		}
		
		public override bool IsLocalPlayersTurn()
		{
			return m_bLocalPlayersTurn;
		}
		
		public override int GetNumMatchesWithMyTurn()
		{
			return 99;
		}
		
		public override int GetLocalPlayerIndex()
		{
			return m_match.localPlayerIndex;
		}
		
		public override int GetRemotePlayerIndex()
		{
			return m_match.remotePlayerIndex;
		}
		
		public override bool HasRemotePlayer()
		{
			// remotePlayerIndex starts at 1 and is never changed in this class, so this returns
			// true.
			return m_match.remotePlayerIndex != -1;
		}
		
		/// <summary>
		/// Records the local outcome and message, then hands the turn to the simulated opponent;
		/// the reply follows two delayed events later, roughly four seconds after the submit.
		/// </summary>
		public override void SubmitTurn(MatchData aMatchData, EPlayerMatchOutcome aLocalPlayersOutcome)
		{
			CDralaviaDebug.Log("DUMMY: SubmitTurn: " + aMatchData.ToString() + " outcome: " + aLocalPlayersOutcome);
			m_bLocalPlayersTurn = false;
			m_match.localPlayersOutcome = aLocalPlayersOutcome;
			m_match.matchData = aMatchData;
			DispatchEventDelayed(EVENT_SUBMIT_TURN_FINISHED, null, 2f);
		}
		
		public override EPlayerMatchOutcome GetOutcomeForLocalPlayer()
		{
			return m_match.localPlayersOutcome;
		}
		
		public override EPlayerMatchOutcome GetOutcomeForRemotePlayer()
		{
			return m_match.remotePlayersOutcome;
		}
		
		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			if(aSource == this)
			{
				switch(aEventId)
				{
				case EVENT_SUBMIT_TURN_FINISHED:
					DispatchEventDelayed(__EVENT_SEND_ANSWER_MOVE, null, 2f);
					break;
				case __EVENT_SEND_ANSWER_MOVE:
					ProvideAnswerMove();
					break;
				}
			}
		}
		
		/// <summary>
		/// Chooses the reply from the type of the last message. A played move gets a random move,
		/// or an end confirmation once the local outcome is set. A declined draw gets a random
		/// move, an offered draw is accepted, and a surrender or accepted draw gets an end
		/// confirmation. A confirmed match end returns without any reply, so the turn stays with
		/// the opponent.
		/// </summary>
		private void ProvideAnswerMove()
		{
			CDralaviaDebug.Log("DUMMY: ProvideAnswerMove:");
			MatchData tmpAnswer = null;
			switch(m_match.matchData.type)
			{
			case MatchData.EMessageType.MOVE_PLAYED:
				if(m_match.localPlayersOutcome != EPlayerMatchOutcome.NONE)
				{
					tmpAnswer = BuildConfirmMatchEnd();
				}
				else
				{
					tmpAnswer = BuildRandomMove();
				}
				break;
			case MatchData.EMessageType.DRAW_DECLINED:
				tmpAnswer = BuildRandomMove();
				break;
			case MatchData.EMessageType.DRAW_OFFERED:
				tmpAnswer = BuildDrawOfferAnswer();
				break;
			case MatchData.EMessageType.GAVE_UP:
				tmpAnswer = BuildConfirmMatchEnd();
				break;
			case MatchData.EMessageType.DRAW_ACCEPTED:
				tmpAnswer = BuildConfirmMatchEnd();
				break;
			case MatchData.EMessageType.CONFIRM_MATCH_END:
				CDralaviaDebug.Log("DUMMY: Local player confirmed match end.");
				return;
			}
			CDralaviaDebug.Assert(tmpAnswer != null);
			m_match.matchData = tmpAnswer;
			// The opponent plays black, so a win with black as the winner counts as its WIN and
			// any other win as LOST; other results leave the outcome unchanged.
			switch(m_match.matchData.resultData.result)
			{
			case EMatchResult.WIN:
				if(m_match.matchData.resultData.winnerColor == Player.PlayerColourNames.Black)
				{
					m_match.remotePlayersOutcome = EPlayerMatchOutcome.WIN;
				}
				else
				{
					m_match.remotePlayersOutcome = EPlayerMatchOutcome.LOST;
				}
				break;
			case EMatchResult.DRAW:
				m_match.remotePlayersOutcome = EPlayerMatchOutcome.DRAW;
				break;
			case EMatchResult.ABORTED:
				m_match.remotePlayersOutcome = EPlayerMatchOutcome.QUIT;
				break;
			}
			m_bLocalPlayersTurn = true;
			CDralaviaDebug.Log("Answer MatchData: " + m_match.matchData.ToString());
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_NEW_TURN_AVAILABLE);
			m_EventDispatcher.DispatchDralaviaEvent(EVENT_CURRENT_MATCH_NEW_TURN_AVAILABLE);
		}
		
		/// <summary>
		/// Picks uniformly among black's legal moves, plays the move only to read the resulting
		/// FEN, then undoes it so the shared Game position is left unchanged.
		/// </summary>
		private MatchData BuildRandomMove()
		{
			Moves tmpMoves = new Moves();
			Game.PlayerBlack.GenerateLegalMoves(tmpMoves);
			Move tmpMove = tmpMoves[CRandom.instance.Next(tmpMoves.Count)];
			Game.MakeAMove(tmpMove.Name, tmpMove.Piece, tmpMove.To);
			string tmpFEN = Fen.GetBoardPosition();
			Game.UndoMove();
			MatchData tmpData = new MatchData();
			tmpData.type = MatchData.EMessageType.MOVE_PLAYED;
			tmpData.FEN = tmpFEN;
			tmpData.lastMoveFrom = tmpMove.From;
			tmpData.lastMoveTo = tmpMove.To;
			return tmpData;
		}
		
		private MatchData BuildDrawOfferAnswer()
		{
			bool tmpAccept = true;
			// Draw offers are answered by accepting them as BOTH_AGREED, keeping the rest of the
			// cloned message.
			MatchData tmpData = m_match.matchData.Clone();
			if(tmpAccept)
			{
				tmpData.type = MatchData.EMessageType.DRAW_ACCEPTED;
				tmpData.resultData.result = EMatchResult.DRAW;
				tmpData.resultData.drawType = EDrawType.BOTH_AGREED;
			}
			else
			{
				tmpData.type = MatchData.EMessageType.DRAW_DECLINED;
			}
			return tmpData;
		}
		
		private MatchData BuildDrawOffer()
		{
			MatchData tmpData = m_match.matchData.Clone();
			tmpData.type = MatchData.EMessageType.DRAW_OFFERED;
			return tmpData;
		}
		
		private MatchData BuildGiveUp()
		{
			MatchData tmpData = m_match.matchData.Clone();
			tmpData.type = MatchData.EMessageType.GAVE_UP;
			tmpData.resultData.result = EMatchResult.WIN;
			tmpData.resultData.winType = EWinType.GAVE_UP;
			tmpData.resultData.winnerColor = Player.PlayerColourNames.White;
			return tmpData;
		}
		
		private MatchData BuildConfirmMatchEnd()
		{
			MatchData tmpData = m_match.matchData.Clone();
			tmpData.type = MatchData.EMessageType.CONFIRM_MATCH_END;
			return tmpData;
		}
		
		/// <summary>
		/// Queues the event; OnUpdateManager counts down aDelay seconds and then dispatches it.
		/// </summary>
		private void DispatchEventDelayed(int aEventId, object aEventObject, float aDelay)
		{
			CDralaviaDebug.Log("Adding delayed event " + aEventId);
			DelayedEventStruct tmpEvent = new DelayedEventStruct(aEventId, aEventObject, aDelay);
			m_delayedEventList.Add(tmpEvent);
		}
		
		protected override void OnUpdateManager(float aTimeElapsed)
		{
			base.OnUpdateManager(aTimeElapsed);
			// The loop runs backwards so that RemoveAt does not shift the entries still to be
			// visited. Events that listeners queue during a dispatch are appended past i, so they
			// wait until a later update.
			for(int i = m_delayedEventList.Count - 1; i >= 0; i--)
			{
				m_delayedEventList[i].m_delayedEventWaitTimeLeft -= aTimeElapsed;
				if(m_delayedEventList[i].m_delayedEventWaitTimeLeft <= 0f)
				{
					CDralaviaDebug.Log("DUMMY: Dispatching event " + m_delayedEventList[i].m_delayedEventId);
					m_EventDispatcher.DispatchDralaviaEvent(m_delayedEventList[i].m_delayedEventId, m_delayedEventList[i].m_delayedEventObject);
					m_delayedEventList.RemoveAt(i);
				}
			}
		}
		
		/// <summary>
		/// Holds the one simulated match; the local player is index 0 and the remote player is
		/// index 1.
		/// </summary>
		private class TurnBasedMatch
		{
			public MatchData matchData = new MatchData();
			public EPlayerMatchOutcome localPlayersOutcome = EPlayerMatchOutcome.NONE;
			public EPlayerMatchOutcome remotePlayersOutcome = EPlayerMatchOutcome.NONE;
			public int localPlayerIndex = 0;
			public int remotePlayerIndex = 1;
		}
		
		/// <summary>
		/// A class rather than a struct, so decrementing the wait time through the list indexer
		/// changes the stored entry.
		/// </summary>
		private class DelayedEventStruct
		{
			public float m_delayedEventWaitTimeLeft = 0f;
			public int m_delayedEventId = -1;
			public object m_delayedEventObject = null;
			
			public DelayedEventStruct(int aEventId, object aEventObject, float aDelay)
			{
				m_delayedEventId = aEventId;
				m_delayedEventObject = aEventObject;
				m_delayedEventWaitTimeLeft = aDelay;
			}
		}
	}
	
	public class MatchData
	{
		public enum EMessageType
		{
			/// <summary>
			/// Set by FromBytes when decoding throws; Validate then marks the message invalid.
			/// </summary>
			DECODING_FAILED = -1,
			MOVE_PLAYED = 0,
			DRAW_OFFERED,
			DRAW_ACCEPTED,
			DRAW_DECLINED,
			GAVE_UP,
			CONFIRM_MATCH_END
		}
		
		public const int WHITE_INDEX = 0;
		public const int BLACK_INDEX = 1;
		
		public bool isValid{get;private set;}
		
		public EMessageType type = EMessageType.MOVE_PLAYED;
		public CMatchResultData resultData = new CMatchResultData();
		public string FEN = string.Empty;
		public Square lastMoveFrom = null;
		public Square lastMoveTo = null;
		/// <summary>
		/// Two entries, indexed by WHITE_INDEX and BLACK_INDEX.
		/// </summary>
		public int[] eloRating = new int[2];
		
		public MatchData()
		{
			this.isValid = true;
		}

		public int whiteElo{get{return eloRating[WHITE_INDEX];} set{eloRating[WHITE_INDEX] = value;}}
		public int blackElo{get{return eloRating[BLACK_INDEX];} set{eloRating[BLACK_INDEX] = value;}}
		
		
		/// <summary>
		/// Null or empty input yields a default message, a played move with an empty FEN, which is
		/// then validated. If decoding throws, the default message is kept with type
		/// DECODING_FAILED, so isValid ends up false.
		/// </summary>
		public static MatchData FromBytes(byte[] data)
		{
			MatchData md = new MatchData();
			if(data!=null && data.Length>0)
			{
				try
				{
					MemoryStream s = new MemoryStream(data);
					string str = CUtils.ReadFromStreamString(s);
					CDralaviaDebug.Log("MatchData::FromBytes: StringData=[" + str + "]");
					JSONNode jsonData = JSON.Parse(str);
					md = FromJSON(jsonData);
				}
				catch(Exception e)
				{
					CDralaviaDebug.LogError("Decoding of MatchData failed: "+e);
					md.type = EMessageType.DECODING_FAILED;
				}
			}
			md.Validate();
			return md;
		}

		/// <summary>
		/// Writes the JSON text through CUtils.WriteToStream, the counterpart of the
		/// ReadFromStreamString call in FromBytes.
		/// </summary>
		public byte[] ToBytes()
		{
			MemoryStream s = new MemoryStream();
			JSONNode md = this.ToJSON();
			CUtils.WriteToStream(s,md.ToString());
			return s.ToArray();
		}

		/// <summary>
		/// Missing keys keep their defaults. This method does not call Validate, so isValid stays
		/// true from the constructor.
		/// </summary>
		public static MatchData FromJSON(JSONNode json)
		{
			MatchData md = new MatchData();
			if(json["t"]!=null)md.type = (EMessageType)(json["t"].AsInt);
			if(json["r"]!=null)md.resultData = CMatchResultData.FromJSON(json["r"]);
			if(json["f"]!=null)md.FEN = (string)(json["f"]);
			if(json["lf"]!=null)md.lastMoveFrom = Board.GetSquare(json["lf"].Value);
			if(json["lt"]!=null)md.lastMoveTo = Board.GetSquare(json["lt"].Value);
			if(json["e0"]!=null)md.eloRating[WHITE_INDEX] = json["e0"].AsInt;
			if(json["e1"]!=null)md.eloRating[BLACK_INDEX] = json["e1"].AsInt;
			return md;
		}

		public JSONNode ToJSON()
		{
			JSONNode tmpNode = new JSONClass();
			// Numbers are stored as strings; AsInt in FromJSON parses them back.
			tmpNode["t"] = ((int)this.type).ToString();
			tmpNode["r"] = this.resultData.ToJSON();
			tmpNode["f"] = this.FEN;
			if (this.lastMoveFrom != null)
				tmpNode["lf"] = this.lastMoveFrom.Name;
			if (this.lastMoveTo != null)
				tmpNode["lt"] = this.lastMoveTo.Name;
			tmpNode["e0"] = this.eloRating[WHITE_INDEX].ToString();
			tmpNode["e1"] = this.eloRating[BLACK_INDEX].ToString();
			return tmpNode;
		}

		/// <summary>
		/// A message is invalid if it failed to decode, has a null FEN, or has a FEN that
		/// Fen.Validate rejects by throwing.
		/// </summary>
		void Validate()
		{
			if(this.type==EMessageType.DECODING_FAILED)
			{
				this.isValid = false;
			}
			else
			{
				this.isValid = true;
				if(this.FEN==null)this.isValid=false;
				else try
				{
						Fen.Validate(this.FEN);
				}
				catch(Exception e)
				{
					CDralaviaDebug.LogError("Failed to validate MatchData FEN: "+e);
					this.isValid = false;
				}
			}
		}
		
		/// <summary>
		/// resultData is cloned and the Elo values are copied one by one, so the copy shares no
		/// array; the Square references are shared with the original.
		/// </summary>
		public MatchData Clone()
		{
			MatchData ret = new MatchData();
			ret.type = this.type;
			ret.resultData = this.resultData.Clone();
			ret.FEN = this.FEN;
			ret.lastMoveFrom = this.lastMoveFrom;
			ret.lastMoveTo = this.lastMoveTo;
			ret.isValid = this.isValid;
			ret.eloRating[WHITE_INDEX] = this.eloRating[WHITE_INDEX];
			ret.eloRating[BLACK_INDEX] = this.eloRating[BLACK_INDEX];
			return ret;
		}
		
		public override string ToString()
		{
			return "MatchData: "+this.ToJSON().ToString();
		}
	}
}
