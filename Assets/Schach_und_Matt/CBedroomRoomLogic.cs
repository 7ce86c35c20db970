/*
 * Room logic for the bedroom scene. On start it plays an entry jingle and the chimney ambience.
 * Its button handler either opens a lesson or plays the ghost click speech.
 */
namespace Schach_und_Matt
{
    class CBedroomRoomLogic : CRoomBaseLogic
    {
        public CBedroomRoomLogic()
        {
            GuiScene = "Scn_Bedroom";
        }
        
        public override void OnStart()
        {
            base.OnStart();
            
            PlayJingle("sfx_jingle_enter_bedroom");
            PlayAtmo("sfx_bedroom_atmo_chimney");
        }
        
        public override void OnEnd()
        {
            // Adds nothing to the base end handling.
            base.OnEnd();
        }
        
        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);
            
            // The button named "Knight" is tracked as "Queen" here and opens the "queen" lesson
            // with ERoom.BEDROOM.
            if (_Button.name == "Knight")
            {
                CTrackingManager.Instance.OnButton("Queen");
                
                CLessonLogicParams lessonLogicParams = new CLessonLogicParams("queen", ERoom.BEDROOM);
                CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
            }
            else if (_Button.name == "Btn_Ghost")
            {
                // The press is tracked before the ghost speech plays.
                CTrackingManager.Instance.OnButton("Ghost");
                
                PlayGhostOnClickSpeech();
            }
        }
    }
}
