/*
 * Saloon room. On entry it plays the hall jingle and torch atmosphere. The "Knight" button starts
 * the "king" lesson, tracked as "King", and the ghost button plays the ghost speech.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	class CSaloonRoomLogic : CRoomBaseLogic
	{
		public CSaloonRoomLogic() : base()
		{
			GuiScene = "Scn_Saloon";
		}

		public override void OnStart()
		{
			base.OnStart();
			PlayJingle("sfx_jingle_enter_hall");
			PlayAtmo("sfx_library_atmo_torches");
		}

		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);

			if (_Button.name == "Knight")
			{
				CTrackingManager.Instance.OnButton("King");
				// Only the lesson name and the room are passed, so the lesson is set up from its
				// defaults.
				CLessonLogicParams lessonLogicParams = new CLessonLogicParams("king", ERoom.SALOON);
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
