// Stands in for the chess engine's moves (Move and Moves).
using System;
using System.Collections;
using System.Collections.Generic;

namespace SharpChess.Model
{
	// One move: generated as a legal move, or played and kept in the game's history.
	public class Move
	{
		public enum MoveNames
		{
			Standard,
			CastleKingSide,
			CastleQueenSide,
			EnPassant,
			PawnPromotionQueen,
			PawnPromotionRook,
			PawnPromotionBishop,
			PawnPromotionKnight
		}

		private int m_turnNo;
		private int m_lastMoveTurnNo;
		private MoveNames m_name;
		private Piece m_piece;
		private Square m_from;
		private Square m_to;
		private Piece m_pieceCaptured;
		private int m_pieceCapturedOrdinal;

		// What a played move changed, for UndoMove.
		internal Square m_prevEnPassant;
		internal int m_prevHalfMoves;
		internal Player m_prevPlayerToPlay;

		public Move(int turnNo, int lastMoveTurnNo, MoveNames moveName, Piece piece, Square from, Square to, Piece pieceCaptured, int pieceCapturedOrdinal, int score)
		{
			m_turnNo = turnNo;
			m_lastMoveTurnNo = lastMoveTurnNo;
			m_name = moveName;
			m_piece = piece;
			m_from = from;
			m_to = to;
			m_pieceCaptured = pieceCaptured;
			m_pieceCapturedOrdinal = pieceCapturedOrdinal;
			Score = score;
		}

		public int TurnNo { get { return m_turnNo; } }

		public int LastMoveTurnNo { get { return m_lastMoveTurnNo; } }

		public MoveNames Name { get { return m_name; } }

		public Piece Piece { get { return m_piece; } }

		public Square From { get { return m_from; } }

		public Square To { get { return m_to; } }

		public Piece PieceCaptured { get { return m_pieceCaptured; } }

		public int PieceCapturedOrdinal { get { return m_pieceCapturedOrdinal; } }

		public int Score { get; internal set; }

		public string Description
		{
			get
			{
				switch (m_name)
				{
					case MoveNames.CastleKingSide: return "O-O";
					case MoveNames.CastleQueenSide: return "O-O-O";
				}
				string text = (m_piece.Name == Piece.PieceNames.Pawn || IsPromotion() ? "" : m_piece.Abbreviation)
					+ m_from.Name + (m_pieceCaptured != null ? "x" : "-") + m_to.Name;
				if (IsPromotion())
				{
					text += "=" + "QRBN"[m_name - MoveNames.PawnPromotionQueen];
				}
				return text;
			}
		}

		// True for a pawn move onto the last rank.
		public bool IsPromotion()
		{
			return m_name >= MoveNames.PawnPromotionQueen;
		}

		internal static Piece.PieceNames PromotionPiece(MoveNames name)
		{
			switch (name)
			{
				case MoveNames.PawnPromotionRook: return Piece.PieceNames.Rook;
				case MoveNames.PawnPromotionBishop: return Piece.PieceNames.Bishop;
				case MoveNames.PawnPromotionKnight: return Piece.PieceNames.Knight;
			}
			return Piece.PieceNames.Queen;
		}

		public override string ToString()
		{
			return Description;
		}
	}

	// An ordered list of moves.
	public class Moves : IEnumerable<Move>
	{
		private List<Move> m_moves = new List<Move>();

		public Moves()
		{
		}

		public int Count { get { return m_moves.Count; } }

		public Move this[int i] { get { return m_moves[i]; } }

		// The latest move, or null when empty.
		public Move Last { get { return m_moves.Count > 0 ? m_moves[m_moves.Count - 1] : null; } }

		internal void Add(Move move)
		{
			m_moves.Add(move);
		}

		internal void RemoveLast()
		{
			m_moves.RemoveAt(m_moves.Count - 1);
		}

		internal void Clear()
		{
			m_moves.Clear();
		}

		public IEnumerator<Move> GetEnumerator()
		{
			return m_moves.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_moves.GetEnumerator();
		}
	}
}
