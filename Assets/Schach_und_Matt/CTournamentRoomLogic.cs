
/*
 * Tournament room with match entry points. "HotSeat" switches straight to the hot-seat match state
 * without parameters, "Online-Multiplayer" moves to another castle room, and "Ghost" only records
 * a tracking event.
 */
namespace Schach_und_Matt
{
    class CTournamentRoomLogic : CRoomBaseLogic
    {
		public CTournamentRoomLogic()
			: base()
        {
			GuiScene = "Scn_Tournament";
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            if (_Button.name == "HotSeat")
            {
                CGameManager.Instance.SwitchGameState(EGameState.MATCH_HOTSEAT, null);
            }
            else if (_Button.name == "Online-Multiplayer")
            {
                // Changes room through castleLogic rather than SwitchGameState, so the game stays
                // in the castle state.
                castleLogic.SwitchRoom(ERoom.TOURNAMENTONLINE);
            }
            else if (_Button.name == "Ghost")
            {
			    CTrackingManager.Instance.OnButton("Ghost");
            }
        }
    }
}
