using System;
using SharpChess.Model;

namespace Schach_und_Matt
{
	/// <summary>
	/// Computer side of a match. The difficulty level (captain level 0 to 16, training 0) is kept
	/// until OnInit, when the board logic is wired, and then sets the computer's strength: fewer
	/// random moves, a deeper search and more thinking time with each level.
	/// </summary>
	public class CCPUPlayerController : CPlayerController
	{
		private const int MAX_DIFFICULTY_LEVEL = 16;
		private const int ELO_RATING_PER_LEVEL = 60;

		private int m_difficultyLevel = 0;

		public void SetDifficultyLevel(int aLevel)
		{
			m_difficultyLevel = Math.Max(0, Math.Min(aLevel, MAX_DIFFICULTY_LEVEL));
		}

		public override void OnInit()
		{
			base.OnInit();

			// level 0 plays every second move at random, level 16 never
			boardLogic.CPURandomMovePercentage = 0.5f * (MAX_DIFFICULTY_LEVEL - m_difficultyLevel) / MAX_DIFFICULTY_LEVEL;
			Game.MaximumSearchDepth = 1 + m_difficultyLevel / 4;
			Game.ClockFixedTimePerMove = new TimeSpan(0, 0, 1 + m_difficultyLevel / 4);
		}

		/// <summary>
		/// Starts at a beginner's rating and grows with the level.
		/// </summary>
		public override int GetEloRating()
		{
			return CSuMConstants.PLAYER_BEGINNING_ELO_RATING + m_difficultyLevel * ELO_RATING_PER_LEVEL;
		}
	}
}
