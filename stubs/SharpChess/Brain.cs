// Stands in for the chess engine's computer player (Brain): an alpha-beta search over material.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SharpChess.Model;

namespace SharpChess.Model.AI
{
	public delegate void BrainEvent();

	public class Brain
	{
		private const int MateScore = 100000;

		private Player m_player;
		private bool m_abort;
		private long m_nodes;
		private Stopwatch m_clock = new Stopwatch();
		private event BrainEvent m_moveConsidered;
		private event BrainEvent m_readyToMakeMove;
		private event BrainEvent m_thinkingBeginning;

		internal Brain(Player player)
		{
			m_player = player;
		}

		public void AddMoveConsideredEventHandler(BrainEvent handler)
		{
			m_moveConsidered += handler;
		}

		public void RemoveMoveConsideredEventHandler(BrainEvent handler)
		{
			m_moveConsidered -= handler;
		}

		public void AddReadyToMakeMoveEventHandler(BrainEvent handler)
		{
			m_readyToMakeMove += handler;
		}

		public void RemoveReadyToMakeMoveEventHandler(BrainEvent handler)
		{
			m_readyToMakeMove -= handler;
		}

		public void AddThinkingBeginningEventHandler(BrainEvent handler)
		{
			m_thinkingBeginning += handler;
		}

		public void RemoveThinkingBeginningEventHandler(BrainEvent handler)
		{
			m_thinkingBeginning -= handler;
		}

		internal void Abort()
		{
			m_abort = true;
		}

		// Searches deeper and deeper until the depth cap or the time per move, plays the best move found, then tells the listeners.
		internal void Think()
		{
			m_abort = false;
			m_nodes = 0;
			m_clock.Restart();
			Raise(m_thinkingBeginning);

			Moves legal = new Moves();
			m_player.GenerateLegalMoves(legal);
			if (legal.Count == 0)
			{
				return;
			}
			List<Move> rootMoves = Ordered(legal);
			Move best = rootMoves[0];
			int bestScore = 0;
			for (int depth = 1; depth <= Math.Max(1, Game.MaximumSearchDepth); depth++)
			{
				Move iterationBest = null;
				int alpha = -MateScore - 1;
				foreach (Move move in rootMoves)
				{
					Move played = Game.Apply(move.Name, move.Piece, move.To);
					int score = -Search(depth - 1, -MateScore - 1, -alpha, 1);
					Game.Revert(played);
					if (m_abort)
					{
						break;
					}
					Raise(m_moveConsidered);
					if (score > alpha)
					{
						alpha = score;
						iterationBest = move;
					}
				}
				if (m_abort)
				{
					break;
				}
				best = iterationBest;
				bestScore = alpha;
				// The best move is searched first at the next depth.
				rootMoves.Remove(best);
				rootMoves.Insert(0, best);
				if (Math.Abs(bestScore) >= MateScore - 100)
				{
					break;
				}
			}

			Move made = Game.MakeAMove(best.Name, best.Piece, best.To);
			made.Score = bestScore;
			Raise(m_readyToMakeMove);
		}

		// Negamax alpha-beta: the score of the position for the side to play.
		private int Search(int depth, int alpha, int beta, int ply)
		{
			if ((++m_nodes & 1023) == 0 && Game.ClockFixedTimePerMove > TimeSpan.Zero && m_clock.Elapsed > Game.ClockFixedTimePerMove)
			{
				m_abort = true;
			}
			if (m_abort)
			{
				return 0;
			}
			Player side = Game.PlayerToPlay;
			if (depth == 0)
			{
				// In this stub, a position at the end of the search is scored by piece values
				// alone. The engine's own evaluation also weighs where the pieces stand.
				return Material(side) - Material(side.OpposingPlayer);
			}
			Moves legal = new Moves();
			side.GenerateLegalMoves(legal);
			if (legal.Count == 0)
			{
				// mated (sooner is worse) or stalemated
				return side.IsInCheck ? -MateScore + ply : 0;
			}
			foreach (Move move in Ordered(legal))
			{
				Move played = Game.Apply(move.Name, move.Piece, move.To);
				int score = -Search(depth - 1, -beta, -alpha, ply + 1);
				Game.Revert(played);
				if (m_abort)
				{
					return 0;
				}
				if (score > alpha)
				{
					alpha = score;
					if (alpha >= beta)
					{
						break;
					}
				}
			}
			return alpha;
		}

		private static int Material(Player player)
		{
			int sum = 0;
			foreach (Piece piece in player.Pieces)
			{
				sum += piece.Value;
			}
			return sum;
		}

		// Captures of the most valuable pieces and queen promotions first; otherwise in generated order.
		private static List<Move> Ordered(Moves moves)
		{
			return moves.OrderByDescending(move => (move.PieceCaptured != null ? move.PieceCaptured.Value : 0)
				+ (move.Name == Move.MoveNames.PawnPromotionQueen ? 800 : 0)).ToList();
		}

		private static void Raise(BrainEvent handler)
		{
			if (handler != null)
			{
				handler();
			}
		}
	}
}
