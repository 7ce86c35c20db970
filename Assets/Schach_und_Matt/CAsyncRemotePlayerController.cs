using UnityEngine;
using SharpChess.Model;

namespace Schach_und_Matt
{
	/// <summary>
	/// Async remote player controller.
	/// </summary>
	internal class CAsyncRemotePlayerController : CPlayerController
	{
		/// <summary>
		/// -1 is returned until SetEloRating has been called.
		/// </summary>
		private int m_eloRating = -1;

		public CAsyncRemotePlayerController()
		{
		}

		/// <summary>
		/// Sets the Elo rating of this player.
		/// </summary>
		/// <param name="aEloRating">Elo rating.</param>
		public void SetEloRating(int aEloRating)
		{
			m_eloRating = aEloRating;
		}

		public override int GetEloRating()
		{
			return m_eloRating;
		}

		/// <summary>
		/// Every game result only dismisses this controller, so no result handling happens here.
		/// </summary>
		public override void OnDefeat(EWinType aWinType)
		{
			DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
		}

		public override void OnWin(EWinType aWinType)
		{
			DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
		}

		public override void OnDraw(EDrawType aDrawType)
		{
			DispatchDralaviaEvent(CPlayerController.EVENT_PLAYER_CONFIRMED_MATCH_END);
		}
	}
}
