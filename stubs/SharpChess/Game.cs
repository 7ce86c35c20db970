// Stands in for the chess engine's game (Game): the one game, its rules, moves and history.
using System;
using System.Collections.Generic;

namespace SharpChess.Model
{
	public delegate void GameEvent();

	public static class Game
	{
		private static readonly int[] KnightSteps = { 1, 2, 2, 1, 2, -1, 1, -2, -1, -2, -2, -1, -2, 1, -1, 2 };
		private static readonly int[] KingSteps = { 1, 0, 1, 1, 0, 1, -1, 1, -1, 0, -1, -1, 0, -1, 1, -1 };
		private static readonly int[] RookSteps = { 1, 0, -1, 0, 0, 1, 0, -1 };
		private static readonly int[] BishopSteps = { 1, 1, 1, -1, -1, 1, -1, -1 };

		private static Player m_playerWhite;
		private static Player m_playerBlack;
		private static Player m_playerToPlay;
		private static Moves m_moveHistory = new Moves();
		private static List<string> m_positions = new List<string>();
		private static int m_turnNo;
		private static int m_halfMoves;
		private static Square m_enPassant;
		private static event GameEvent m_boardPositionChanged;

		static Game()
		{
			ClockFixedTimePerMove = new TimeSpan(0, 0, 3);
			MaximumSearchDepth = 4;
			m_playerWhite = new Player(Player.PlayerColourNames.White);
			m_playerBlack = new Player(Player.PlayerColourNames.Black);
			New();
		}

		public static Player PlayerWhite { get { return m_playerWhite; } }

		public static Player PlayerBlack { get { return m_playerBlack; } }

		public static Player PlayerToPlay { get { return m_playerToPlay; } }

		public static Moves MoveHistory { get { return m_moveHistory; } }

		// Half-moves played since the start of the game (0 before the first move).
		public static int TurnNo { get { return m_turnNo; } }

		// Think time of the computer per move.
		public static TimeSpan ClockFixedTimePerMove { get; set; }

		public static int MaximumSearchDepth { get; set; }

		internal static int HalfMoveClock { get { return m_halfMoves; } }

		internal static Square EnPassantSquare { get { return m_enPassant; } }

		public static void AddBoardPositionChangedHandler(GameEvent handler)
		{
			m_boardPositionChanged += handler;
		}

		public static void RemoveBoardPositionChangedHandler(GameEvent handler)
		{
			m_boardPositionChanged -= handler;
		}

		public static void New()
		{
			New(Fen.GameStartPosition);
		}

		// Sets up a position ("" = the start position) with the same players, squares and pieces.
		public static void New(string fen)
		{
			Fen.Position position = Fen.Parse(string.IsNullOrEmpty(fen) ? Fen.GameStartPosition : fen);
			Player[] players = { m_playerWhite, m_playerBlack };

			for (int i = 0; i < 64; i++)
			{
				Board.GetSquare(i % 8, i / 8).Piece = null;
			}
			foreach (Player player in players)
			{
				player.Pieces.Clear();
				player.CapturedEnemyPieces.Clear();
				foreach (Piece piece in player.m_allPieces)
				{
					piece.Reset();
				}
			}

			for (int i = 0; i < 64; i++)
			{
				char c = position.Board[i];
				if (c == '\0')
				{
					continue;
				}
				Player player = char.IsUpper(c) ? m_playerWhite : m_playerBlack;
				Piece.PieceNames name = Fen.PieceName(c);
				Piece piece = FreePiece(player, name);
				if (piece == null)
				{
					piece = FreePiece(player, Piece.PieceNames.Pawn);
					piece.Promote(name);
				}
				Square square = Board.GetSquare(i % 8, i / 8);
				square.Piece = piece;
				piece.Square = square;
				piece.SetInPlay();

				int back = player == m_playerWhite ? 0 : 7;
				string rights = player == m_playerWhite ? "KQ" : "kq";
				if (name == Piece.PieceNames.King)
				{
					piece.NoOfMoves = (square.Rank == back && square.File == 4
						&& (position.Castling.IndexOf(rights[0]) >= 0 || position.Castling.IndexOf(rights[1]) >= 0)) ? 0 : 1;
				}
				else if (name == Piece.PieceNames.Rook)
				{
					piece.NoOfMoves = (square.Rank == back && ((square.File == 7 && position.Castling.IndexOf(rights[0]) >= 0)
						|| (square.File == 0 && position.Castling.IndexOf(rights[1]) >= 0))) ? 0 : 1;
				}
				else if (name == Piece.PieceNames.Pawn)
				{
					piece.NoOfMoves = square.Rank == (player == m_playerWhite ? 1 : 6) ? 0 : 1;
				}
			}

			foreach (Player player in players)
			{
				foreach (Piece piece in player.m_allPieces)
				{
					if (piece.IsInPlay)
					{
						player.Pieces.Add(piece);
					}
					else
					{
						player.OpposingPlayer.CapturedEnemyPieces.Add(piece);
					}
				}
			}

			m_playerToPlay = position.BlackToPlay ? m_playerBlack : m_playerWhite;
			m_enPassant = position.EnPassant;
			m_halfMoves = position.HalfMoves;
			m_turnNo = (position.FullMoves - 1) * 2 + (position.BlackToPlay ? 1 : 0);
			m_moveHistory.Clear();
			m_positions.Clear();
			m_positions.Add(Fen.PositionKey());
			OnBoardPositionChanged();
		}

		private static Piece FreePiece(Player player, Piece.PieceNames originalName)
		{
			foreach (Piece piece in player.m_allPieces)
			{
				if (!piece.IsInPlay && piece.OriginalName == originalName)
				{
					return piece;
				}
			}
			return null;
		}

		// Plays a move; the name picks the promotion piece.
		public static Move MakeAMove(Move.MoveNames name, Piece piece, Square to)
		{
			Move move = Apply(name, piece, to);
			m_moveHistory.Add(move);
			m_positions.Add(Fen.PositionKey());
			OnBoardPositionChanged();
			return move;
		}

		// Takes back the last move.
		public static void UndoMove()
		{
			Move move = m_moveHistory.Last;
			if (move == null)
			{
				return;
			}
			Revert(move);
			m_moveHistory.RemoveLast();
			m_positions.RemoveAt(m_positions.Count - 1);
			OnBoardPositionChanged();
		}

		// The computer plays a move for the side to play.
		public static void Think()
		{
			m_playerToPlay.Brain.Think();
		}

		public static void TerminateGame()
		{
			m_playerWhite.Brain.Abort();
			m_playerBlack.Brain.Abort();
		}

		private static void OnBoardPositionChanged()
		{
			if (m_boardPositionChanged != null)
			{
				m_boardPositionChanged();
			}
		}

		// Puts a move on the board and returns what it changed.
		internal static Move Apply(Move.MoveNames requested, Piece piece, Square to)
		{
			Square from = piece.Square;
			bool isPawn = piece.Name == Piece.PieceNames.Pawn;
			Move.MoveNames name = Move.MoveNames.Standard;
			Piece captured = (to.Piece != null && to.Piece.Player != piece.Player) ? to.Piece : null;

			if (isPawn && from.File != to.File && to.Piece == null)
			{
				Piece victim = Board.GetSquare(to.File, from.Rank).Piece;
				if (victim != null && victim.Player != piece.Player)
				{
					captured = victim;
					name = Move.MoveNames.EnPassant;
				}
			}
			else if (piece.Name == Piece.PieceNames.King && Math.Abs(to.File - from.File) == 2)
			{
				name = to.File > from.File ? Move.MoveNames.CastleKingSide : Move.MoveNames.CastleQueenSide;
			}
			else if (isPawn && to.Rank == LastRank(piece.Player))
			{
				name = requested >= Move.MoveNames.PawnPromotionQueen ? requested : Move.MoveNames.PawnPromotionQueen;
			}

			Move move = new Move(m_turnNo, m_turnNo - 1, name, piece, from, to, captured,
				captured != null ? captured.Player.Pieces.IndexOf(captured) : -1, 0);
			move.m_prevEnPassant = m_enPassant;
			move.m_prevHalfMoves = m_halfMoves;
			move.m_prevPlayerToPlay = m_playerToPlay;

			if (captured != null)
			{
				captured.Capture();
			}
			MovePiece(piece, from, to, 1);
			if (name == Move.MoveNames.CastleKingSide || name == Move.MoveNames.CastleQueenSide)
			{
				Square rookFrom = Board.GetSquare(name == Move.MoveNames.CastleKingSide ? 7 : 0, from.Rank);
				if (rookFrom.Piece != null)
				{
					MovePiece(rookFrom.Piece, rookFrom, Board.GetSquare(name == Move.MoveNames.CastleKingSide ? 5 : 3, from.Rank), 1);
				}
			}
			if (move.IsPromotion())
			{
				piece.Promote(Move.PromotionPiece(name));
			}

			m_enPassant = (isPawn && Math.Abs(to.Rank - from.Rank) == 2) ? Board.GetSquare(from.File, (from.Rank + to.Rank) / 2) : null;
			m_halfMoves = (isPawn || captured != null) ? 0 : m_halfMoves + 1;
			m_turnNo++;
			m_playerToPlay = piece.Player.OpposingPlayer;
			return move;
		}

		// Takes a move made by Apply off the board again.
		internal static void Revert(Move move)
		{
			Piece piece = move.Piece;
			if (move.IsPromotion())
			{
				piece.Demote();
			}
			if (move.Name == Move.MoveNames.CastleKingSide || move.Name == Move.MoveNames.CastleQueenSide)
			{
				Square rookTo = Board.GetSquare(move.Name == Move.MoveNames.CastleKingSide ? 5 : 3, move.From.Rank);
				if (rookTo.Piece != null)
				{
					MovePiece(rookTo.Piece, rookTo, Board.GetSquare(move.Name == Move.MoveNames.CastleKingSide ? 7 : 0, move.From.Rank), -1);
				}
			}
			MovePiece(piece, move.To, move.From, -1);
			if (move.PieceCaptured != null)
			{
				Square square = move.Name == Move.MoveNames.EnPassant ? Board.GetSquare(move.To.File, move.From.Rank) : move.To;
				move.PieceCaptured.Uncapture(move.PieceCapturedOrdinal);
				square.Piece = move.PieceCaptured;
				move.PieceCaptured.Square = square;
			}
			m_enPassant = move.m_prevEnPassant;
			m_halfMoves = move.m_prevHalfMoves;
			m_playerToPlay = move.m_prevPlayerToPlay;
			m_turnNo--;
		}

		private static void MovePiece(Piece piece, Square from, Square to, int count)
		{
			if (from.Piece == piece)
			{
				from.Piece = null;
			}
			to.Piece = piece;
			piece.Square = to;
			piece.NoOfMoves += count;
		}

		private static int LastRank(Player player)
		{
			return player == m_playerWhite ? 7 : 0;
		}

		// The square of the player's king on the board, or null.
		internal static Square FindKing(Player player)
		{
			for (int i = 0; i < 64; i++)
			{
				Square square = Board.GetSquare(i % 8, i / 8);
				if (square.Piece != null && square.Piece.Player == player && square.Piece.Name == Piece.PieceNames.King)
				{
					return square;
				}
			}
			return null;
		}

		// Whether a piece of the player attacks the square.
		internal static bool IsAttacked(Square square, Player by)
		{
			if (Attacks(square, by, KnightSteps, false, Piece.PieceNames.Knight, Piece.PieceNames.Knight)
				|| Attacks(square, by, KingSteps, false, Piece.PieceNames.King, Piece.PieceNames.King)
				|| Attacks(square, by, RookSteps, true, Piece.PieceNames.Rook, Piece.PieceNames.Queen)
				|| Attacks(square, by, BishopSteps, true, Piece.PieceNames.Bishop, Piece.PieceNames.Queen))
			{
				return true;
			}
			int pawnRank = square.Rank - (by == m_playerWhite ? 1 : -1);
			for (int df = -1; df <= 1; df += 2)
			{
				Square pawn = Board.GetSquare(square.File + df, pawnRank);
				if (pawn != null && pawn.Piece != null && pawn.Piece.Player == by && pawn.Piece.Name == Piece.PieceNames.Pawn)
				{
					return true;
				}
			}
			return false;
		}

		private static bool Attacks(Square square, Player by, int[] steps, bool slide, Piece.PieceNames name1, Piece.PieceNames name2)
		{
			for (int i = 0; i < steps.Length; i += 2)
			{
				Square next = Board.GetSquare(square.File + steps[i], square.Rank + steps[i + 1]);
				while (next != null)
				{
					Piece piece = next.Piece;
					if (piece != null)
					{
						if (piece.Player == by && (piece.Name == name1 || piece.Name == name2))
						{
							return true;
						}
						break;
					}
					if (!slide)
					{
						break;
					}
					next = Board.GetSquare(next.File + steps[i], next.Rank + steps[i + 1]);
				}
			}
			return false;
		}

		// Appends the legal moves of the piece standing on the square.
		internal static void GenerateMoves(Piece piece, Square from, Moves moves)
		{
			Player player = piece.Player;
			Player opponent = player.OpposingPlayer;
			Square king = FindKing(player);
			switch (piece.Name)
			{
				case Piece.PieceNames.Pawn:
					{
						int dir = player == m_playerWhite ? 1 : -1;
						Square one = Board.GetSquare(from.File, from.Rank + dir);
						if (one != null && one.Piece == null)
						{
							AddPawnMove(piece, from, one, null, null, king, moves);
							Square two = Board.GetSquare(from.File, from.Rank + 2 * dir);
							if (from.Rank == (player == m_playerWhite ? 1 : 6) && two.Piece == null)
							{
								AddMove(piece, from, two, Move.MoveNames.Standard, null, null, king, moves);
							}
						}
						for (int df = -1; df <= 1; df += 2)
						{
							Square to = Board.GetSquare(from.File + df, from.Rank + dir);
							if (to == null)
							{
								continue;
							}
							if (to.Piece != null && to.Piece.Player == opponent)
							{
								AddPawnMove(piece, from, to, to.Piece, to, king, moves);
							}
							else if (to.Piece == null && to == m_enPassant && player == m_playerToPlay)
							{
								Square victim = Board.GetSquare(to.File, from.Rank);
								if (victim.Piece != null && victim.Piece.Player == opponent && victim.Piece.Name == Piece.PieceNames.Pawn)
								{
									AddMove(piece, from, to, Move.MoveNames.EnPassant, victim.Piece, victim, king, moves);
								}
							}
						}
					}
					break;
				case Piece.PieceNames.Knight:
					AddSteps(piece, from, KnightSteps, false, king, moves);
					break;
				case Piece.PieceNames.Bishop:
					AddSteps(piece, from, BishopSteps, true, king, moves);
					break;
				case Piece.PieceNames.Rook:
					AddSteps(piece, from, RookSteps, true, king, moves);
					break;
				case Piece.PieceNames.Queen:
					AddSteps(piece, from, RookSteps, true, king, moves);
					AddSteps(piece, from, BishopSteps, true, king, moves);
					break;
				case Piece.PieceNames.King:
					AddSteps(piece, from, KingSteps, false, king, moves);
					int back = player == m_playerWhite ? 0 : 7;
					if (piece.NoOfMoves == 0 && from.Rank == back && from.File == 4 && !IsAttacked(from, opponent))
					{
						AddCastle(piece, from, 7, Move.MoveNames.CastleKingSide, king, moves);
						AddCastle(piece, from, 0, Move.MoveNames.CastleQueenSide, king, moves);
					}
					break;
			}
		}

		private static void AddCastle(Piece king, Square from, int rookFile, Move.MoveNames name, Square kingSquare, Moves moves)
		{
			Piece rook = Board.GetSquare(rookFile, from.Rank).Piece;
			if (rook == null || rook.Player != king.Player || rook.Name != Piece.PieceNames.Rook || rook.NoOfMoves != 0)
			{
				return;
			}
			int dir = rookFile > from.File ? 1 : -1;
			for (int file = from.File + dir; file != rookFile; file += dir)
			{
				if (Board.GetSquare(file, from.Rank).Piece != null)
				{
					return;
				}
			}
			if (IsAttacked(Board.GetSquare(from.File + dir, from.Rank), king.Player.OpposingPlayer))
			{
				return;
			}
			AddMove(king, from, Board.GetSquare(from.File + 2 * dir, from.Rank), name, null, null, kingSquare, moves);
		}

		private static void AddSteps(Piece piece, Square from, int[] steps, bool slide, Square king, Moves moves)
		{
			for (int i = 0; i < steps.Length; i += 2)
			{
				Square to = Board.GetSquare(from.File + steps[i], from.Rank + steps[i + 1]);
				while (to != null)
				{
					if (to.Piece != null)
					{
						if (to.Piece.Player != piece.Player)
						{
							AddMove(piece, from, to, Move.MoveNames.Standard, to.Piece, to, king, moves);
						}
						break;
					}
					AddMove(piece, from, to, Move.MoveNames.Standard, null, null, king, moves);
					if (!slide)
					{
						break;
					}
					to = Board.GetSquare(to.File + steps[i], to.Rank + steps[i + 1]);
				}
			}
		}

		private static void AddPawnMove(Piece piece, Square from, Square to, Piece captured, Square capturedSquare, Square king, Moves moves)
		{
			if (to.Rank == LastRank(piece.Player))
			{
				for (Move.MoveNames name = Move.MoveNames.PawnPromotionQueen; name <= Move.MoveNames.PawnPromotionKnight; name++)
				{
					AddMove(piece, from, to, name, captured, capturedSquare, king, moves);
				}
			}
			else
			{
				AddMove(piece, from, to, Move.MoveNames.Standard, captured, capturedSquare, king, moves);
			}
		}

		// Adds the move unless it leaves the mover's king attacked.
		private static void AddMove(Piece piece, Square from, Square to, Move.MoveNames name, Piece captured, Square capturedSquare, Square king, Moves moves)
		{
			Piece onTo = to.Piece;
			from.Piece = null;
			if (capturedSquare != null)
			{
				capturedSquare.Piece = null;
			}
			to.Piece = piece;
			Square kingNow = piece.Name == Piece.PieceNames.King ? to : king;
			bool legal = kingNow == null || !IsAttacked(kingNow, piece.Player.OpposingPlayer);
			to.Piece = onTo;
			if (capturedSquare != null)
			{
				capturedSquare.Piece = captured;
			}
			from.Piece = piece;
			if (legal)
			{
				moves.Add(new Move(m_turnNo, m_turnNo - 1, name, piece, from, to, captured,
					captured != null ? captured.Player.Pieces.IndexOf(captured) : -1, 0));
			}
		}

		// How often the current position has stood in this game.
		internal static int RepetitionCount()
		{
			string current = m_positions[m_positions.Count - 1];
			int count = 0;
			foreach (string position in m_positions)
			{
				if (position == current)
				{
					count++;
				}
			}
			return count;
		}

		// Neither side can mate: no pawn, rook or queen, and one minor piece at most or only bishops on one colour.
		internal static bool IsInsufficientMaterial()
		{
			int minors = 0;
			int knights = 0;
			int lightBishops = 0;
			int darkBishops = 0;
			for (int i = 0; i < 64; i++)
			{
				Piece piece = Board.GetSquare(i % 8, i / 8).Piece;
				if (piece == null || piece.Name == Piece.PieceNames.King)
				{
					continue;
				}
				if (piece.Name == Piece.PieceNames.Knight)
				{
					knights++;
				}
				else if (piece.Name == Piece.PieceNames.Bishop)
				{
					if ((i % 8 + i / 8) % 2 == 0)
					{
						darkBishops++;
					}
					else
					{
						lightBishops++;
					}
				}
				else
				{
					return false;
				}
				minors++;
			}
			return minors <= 1 || (knights == 0 && (lightBishops == 0 || darkBishops == 0));
		}
	}
}
