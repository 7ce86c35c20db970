/*
 * Kitchen room. On entry it plays its jingle and oven atmosphere. The "Knight" button starts the
 * "pawn" lesson, tracked as "Pawn", and the ghost button plays the ghost speech.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	class CKitchenRoomLogic : CRoomBaseLogic
	{
		public CKitchenRoomLogic() : base()
		{
			GuiScene = "Scn_Kitchen";
		}

		public override void OnStart()
		{
			base.OnStart();
			PlayJingle("sfx_jingle_enter_kitchen");
			PlayAtmo("sfx_kitchen_oven_closed");
		}

		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);

			if (_Button.name == "Knight")
			{
				CTrackingManager.Instance.OnButton("Pawn");
				// Passes only the lesson name and the room, without a sub-lesson id or mode.
				CLessonLogicParams lessonLogicParams = new CLessonLogicParams("pawn", ERoom.KITCHEN);
				CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
			}
            else if (_Button.name == "Btn_Ghost")
            {
			    CTrackingManager.Instance.OnButton("Ghost");
                PlayGhostOnClickSpeech();
            }
		}

		public override void OnEnd()
		{
			base.OnEnd();
			// Stops "sfx_kitchen_oven_opened" when the room ends.
			CAudioManager.Instance.Stop("sfx_kitchen_oven_opened");
		}
	}
}
