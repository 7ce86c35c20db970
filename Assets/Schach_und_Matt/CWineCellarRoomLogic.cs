
/*
 * Wine cellar room, tied to the first in-app product. Each entry plays its jingle and torch
 * atmosphere and marks that purchase as played. Its two lesson buttons start the "inapp_bishop"
 * and "inapp_knight" lessons, and "Ghost" plays the ghost speech.
 */
namespace Schach_und_Matt
{
    class CWineCellarRoomLogic : CRoomBaseLogic
    {
		public CWineCellarRoomLogic()
			: base()
		{
			GuiScene = "Scn_WineCellar";
		}

		public override void OnStart()
		{
			base.OnStart();
			PlayJingle("sfx_jingle_enter_cellar");
			PlayAtmo("sfx_cellar_atmo_torches");

			CPersistenceManager persMgr = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			// Marks the room-one purchase as played and saves the purchase data at once, on every
			// entry, so the flag is stored even if the player leaves before a lesson.
			persMgr.purchaseData.SetPurchasePlayed(CSuMConstants.IAP_PRODUCT_ID_ROOM_1);
			persMgr.SavePurchaseData();
		}

		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);

			if (_Button.name == "Lesson_Bishop")
			{
				CTrackingManager.Instance.OnButton("Bishop");
				// Both lessons name IAP_1_WINE_CELLAR as their room; only the lesson id differs.
				CLessonLogicParams lessonLogicParams = new CLessonLogicParams("inapp_bishop", ERoom.IAP_1_WINE_CELLAR);
				CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
			}
			else if (_Button.name == "Lesson_Knight")
			{
				CTrackingManager.Instance.OnButton("Knight");
				CLessonLogicParams lessonLogicParams = new CLessonLogicParams("inapp_knight", ERoom.IAP_1_WINE_CELLAR);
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
