
/*
 * Shows the chessbook sub-lessons as pages of four lesson buttons and starts the one the player
 * picks. OnStart loads the "chessbook" lesson data, works out the page count and shows page 0.
 * SetToPage fills the "Lection_1" to "Lection_4" buttons and sets whether "Forward" and "Backward"
 * can be used. A button release either turns the page, wrapping at both ends, or switches the game
 * to a lesson. m_curPage links a button slot back to a sub-lesson id, so it must be kept in step
 * with the page on screen.
 */
namespace Schach_und_Matt
{
    class CChessbookRoomLogic : CRoomBaseLogic
    {
		#region CONSTANTS
		
		public const int NUM_BUTTONS_PER_PAGE = 4;

		#endregion //CONSTANTS


		#region MEMBERS

		private int m_numPages;
		private int m_curPage;
		private CRoomLessonData m_roomLessonData;

		#endregion //MEMBERS

		public CChessbookRoomLogic():base()
        {
            GuiScene = "Scn_Book";
        }

        public override void OnStart()
        {
            base.OnStart();

			m_roomLessonData = CLessonManager.Instance.GetRoomLessonData("chessbook");
			// Ceiling division: 9 sub-lessons give (9 + 3) / 4 = 3 pages, 8 give 11 / 4 = 2, and 0
			// give 0.
			m_numPages = (m_roomLessonData.numSubLessons + NUM_BUTTONS_PER_PAGE - 1) / NUM_BUTTONS_PER_PAGE;

			SetToPage(0);
		}

		private void SetToPage(int aPageNumber)
		{
			int subLessonIdOffset = aPageNumber * NUM_BUTTONS_PER_PAGE;
			for(int j=0; j<NUM_BUTTONS_PER_PAGE; ++j)
			{
				int subLessonId = subLessonIdOffset + j;
				// Slots past the last sub-lesson pass -1, which SetButtonText treats as hide and
				// disable. With 9 sub-lessons, page 2 shows id 8 in slot 0 and hides slots 1 to 3.
				if(subLessonId < m_roomLessonData.numSubLessons)
				{
					SetButtonText(j, m_roomLessonData.GetSubLesson(subLessonId).GetTitleLocaId());
				}
				else
				{
					SetButtonText(j, -1);
				}
			}

			m_curPage = aPageNumber;

			// paged right
			bool showPrevPage = true;

			// paged left
			bool showNextPage = true;
			
			// The two checks exclude each other. Page 0 disables only "Backward", and the last
			// page disables only "Forward".
			if(m_curPage == 0)
			{
				showNextPage = false;
			}
			else if(m_curPage == m_numPages-1)
			{
				showPrevPage = false;
			}

			FindElement("Forward").Enabled = showPrevPage;
			FindElement("Forward").RenderActive = showPrevPage;
			FindElement("Backward").Enabled = showNextPage;
			FindElement("Backward").RenderActive = showNextPage;
		}

		private void SetButtonText(int aButtonIdx, int aLocaId)
		{
			// Button names are 1-based, so slot 0 maps to "Lection_1".
			string buttonName = "Lection_"+(aButtonIdx+1);

			if(aLocaId != -1)
			{
				var textComp = FindElement(buttonName).GetComponent<CGuiTextComponent>();
				// Both the loca id and the resolved text are set on the text component.
				textComp.LocaId = aLocaId;
				textComp.Text = CDralaviaLocaManager.GetInstance().Get(aLocaId);

				FindElement(buttonName).RenderActive = true;
				FindElement(buttonName).Enabled = true;
			}
			else
			{
				FindElement(buttonName).RenderActive = false;
				FindElement(buttonName).Enabled = false;
			}
		}

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

			if (_Button.name == "Forward")
			{
				CTrackingManager.Instance.OnButton("Forward");
				// Wraps forward: with 3 pages, page 2 goes to (2 + 1) % 3 = 0.
				int nextPage = (m_curPage+1) % m_numPages;
				SetToPage(nextPage);
			}
			else if(_Button.name == "Backward")
			{
				CTrackingManager.Instance.OnButton("Backward");
				int prevPage = m_curPage-1;
				// Wraps backward from page 0 to the last page.
				if(prevPage < 0)
					prevPage = m_numPages - 1;
				SetToPage(prevPage);
			}

			// Slot i on the current page maps to sub-lesson id m_curPage * 4 + i; for example,
			// page 1, slot 2 gives id 6. That id starts in TRAIN mode, and the loop stops at the
			// first matching name.
			for(int i=0; i<NUM_BUTTONS_PER_PAGE; ++i)
			{
				string buttonName = "Lection_"+(i+1);
				if(_Button.name == buttonName)
				{
					CTrackingManager.Instance.OnButton("Lesson");
					int subLessonId = m_curPage * NUM_BUTTONS_PER_PAGE + i;
					CTrackingManager.Instance.OnChessbookLessonStarted(ELessonState.TEACH,"chessbook",""+subLessonId);
					CLessonLogicParams lessonLogicParams = new CLessonLogicParams("chessbook",ERoom.CHESSBOOK, subLessonId, ESubLessonMode.TRAIN);
					CGameManager.Instance.SwitchGameState(EGameState.LESSON, lessonLogicParams);
					break;
				}
			}
        }
    }
}
