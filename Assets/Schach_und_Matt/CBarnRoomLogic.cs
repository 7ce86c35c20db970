/*
 * Room logic for the barn scene. On start it plays an entry jingle and the inside stable ambience.
 * Its button handler either opens the knight lesson or plays the ghost click speech.
 */
namespace Schach_und_Matt
{
    class CBarnRoomLogic : CRoomBaseLogic
    {
        public CBarnRoomLogic()
        {
            GuiScene = "Scn_Barn";
        }
        
        public override void OnStart()
        {
            // The base start runs before the room's own jingle and ambience are started.
            base.OnStart();
            
            PlayJingle("sfx_jingle_enter_stable");
            PlayAtmo("sfx_stable_atmo_inside");
        }
        
        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);
            
            if (_Button.name == "Knight")
            {
                // The button press is tracked before the game state switches to the lesson, which
                // is opened with the key "knight" and ERoom.BARN.
                CTrackingManager.Instance.OnButton("Knight");
                
                CLessonLogicParams lessonLogicParams = new CLessonLogicParams("knight", ERoom.BARN);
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
