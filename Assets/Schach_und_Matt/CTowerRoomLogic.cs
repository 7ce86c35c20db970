/*
 * Sets up the tower scene with its entry jingle and torch ambience. The button named Knight
 * switches the game to the rook lesson, passing TOWER as the room, and the ghost button plays the
 * ghost speech.
 */
namespace Schach_und_Matt
{
/// <summary>
/// Tower room logic, leads to the rook lesson
/// </summary>
class CTowerRoomLogic : CRoomBaseLogic
{
  public CTowerRoomLogic()
  {
    GuiScene = "Scn_Tower";
  }
  
  public override void OnStart()
  {
    base.OnStart();
    PlayJingle( "sfx_jingle_enter_tower" );
    PlayAtmo( "sfx_tower_atmo_torch" );
  }

  public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
  {
    base.OnGuiButtonReleased( _Button, _EventIdentifier );

    if ( _Button.name == "Knight" )
    {
      CTrackingManager.Instance.OnButton("Rook");
      CLessonLogicParams lessonLogicParams = new CLessonLogicParams( "rook", ERoom.TOWER );
      CGameManager.Instance.SwitchGameState( EGameState.LESSON, lessonLogicParams );
    }
    // ghost click
    else if( _Button.name == "Btn_Ghost" )
    {
      CTrackingManager.Instance.OnButton("Ghost");
      PlayGhostOnClickSpeech();
    }
  }

} // end CTowerRoomLogic
}
