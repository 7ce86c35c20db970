/*
 * Match settings holding the human player's colour, White by default, and a difficulty level, 0 by
 * default.
 */
namespace Schach_und_Matt
{
    using SharpChess.Model;

    public class CCaptainMatchLogicParams : CLogicParams
    {
        public Player.PlayerColourNames humanColor = Player.PlayerColourNames.White;
        public int difficultyLevel = 0;

        public CCaptainMatchLogicParams()
        {
        }
    }
}
