// Stands in for the chess engine's FEN reader and writer (Fen).
using System;
using System.Text;

namespace SharpChess.Model
{
	public static class Fen
	{
		public const string GameStartPosition = "rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq - 0 1";

		// A position read from a FEN string.
		internal class Position
		{
			public char[] Board = new char[64];
			public bool BlackToPlay;
			public string Castling = "-";
			public Square EnPassant;
			public int HalfMoves;
			public int FullMoves = 1;
		}

		// Throws on an invalid FEN string (an empty one included).
		public static void Validate(string fen)
		{
			Parse(fen);
		}

		// The FEN string of the pieces as they stand on the squares now.
		public static string GetBoardPosition()
		{
			return PositionKey() + " " + Game.HalfMoveClock + " " + (Game.TurnNo / 2 + 1);
		}

		// The first four FEN fields: placement, side to play, castling rights, en passant square.
		internal static string PositionKey()
		{
			StringBuilder text = new StringBuilder();
			for (int rank = 7; rank >= 0; rank--)
			{
				int empty = 0;
				for (int file = 0; file < 8; file++)
				{
					Piece piece = Board.GetSquare(file, rank).Piece;
					if (piece == null)
					{
						empty++;
						continue;
					}
					if (empty > 0)
					{
						text.Append(empty);
						empty = 0;
					}
					text.Append(piece.Player == Game.PlayerWhite ? piece.Abbreviation : piece.Abbreviation.ToLower());
				}
				if (empty > 0)
				{
					text.Append(empty);
				}
				if (rank > 0)
				{
					text.Append('/');
				}
			}
			text.Append(Game.PlayerToPlay == Game.PlayerWhite ? " w " : " b ");

			string castling = CastlingRight(Game.PlayerWhite, 7, "K") + CastlingRight(Game.PlayerWhite, 0, "Q")
				+ CastlingRight(Game.PlayerBlack, 7, "k") + CastlingRight(Game.PlayerBlack, 0, "q");
			text.Append(castling.Length > 0 ? castling : "-");

			Square ep = Game.EnPassantSquare;
			text.Append(' ');
			text.Append(ep != null && CanTakeEnPassant(ep) ? ep.Name : "-");
			return text.ToString();
		}

		private static string CastlingRight(Player player, int rookFile, string letter)
		{
			int back = player == Game.PlayerWhite ? 0 : 7;
			Piece king = Board.GetSquare(4, back).Piece;
			Piece rook = Board.GetSquare(rookFile, back).Piece;
			bool right = king != null && king.Player == player && king.Name == Piece.PieceNames.King && king.NoOfMoves == 0
				&& rook != null && rook.Player == player && rook.Name == Piece.PieceNames.Rook && rook.NoOfMoves == 0;
			return right ? letter : "";
		}

		// A pawn of the side to play stands beside the pawn that just stepped over the square.
		private static bool CanTakeEnPassant(Square ep)
		{
			int rank = ep.Rank + (Game.PlayerToPlay == Game.PlayerWhite ? -1 : 1);
			Piece victim = Board.GetSquare(ep.File, rank).Piece;
			if (ep.Piece != null || victim == null || victim.Player == Game.PlayerToPlay || victim.Name != Piece.PieceNames.Pawn)
			{
				return false;
			}
			for (int df = -1; df <= 1; df += 2)
			{
				Square square = Board.GetSquare(ep.File + df, rank);
				if (square != null && square.Piece != null && square.Piece.Player == Game.PlayerToPlay && square.Piece.Name == Piece.PieceNames.Pawn)
				{
					return true;
				}
			}
			return false;
		}

		internal static Piece.PieceNames PieceName(char c)
		{
			switch (char.ToUpper(c))
			{
				case 'K': return Piece.PieceNames.King;
				case 'Q': return Piece.PieceNames.Queen;
				case 'R': return Piece.PieceNames.Rook;
				case 'B': return Piece.PieceNames.Bishop;
				case 'N': return Piece.PieceNames.Knight;
				case 'P': return Piece.PieceNames.Pawn;
			}
			throw new ArgumentException("Invalid FEN piece: " + c);
		}

		// Reads a FEN string; the fields after the placement may be left out.
		internal static Position Parse(string fen)
		{
			if (fen == null)
			{
				throw new ArgumentException("Invalid FEN: null");
			}
			string[] fields = fen.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (fields.Length < 1 || fields.Length > 6)
			{
				throw new ArgumentException("Invalid FEN: \"" + fen + "\"");
			}
			Position position = new Position();

			string[] ranks = fields[0].Split('/');
			if (ranks.Length != 8)
			{
				throw new ArgumentException("Invalid FEN placement: " + fields[0]);
			}
			// per colour: kings, queens, rooks, bishops, knights, pawns
			int[,] counts = new int[2, 6];
			for (int i = 0; i < 8; i++)
			{
				int rank = 7 - i;
				int file = 0;
				foreach (char c in ranks[i])
				{
					if (c >= '1' && c <= '8')
					{
						file += c - '0';
						continue;
					}
					Piece.PieceNames name = PieceName(c);
					if (file > 7 || (name == Piece.PieceNames.Pawn && (rank == 0 || rank == 7)))
					{
						throw new ArgumentException("Invalid FEN placement: " + fields[0]);
					}
					position.Board[rank * 8 + file] = c;
					counts[char.IsUpper(c) ? 0 : 1, (int)name]++;
					file++;
				}
				if (file != 8)
				{
					throw new ArgumentException("Invalid FEN placement: " + fields[0]);
				}
			}
			for (int colour = 0; colour < 2; colour++)
			{
				int pawns = counts[colour, (int)Piece.PieceNames.Pawn];
				int promoted = Math.Max(0, counts[colour, (int)Piece.PieceNames.Queen] - 1) + Math.Max(0, counts[colour, (int)Piece.PieceNames.Rook] - 2)
					+ Math.Max(0, counts[colour, (int)Piece.PieceNames.Bishop] - 2) + Math.Max(0, counts[colour, (int)Piece.PieceNames.Knight] - 2);
				if (counts[colour, (int)Piece.PieceNames.King] > 1 || pawns + promoted > 8)
				{
					throw new ArgumentException("Invalid FEN: too many pieces in " + fields[0]);
				}
			}

			if (fields.Length > 1)
			{
				if (fields[1] != "w" && fields[1] != "b")
				{
					throw new ArgumentException("Invalid FEN side to play: " + fields[1]);
				}
				position.BlackToPlay = fields[1] == "b";
			}
			if (fields.Length > 2)
			{
				if (fields[2] != "-")
				{
					foreach (char c in fields[2])
					{
						if ("KQkq".IndexOf(c) < 0)
						{
							throw new ArgumentException("Invalid FEN castling: " + fields[2]);
						}
					}
				}
				position.Castling = fields[2];
			}
			if (fields.Length > 3 && fields[3] != "-")
			{
				position.EnPassant = Board.GetSquare(fields[3]);
				if (position.EnPassant == null || (position.EnPassant.Rank != 2 && position.EnPassant.Rank != 5))
				{
					throw new ArgumentException("Invalid FEN en passant square: " + fields[3]);
				}
			}
			if (fields.Length > 4 && (!int.TryParse(fields[4], out position.HalfMoves) || position.HalfMoves < 0))
			{
				throw new ArgumentException("Invalid FEN half-move clock: " + fields[4]);
			}
			if (fields.Length > 5 && (!int.TryParse(fields[5], out position.FullMoves) || position.FullMoves < 1))
			{
				throw new ArgumentException("Invalid FEN move number: " + fields[5]);
			}
			return position;
		}
	}
}
