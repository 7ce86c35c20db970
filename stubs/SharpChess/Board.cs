// Stands in for the chess engine's board (Board and Square): the 64 squares of the one game.
using System;

namespace SharpChess.Model
{
	// One square; the same object for the whole run.
	public class Square
	{
		private int m_file;
		private int m_rank;

		internal Square(int file, int rank)
		{
			m_file = file;
			m_rank = rank;
		}

		// 0..7, 0 = file a
		public int File { get { return m_file; } }

		// 0..7, 0 = rank 1
		public int Rank { get { return m_rank; } }

		// The occupant, or null; callers may also set it directly.
		public Piece Piece { get; set; }

		public string FileName { get { return ((char)('a' + m_file)).ToString(); } }

		public string RankName { get { return ((char)('1' + m_rank)).ToString(); } }

		public string Name { get { return FileName + RankName; } }

		public override string ToString()
		{
			return Name;
		}
	}

	// The board: square lookup by file/rank or by label.
	public static class Board
	{
		private static Square[] m_squares = CreateSquares();

		private static Square[] CreateSquares()
		{
			Square[] squares = new Square[64];
			for (int i = 0; i < 64; i++)
			{
				squares[i] = new Square(i % 8, i / 8);
			}
			return squares;
		}

		// The square at file/rank (0..7 each), or null off the board.
		public static Square GetSquare(int file, int rank)
		{
			if (file < 0 || file > 7 || rank < 0 || rank > 7)
			{
				return null;
			}
			return m_squares[rank * 8 + file];
		}

		// The square of a lower-case label such as "e4", or null.
		public static Square GetSquare(string label)
		{
			if (label == null || label.Length != 2)
			{
				return null;
			}
			return GetSquare(label[0] - 'a', label[1] - '1');
		}
	}
}
