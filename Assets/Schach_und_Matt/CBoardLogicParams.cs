/*
 * Holds logic parameters: a FEN string, empty by default, and an intelligence setting for each
 * side, both human by default.
 */
using SharpChess.Model;
using Schach_und_Matt.Lesson;
namespace Schach_und_Matt
{
	public class CBoardLogicParams : CLogicParams
	{
		public string fen = string.Empty;
		public Player.PlayerIntellegenceNames intellegenceWhite = Player.PlayerIntellegenceNames.Human;
		public Player.PlayerIntellegenceNames intellegenceBlack = Player.PlayerIntellegenceNames.Human;
	}
}
