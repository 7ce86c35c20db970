// Stands in for the chess engine's pieces (Piece and Pieces): the 32 pieces of the one game.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SharpChess.Model
{
	// One piece; the same object for the whole run, captured or not.
	public class Piece
	{
		public enum PieceNames
		{
			King,
			Queen,
			Rook,
			Bishop,
			Knight,
			Pawn
		}

		private PieceNames m_name;
		private Player m_player;

		internal Piece(Player player, PieceNames name, Square square)
		{
			m_player = player;
			m_name = name;
			OriginalName = name;
			Square = square;
			IsInPlay = true;
		}

		public PieceNames Name { get { return m_name; } }

		// The square it stands on; a captured piece keeps its last square.
		public Square Square { get; set; }

		public Player Player { get { return m_player; } }

		public bool IsInPlay { get; private set; }

		public bool HasBeenPromoted { get; private set; }

		public int NoOfMoves { get; set; }

		internal PieceNames OriginalName { get; private set; }

		public string Abbreviation
		{
			get { return m_name == PieceNames.Knight ? "N" : m_name.ToString().Substring(0, 1); }
		}

		// Material value in centipawns (the king counts nothing).
		internal int Value
		{
			get
			{
				switch (m_name)
				{
					case PieceNames.Queen: return 900;
					case PieceNames.Rook: return 500;
					case PieceNames.Bishop: return 300;
					case PieceNames.Knight: return 300;
					case PieceNames.Pawn: return 100;
				}
				return 0;
			}
		}

		// Takes the piece off the board into the opponent's captured pile; it keeps its Square.
		public void Capture()
		{
			if (!IsInPlay)
			{
				return;
			}
			if (Square != null && Square.Piece == this)
			{
				Square.Piece = null;
			}
			m_player.Pieces.Remove(this);
			m_player.OpposingPlayer.CapturedEnemyPieces.Add(this);
			IsInPlay = false;
		}

		// Brings a captured piece back into its owner's pieces at the given index; the caller places it.
		public void Uncapture(int ordinal)
		{
			if (IsInPlay)
			{
				return;
			}
			m_player.OpposingPlayer.CapturedEnemyPieces.Remove(this);
			m_player.Pieces.Insert(ordinal, this);
			IsInPlay = true;
		}

		public void Promote(PieceNames to)
		{
			m_name = to;
			HasBeenPromoted = true;
		}

		public void Demote()
		{
			m_name = PieceNames.Pawn;
			HasBeenPromoted = false;
		}

		// Resets a piece to its original kind, out of play, for a new game.
		internal void Reset()
		{
			m_name = OriginalName;
			HasBeenPromoted = false;
			IsInPlay = false;
			NoOfMoves = 0;
		}

		internal void SetInPlay()
		{
			IsInPlay = true;
		}

		// Appends the legal moves of this piece.
		public void GenerateLegalMoves(Moves moves)
		{
			if (IsInPlay && Square != null && Square.Piece == this)
			{
				Game.GenerateMoves(this, Square, moves);
			}
		}

		public override string ToString()
		{
			return m_player.Colour + " " + m_name + " " + Square;
		}
	}

	// An ordered list of pieces (a player's pieces, or the enemy pieces it captured).
	public class Pieces : IEnumerable<Piece>
	{
		private List<Piece> m_pieces = new List<Piece>();

		public int Count { get { return m_pieces.Count; } }

		public Piece Item(int i)
		{
			return m_pieces[i];
		}

		internal int IndexOf(Piece piece)
		{
			return m_pieces.IndexOf(piece);
		}

		internal void Add(Piece piece)
		{
			m_pieces.Add(piece);
		}

		internal void Insert(int ordinal, Piece piece)
		{
			m_pieces.Insert(Math.Max(0, Math.Min(ordinal, m_pieces.Count)), piece);
		}

		internal void Remove(Piece piece)
		{
			m_pieces.Remove(piece);
		}

		internal void Clear()
		{
			m_pieces.Clear();
		}

		public IEnumerator<Piece> GetEnumerator()
		{
			return m_pieces.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_pieces.GetEnumerator();
		}
	}
}
