/*
 * Drives the computer opponent's spoken reactions and match-end bookkeeping on top of the
 * inherited CPU player. Each game callback picks a speech id, often at random from a small array,
 * and plays it through the tutorial logic. That tutorial logic must be assigned before OnInit,
 * which asserts it and registers this object as its listener. The win, defeat and draw callbacks
 * finish by dispatching EVENT_PLAYER_CONFIRMED_MATCH_END. A defeat also raises the captain level
 * stored in the save data and saves it.
 */
namespace Schach_und_Matt
{
	using UnityEngine;
	using SharpChess.Model;

	/// <summary>
	/// Computer controlled player.
	/// </summary>
	public class CCaptainPlayerController : CCPUPlayerController, IDralaviaEventListener
	{
		/// <summary>
		/// Set from outside through tutorialLogic; used for every speech playback and as the event
		/// source this controller listens to.
		/// </summary>
		private CTutorialLogic m_tutorialLogic;

		public CCaptainPlayerController()
		{
		}

		public CTutorialLogic tutorialLogic
		{
			get => m_tutorialLogic;
			set => m_tutorialLogic = value;
		}

		public override void OnInit()
		{
			base.OnInit();
			// The assert states the precondition that tutorialLogic is assigned before
			// initialisation, since the listener registration below dereferences it.
			CDralaviaDebug.Assert(tutorialLogic != null);
			tutorialLogic.AddDralaviaEventListener(this);
		}

		public override void OnDeInit()
		{
			// The null check lets deinitialisation run even if the tutorial logic was never
			// assigned.
			if (tutorialLogic != null)
			{
				tutorialLogic.RemoveDralaviaEventListener(this);
			}
		}

		public override void OnDrawRequestReceived()
		{
			// This one flag selects both the speech pair and which answer event is dispatched
			// below, so the spoken reply and the reply sent to the match stay consistent.
			bool bOfferAccepted = false;
			int id = -1;
			if (bOfferAccepted)
			{
				int[] responses = new int[] {
					11106,
					11107
				};
				id = responses[CRandom.instance.Next(responses.Length)];
			}
			else
			{
				int[] responses = new int[] {
					11108,
					11109
				};
				id = responses[CRandom.instance.Next(responses.Length)];
			}
			// Play random speech.
			tutorialLogic.PlaySpeech(null, id);

			if (bOfferAccepted)
			{
				DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_ACCEPT_DRAW);
			}
			else
			{
				DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_DECLINE_DRAW);
			}
		}

		public override void OnDrawRequestDeclined()
		{
		}

		public override void OnWin(EWinType aWinType)
		{
			// Play random speech.
			int id = -1;
			// Checkmate picks from one pair of speech ids; every other win type picks from the
			// second pair.
			if (aWinType == EWinType.CHECK_MATE)
			{
				int[] responses = new int[] {
					11100,
					11101
				};
				id = responses[CRandom.instance.Next(responses.Length)];
			}
			else
			{
				int[] responses = new int[] {
					11104,
					11105
				};
				id = responses[CRandom.instance.Next(responses.Length)];
			}
			tutorialLogic.PlaySpeech(null, id);
			DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
		}

		public override void OnDefeat(EWinType aWinType)
		{
			// Play random speech.
			int id = -1;
			// Only checkmate sets a speech id; for other win types id stays -1 and the check below
			// skips playback.
			if (aWinType == EWinType.CHECK_MATE)
			{
				int[] responses = new int[] {
					11102,
					11103
				};
				id = responses[CRandom.instance.Next(responses.Length)];
			}
		   
			if ( id != -1 )
				tutorialLogic.PlaySpeech( null, id);

			// Level up
			CPersistenceManager persistenceManager = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			// The level rises by one per defeat up to 16. For example, level 15 becomes 16 and is
			// saved, while a defeat at 16 instead marks the game as won. Both branches save before
			// the match-end event is dispatched.
			if (persistenceManager.saveGameData.captainLevel < 16)
			{
				persistenceManager.saveGameData.captainLevel += 1;
				persistenceManager.SaveGame();
				CDralaviaDebug.Log("Captain defeated. Level up! Level now: " + persistenceManager.saveGameData.captainLevel);
			}
			else
			{
				persistenceManager.saveGameData.gameWon = true;
				persistenceManager.SaveGame();

				CDralaviaDebug.Log("Captain defeated at highest level. Game won!");
			}
			
			DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
		}

		public override void OnDraw(EDrawType aDrawType)
		{
			// Play speech.
			int id = -1;
			switch (aDrawType)
			{
				case EDrawType.WHITE_STALE_MATE:
				case EDrawType.BLACK_STALE_MATE:
					// Compares the stalemated side with this controller's own colour to choose
					// between the two stalemate speeches.
					if (aDrawType == EDrawType.WHITE_STALE_MATE && color == Player.PlayerColourNames.White ||
						aDrawType == EDrawType.BLACK_STALE_MATE && color == Player.PlayerColourNames.Black)
					{
						// player draws with stale mate.
						id = 11111;
					}
					else
					{
						// captain draws with stale mate.
						id = 11110;
					}
					break;
				case EDrawType.THREE_MOVE_REPETITION:
					id = 11112;
					break;
				case EDrawType.FIFTY_MOVE:
					id = 11114;
					break;
				case EDrawType.INSUFFICIENT_MATERIAL:
					id = 11113;
					break;
			}
			// Draw types not handled by the switch leave id at -1, so no speech plays but the
			// match end is still confirmed.
			if ( id != -1 )
				tutorialLogic.PlaySpeech( null, id);

			DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
		}

		public override void OnInCheck()
		{
			int[] responses = new int[] {
				11115,
				11116
			};
			int id = responses[CRandom.instance.Next( responses.Length )];

			// Play random speech.
			tutorialLogic.PlaySpeech(null, id);
		}

		public override void OnOpponentInCheck()
		{
			int[] responses = new int[] {
				11128
			};
			int id = responses[CRandom.instance.Next( responses.Length )];

			// Play random speech.
			tutorialLogic.PlaySpeech(null, id);
		}

		/// <summary>
		/// Piece loss and piece win draw from separate six-id lists; the first two loss ids are the
		/// same ones OnInCheck uses.
		/// </summary>
		public override void OnPieceLost(Piece aPiece)
		{
			int[] responses = new int[] {
				11115,
				11116,
				11117,
				11118,
				11119,
				11120
			};
			int id = responses[CRandom.instance.Next( responses.Length )];

			// Play random speech.
			tutorialLogic.PlaySpeech(null, id);
		}

		public override void OnPieceWon(Piece aPiece)
		{
			int[] responses = new int[] {
				11121,
				11122,
				11123,
				11124,
				11125,
				11126
			};
			int id = responses[CRandom.instance.Next( responses.Length )];

			// Play random speech.
			tutorialLogic.PlaySpeech(null, id);
		}

		public override void OnPlayedMove(CMoveEventData aMoveEventData)
		{
		}

		public override void OnOpponentPlayedMove(CMoveEventData aMoveEventData)
		{
		}

		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			if (aSource == tutorialLogic)
			{
			}
		}
	}
}
