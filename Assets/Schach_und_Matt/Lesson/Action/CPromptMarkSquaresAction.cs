/*
 * Asks the player to mark squares on the board and then confirm with the yes button. Parse reads
 * the correct squares and three kinds of child action lists: one for a correct submission, one for
 * a wrong submission, and per-square mark triggers. While running, the action listens to the board
 * GUI for square selections and to the lesson GUI for the yes press. Pressing yes checks that
 * every correct square is selected. Success sets solved and runs the correct branch, whose
 * completion completes this action. Any other child completing shows the yes button again.
 */
using System;
using System.Collections.Generic;
using Dralavia.Xml;
using SharpChess.Model;
namespace Schach_und_Matt.Lesson.Action
{
	public class CPromptMarkSquaresAction  : CBaseTrainAction, IDralaviaEventListener
	{
		/// <summary>
		/// Board GUI event id for a square selection; the selected Square arrives as the event
		/// data.
		/// </summary>
		private const int BOARD_GUI_EVENT_SQUARE_SELECTED = 3;

		private Square[] m_correctSquares;
		private CAction m_onSubmitCorrect;
		private CAction m_onSubmitIncorrect;
		/// <summary>
		/// Triggers are checked in list order, so for a square listed in several triggers only the
		/// first one runs.
		/// </summary>
		private List<CMarkTrigger> m_onMark = new List<CMarkTrigger>();

		class CMarkTrigger
		{
			public Square[] squares;
			public CAction action;
		}

		public CPromptMarkSquaresAction() : base(EAction.PROMPT_MARK_SQUARES) {}
		
		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			m_correctSquares = CSuMUtils.ParseSquares( aActionElement.GetAttributeSafe("correct") );
			m_onSubmitCorrect = CLessonManager.Instance.ParseActionListFromChildNode(aActionElement, "onSubmitCorrect", aContext);
			// Registered as a child so its completion comes back through OnChildActionCompleted,
			// which compares against this exact instance.
			AddChildAction(m_onSubmitCorrect);
			m_onSubmitIncorrect = CLessonManager.Instance.ParseActionListFromChildNode(aActionElement, "onSubmitWrong", aContext);
			AddChildAction(m_onSubmitIncorrect);
			
			foreach(XmlElement onMarkElement in aActionElement.GetElementsByTagName("onMark"))
			{
				CMarkTrigger mt = new CMarkTrigger();
				mt.action = CLessonManager.Instance.ParseActionList(onMarkElement.ChildNodes, aContext);
				mt.squares = CSuMUtils.ParseSquares( onMarkElement.GetAttributeSafe("squares") );
				m_onMark.Add(mt);
				AddChildAction(mt.action);
			}
		}
		
		override protected void OnExecute()
		{
			CDralaviaDebug.Log("CPromptMarkSquaresAction executing.");

			// Two sources are listened to here, and OnCleanup removes both listeners again.
			context.boardLogic.boardGui.AddDralaviaEventListener(this);
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_SELECT_SQUARES);
			context.guiLesson.AddDralaviaEventListener(this);		
			context.guiLesson.ShowYesButton();
		}
		
		override protected void OnFinished()
		{
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
			context.guiLesson.HideYesNoButtons();
		}
				
		override protected void OnCleanup()
		{
			context.boardLogic.boardGui.RemoveDralaviaEventListener(this);
			context.guiLesson.RemoveDralaviaEventListener(this);
		}
		
		#region IEventListener implementation
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData) 
		{
			if(aSource == context.boardLogic.boardGui)
			{	
				if(aEventId == BOARD_GUI_EVENT_SQUARE_SELECTED)
				{
					Square square = aEventData as Square;
					HandleSquareSelected(square);
				}
			}
			else if(aSource == context.guiLesson)
			{
				if(aEventId == CGuiLesson.EVENT_YES_PRESSED)
				{
					HandleCommitSelected();
				}
			}
		}
		#endregion
		
		private void HandleCommitSelected()
		{
			if(IsAllSelectedSquaresCorrect())
			{
				context.guiLesson.PlayFeedbackPositive();
				// Set before the correct branch runs, so solved is already true by the time this
				// action reports completion.
				solved = true;
				m_onSubmitCorrect.Execute(context);
			}
			else
			{
				context.guiLesson.PlayFeedbackNotYetComplete();
				m_onSubmitIncorrect.Execute(context);
			}
		}
		
		private void HandleSquareSelected(Square aSquare)
		{
			// Only squares from the correct list get selected, and a selection is never undone
			// here; other clicks leave the board unchanged but can still fire a mark trigger
			// below.
			if(IsSquareInCorrectSquares(aSquare))
			{
				context.boardLogic.SetSquareSelected(aSquare, true);
			}
			
			ProcessMarkTriggers(aSquare);
		}
		
		private void ProcessMarkTriggers(Square aSquare)
		{
			foreach(CMarkTrigger mt in m_onMark)
			{
				if(IsSquareHandledByMarkTrigger(aSquare, mt))
				{
					mt.action.Execute(context);
					break;
				}
			}
		}
		
		override protected void OnChildActionCompleted(CAction aChildAction)
		{
			if(aChildAction == m_onSubmitCorrect)
			{
				DispatchSelfCompleted();
			}
			else
			{
				// A wrong-submission branch or a mark trigger finishing brings the yes button back
				// so the player can submit again.
				context.guiLesson.ShowYesButton();
			}
		}
		
		private bool IsSquareInCorrectSquares(Square aSquare)
		{
			foreach(Square sq in m_correctSquares)
			{
				if(sq == aSquare)
					return true;
			}
			return false;
		}
		
		private bool IsSquareHandledByMarkTrigger(Square aSquare, CMarkTrigger aMarkTrigger)
		{
			foreach(Square sq in aMarkTrigger.squares)
			{
				if(sq == aSquare)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Extra selections do not matter, only missing ones. Example: with two correct squares and
		/// one of them selected, this returns false. An empty correct list returns true, so the
		/// first yes press succeeds.
		/// </summary>
		private bool IsAllSelectedSquaresCorrect()
		{
			foreach(Square sq in m_correctSquares)
			{
				if(context.boardLogic.IsSquareSelected(sq) == false)
					return false;
			}
			return true;
		}
	}
}
