/*
 * Handles buttons in the dungeon room screen. The rook and queen buttons each record a tracking
 * event and switch the game to the LESSON state. The ghost button plays a random ghost speech.
 */
namespace Schach_und_Matt
{
    internal class CDungeonRoomLogic : CRoomBaseLogic
    {
        public CDungeonRoomLogic()
        {
            // The scene name this logic loads for its GUI.
            GuiScene = "Scn_Dungeon";
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            // Buttons are matched by GameObject name. Each lesson starts with its own id string
            // and this room's ERoom value; unmatched names get only the base handling.
            if (_Button.name == "Lesson_Rook")
            {
                CTrackingManager.Instance.OnButton("Rook");
                CLessonLogicParams lessonLogicParams = new CLessonLogicParams("inapp_rook", ERoom.IAP_2_DUNGEON);
                CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
            }
            else if (_Button.name == "Lesson_Queen")
            {
                CTrackingManager.Instance.OnButton("Queen");
                CLessonLogicParams lessonLogicParams = new CLessonLogicParams("inapp_queen", ERoom.IAP_2_DUNGEON);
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
