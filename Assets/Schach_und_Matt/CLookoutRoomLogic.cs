/*
 * Lookout room. Its three buttons move the castle to the captain, castle main or tournament room,
 * and it hides the "Ocean" object on entry.
 */
using SharpChess.Model;
using UnityEngine;

namespace Schach_und_Matt
{
	class CLookoutRoomLogic : CRoomBaseLogic
	{
		public CLookoutRoomLogic() : base()
		{
			GuiScene = "Scn_Lookout";
		}

		public override void OnStart()
		{
			base.OnStart();
			PlayAtmo("sfx_main_atmo");
		    // GameObject.Find returns only active objects by name, and the object is switched off
		    // here.
		    GameObject.Find("Ocean").active = false;
		}

		public override void OnEnd()
		{
			base.OnEnd();
		}

		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);

			if (_Button.name == "Button_Captain")
			{
				CTrackingManager.Instance.OnButton("Captain");
				// The target room is packed as the single element of an object array, because
				// SwitchToRoom takes its parameter in that form.
				SwitchToRoom(new object[1] {ERoom.CAPTAIN});
			}
			else if (_Button.name == "Button_Castle")
			{
				CTrackingManager.Instance.OnButton("Castle");
				SwitchToRoom(new object[1] {ERoom.CASTLE_MAIN});
			}
			else if (_Button.name == "Button_Tournament")
			{
				CTrackingManager.Instance.OnButton("Tournament");
				SwitchToRoom(new object[1] {ERoom.TOURNAMENT});
			}
		}

		public void SwitchToRoom(object[] _Params)
		{
			// Unblocks GUI room events before asking the castle logic to switch. _Params[0] must
			// be an ERoom, or the cast throws.
			CGuiRoomBase.EventsBlocked = false;
			castleLogic.SwitchRoom((ERoom) _Params[0]);
		}
	}
}
