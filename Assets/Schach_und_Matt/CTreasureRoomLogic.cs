/*
 * Handles buttons in the treasure room screen. The king button records a tracking event and starts
 * the king lesson with this room's ERoom value. The ghost button plays a random ghost speech;
 * other names get only the base handling.
 */
namespace Schach_und_Matt
{
    internal class CTreasureRoomLogic : CRoomBaseLogic
    {
        public CTreasureRoomLogic()
        {
            // The scene name this logic loads for its GUI.
            GuiScene = "Scn_Treasure";
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            if (_Button.name == "Lesson_King")
            {
                CTrackingManager.Instance.OnButton("King");
                CLessonLogicParams lessonLogicParams = new CLessonLogicParams("inapp_king", ERoom.IAP_3_TREASURE);
                CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
            }
            else if (_Button.name == "Ghost")
            {
                CTrackingManager.Instance.OnButton("Ghost");
                PlayGhostOnClickSpeech();
            }
        }
    }
}
