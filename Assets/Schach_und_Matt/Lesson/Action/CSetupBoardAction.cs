/*
 * Sets up the board from a FEN string taken from the fen attribute or the constructor. It then
 * redraws the board and completes at once.
 */
using System;
using Dralavia.Xml;
namespace Schach_und_Matt.Lesson.Action
{
	class CSetupBoardAction : CAction
	{
		private string m_fenCode = "";
			
		public CSetupBoardAction() : base(EAction.SETUP_BOARD) {}
		public CSetupBoardAction(string aFenCode) : this()
		{
			m_fenCode = aFenCode;
		}
		
		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			m_fenCode = aActionElement.GetAttributeSafe("fen");
		}
		
		override protected void OnExecute()
		{			
			CDralaviaDebug.Log("CSetupBoardAction executing.");
			// Board logic is set up before the GUI redraw, so the view shows the new position.
			context.boardLogic.SetupBoard(m_fenCode);
			context.boardLogic.boardGui.UpdateBoard();
			DispatchSelfCompleted();
		}
	}
}
