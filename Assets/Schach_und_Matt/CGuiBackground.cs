/*
 * GUI logic bound to the Scn_Background scene that adds no behaviour of its own.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	class CGuiBackground : CLogicGuiBase
	{
		public CGuiBackground()
		{
			GuiScene = "Scn_Background";
		}

		// Use this for initialization
		public override void OnStart()
		{
			base.OnStart();
		}
	}
}
