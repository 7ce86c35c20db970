/*
 * Abstract base for turn-based online multiplayer back ends, declaring matchmaking, turn
 * submission and player queries that subclasses implement. It owns an event dispatcher that
 * listeners register with, and it defines integer event codes for load, turn, submit, sync and
 * player-data results. The static Instance creates and registers a dummy implementation on first
 * use. Whether a match has ended is derived from the two outcomes the subclass reports.
 */
using UnityEngine;

namespace Schach_und_Matt.Multiplayer
{
	public abstract class CTurnBasedMultiplayerManager : CDralaviaManagerBase
	{
		/// <summary>
		/// Most codes come in finished/failed pairs, plus two new-turn notices; the values must
		/// stay distinct.
		/// </summary>
		public const int EVENT_LOAD_MATCH_DATA_FINISHED = 0;
		public const int EVENT_LOAD_MATCH_DATA_FAILED = 1;
		public const int EVENT_CURRENT_MATCH_NEW_TURN_AVAILABLE = 2;
		public const int EVENT_NEW_TURN_AVAILABLE = 3;
		public const int EVENT_SUBMIT_TURN_FINISHED = 4;
		public const int EVENT_SUBMIT_TURN_FAILED = 5;
		public const int EVENT_SYNC_DATA_FINISHED = 6;
		public const int EVENT_SYNC_DATA_FAILED = 7;
		public const int EVENT_LOAD_PLAYER_DATA_FINISHED = 8;
		public const int EVENT_LOAD_PLAYER_DATA_FAILED = 9;
		
		private static CTurnBasedMultiplayerManager m_Instance;
		
		protected CDralaviaEventDispatcher m_EventDispatcher;

		
		
		public CTurnBasedMultiplayerManager()
		{
		    this.m_EventDispatcher = new CDralaviaEventDispatcher( this );
		}
		
		
		public static void AddManager()
		{
			// Registers the dummy subclass under the name "TurnBasedMultiplayerManager" and keeps
			// what the master manager returns. Calling this again calls AddManager again and
			// replaces the stored instance with the new result.
			m_Instance = CDralaviaMasterManager.Instance.AddManager< CDummyTurnBasedMultiplayerManager >( "TurnBasedMultiplayerManager" );
		}
		
		
		public static CTurnBasedMultiplayerManager Instance
		{
			get 
			{ 
				if (m_Instance == null)
				{
					AddManager();
				}
				
				return m_Instance;
			}
		}
		
		
		public void AddDralaviaEventListener( IDralaviaEventListener aEventListener )
		{
			this.m_EventDispatcher.AddDralaviaEventListener( aEventListener );
		}
		
		
		public void RemoveDralaviaEventListener( IDralaviaEventListener aEventListener )
		{
			this.m_EventDispatcher.RemoveDralaviaEventListener( aEventListener );
		}
		
		
		public bool IsMatchEndedForLocalPlayer()
		{
			// A player's match has ended once the subclass reports any outcome other than NONE.
			return this.GetOutcomeForLocalPlayer() != EPlayerMatchOutcome.NONE;
		}
		
		
		public bool IsMatchEndedForRemotePlayer()
		{
			return this.GetOutcomeForRemotePlayer() != EPlayerMatchOutcome.NONE;
		}
		
		
		public bool IsMatchEnded()
		{
			// The match counts as ended only when both players have an outcome; one side finishing
			// is not enough.
			return this.IsMatchEndedForLocalPlayer() && this.IsMatchEndedForRemotePlayer();
		}
		
		
		public abstract bool IsTurnBasedMultiplayerAvailable();
		
		public abstract void SyncData();
		
		public abstract void StartNormalMatchMaking();
		
		public abstract void StartExpertMatchMaking();
		
		public abstract void ShowExistingMatches();
		
		public abstract bool IsLocalPlayersTurn();
		
		public abstract bool HasRemotePlayer();
		
		public abstract int GetNumMatchesWithMyTurn();
		
		public abstract void LoadMatchData();
		
		public abstract void SubmitTurn( MatchData aMatchData, EPlayerMatchOutcome aLocalPlayersOutcome );
		
		public abstract EPlayerMatchOutcome GetOutcomeForLocalPlayer();
		
		public abstract EPlayerMatchOutcome GetOutcomeForRemotePlayer();
		
		public abstract int GetLocalPlayerIndex();
		
		public abstract int GetRemotePlayerIndex();
		
		public abstract string GetLocalPlayerName();
		
		public abstract string GetRemotePlayerName();
	}
}
