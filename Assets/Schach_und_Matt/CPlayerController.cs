using SharpChess.Model;

namespace Schach_und_Matt
{
	/// <summary>
	/// Base of the human, computer and remote sides of a match. The mediator wires player,
	/// opponent and board before Init; the match callbacks do nothing unless a side overrides
	/// them. Events go out with this controller as their source.
	/// </summary>
	public class CPlayerController : CDralaviaEventDispatcher
	{
		public const int EVENT_PLAYER_GAVEUP = 0;
		public const int EVENT_PLAYER_REQUEST_DRAW = 1;
		public const int EVENT_PLAYER_ACCEPT_DRAW = 2;
		public const int EVENT_PLAYER_DECLINE_DRAW = 3;
		public const int EVENT_PLAYER_CONFIRMED_MATCH_END = 4;
		public const int EVENT_PLAYER_RESTART_REQUEST = 5;

		private Player m_player;
		public Player player { get { return m_player; } set { m_player = value; } }

		private CPlayerController m_opponent;
		public CPlayerController opponent { get { return m_opponent; } set { m_opponent = value; } }

		private CBoardLogic m_boardLogic;
		public CBoardLogic boardLogic { get { return m_boardLogic; } set { m_boardLogic = value; } }

		public Player.PlayerColourNames color { get { return m_player.Colour; } }

		public void Init()
		{
			OnInit();
		}

		public void DeInit()
		{
			OnDeInit();
		}

		public virtual void OnInit()
		{
		}

		public virtual void OnDeInit()
		{
		}

		/// <summary>
		/// -1 stands for a side without a rating.
		/// </summary>
		public virtual int GetEloRating()
		{
			return -1;
		}

		public virtual void OnDrawRequestReceived()
		{
		}

		public virtual void OnDrawRequestDeclined()
		{
		}

		public virtual void OnWin(EWinType aWinType)
		{
		}

		public virtual void OnDefeat(EWinType aWinType)
		{
		}

		public virtual void OnDraw(EDrawType aDrawType)
		{
		}

		public virtual void OnPlayedMove(CMoveEventData aMoveEventData)
		{
		}

		public virtual void OnOpponentPlayedMove(CMoveEventData aMoveEventData)
		{
		}

		public virtual void OnPieceLost(Piece aPiece)
		{
		}

		public virtual void OnPieceWon(Piece aPiece)
		{
		}

		public virtual void OnInCheck()
		{
		}

		public virtual void OnOpponentInCheck()
		{
		}
	}
}
