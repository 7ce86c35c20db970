// Stands in for the chess engine's players (Player): White and Black of the one game.
using System;
using SharpChess.Model.AI;

namespace SharpChess.Model
{
	public class Player
	{
		public enum PlayerColourNames
		{
			White,
			Black
		}

		// The game tells apart only Human and Computer; the other names act as one of them.
		public enum PlayerIntellegenceNames
		{
			Human,
			Computer,
			None = Human,
			Manual = Human,
			DepthSearch = Computer
		}

		public enum PlayerStatusNames
		{
			Normal,
			InCheck,
			InCheckMate,
			InStaleMate
		}

		private PlayerColourNames m_colour;
		private Pieces m_pieces = new Pieces();
		private Pieces m_capturedEnemyPieces = new Pieces();
		private Brain m_brain;

		// The 16 pieces this player owns, in a fixed order, whether in play or not.
		internal Piece[] m_allPieces = new Piece[16];

		internal Player(PlayerColourNames colour)
		{
			m_colour = colour;
			m_brain = new Brain(this);
			int back = colour == PlayerColourNames.White ? 0 : 7;
			int front = colour == PlayerColourNames.White ? 1 : 6;
			Piece.PieceNames[] order = { Piece.PieceNames.Rook, Piece.PieceNames.Knight, Piece.PieceNames.Bishop, Piece.PieceNames.Queen,
				Piece.PieceNames.King, Piece.PieceNames.Bishop, Piece.PieceNames.Knight, Piece.PieceNames.Rook };
			for (int file = 0; file < 8; file++)
			{
				m_allPieces[file] = new Piece(this, order[file], Board.GetSquare(file, back));
				m_allPieces[8 + file] = new Piece(this, Piece.PieceNames.Pawn, Board.GetSquare(file, front));
			}
		}

		public PlayerColourNames Colour { get { return m_colour; } }

		public PlayerIntellegenceNames Intellegence { get; set; }

		public Player OpposingPlayer
		{
			get { return this == Game.PlayerWhite ? Game.PlayerBlack : Game.PlayerWhite; }
		}

		// Own pieces in play.
		public Pieces Pieces { get { return m_pieces; } }

		// Enemy pieces this player has taken.
		public Pieces CapturedEnemyPieces { get { return m_capturedEnemyPieces; } }

		public Brain Brain { get { return m_brain; } }

		public bool CanMove
		{
			get
			{
				Moves moves = new Moves();
				GenerateLegalMoves(moves);
				return moves.Count > 0;
			}
		}

		// The king is attacked (never without a king).
		public bool IsInCheck
		{
			get
			{
				Square king = Game.FindKing(this);
				return king != null && Game.IsAttacked(king, OpposingPlayer);
			}
		}

		public bool IsInCheckMate
		{
			get { return IsInCheck && !CanMove; }
		}

		public PlayerStatusNames Status
		{
			get
			{
				bool check = IsInCheck;
				if (this == Game.PlayerToPlay && !CanMove)
				{
					return check ? PlayerStatusNames.InCheckMate : PlayerStatusNames.InStaleMate;
				}
				return check ? PlayerStatusNames.InCheck : PlayerStatusNames.Normal;
			}
		}

		public bool CanClaimThreeMoveRepetitionDraw
		{
			get { return Game.RepetitionCount() >= 3; }
		}

		public bool CanClaimFiftyMoveDraw
		{
			get { return Game.HalfMoveClock >= 100; }
		}

		public bool CanClaimInsufficientMaterialDraw
		{
			get { return Game.IsInsufficientMaterial(); }
		}

		// Appends all legal moves of this player.
		public void GenerateLegalMoves(Moves moves)
		{
			for (int i = 0; i < 64; i++)
			{
				Square square = Board.GetSquare(i % 8, i / 8);
				if (square.Piece != null && square.Piece.Player == this)
				{
					Game.GenerateMoves(square.Piece, square, moves);
				}
			}
		}

		public override string ToString()
		{
			return m_colour.ToString();
		}
	}
}
