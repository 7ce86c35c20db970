/*
 * A shared base for the game's GUI logics; its only override forwards button releases to
 * CLogicGui.
 */
namespace Schach_und_Matt
{
	public class CLogicGuiBase : CLogicGui
	{
		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);
		}
	}
}
