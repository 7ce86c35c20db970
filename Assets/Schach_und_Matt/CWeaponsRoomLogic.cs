/*
 * Armory room. On entry it plays its jingle and indoor atmosphere. The "Knight" button starts the
 * "bishop" lesson, tracked as "Bishop", and the ghost button plays the ghost speech.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	class CWeaponsRoomLogic : CRoomBaseLogic
	{
		public CWeaponsRoomLogic() : base()
		{
			GuiScene = "Scn_Weapons";
		}

		public override void OnStart()
		{
			base.OnStart();
			PlayJingle("sfx_jingle_enter_armory");
			PlayAtmo("sfx_armory_atmo_inside");
		}

		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);

			if (_Button.name == "Knight")
			{
				CTrackingManager.Instance.OnButton("Bishop");
				// Only the lesson name and the room are passed.
				CLessonLogicParams lessonLogicParams = new CLessonLogicParams("bishop", ERoom.WEAPONS);
				CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
			}
            else if (_Button.name == "Btn_Ghost")
            {
			    CTrackingManager.Instance.OnButton("Ghost");
                PlayGhostOnClickSpeech();
            }
		}
	}
}
