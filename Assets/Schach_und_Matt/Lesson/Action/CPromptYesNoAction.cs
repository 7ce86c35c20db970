/*
 * Asks a yes/no question and runs the branch for the given answer. Parse reads the correct answer
 * and one child action list per answer, stored in an array indexed by the enum value. Pressing yes
 * or no plays positive or negative feedback and runs that answer's branch. When the branch
 * completes, solved records whether it was the correct answer, and the action completes. Board
 * input is disabled while asking and restored in OnFinished.
 */
using System;
using SharpChess.Model;
using Dralavia.Xml;
namespace Schach_und_Matt.Lesson.Action
{
	public class CPromptYesNoAction : CBaseTrainAction, IDralaviaEventListener
	{
		public enum EAnswer
		{
			/// <summary>
			/// NONE is -1 so it never equals a branch index; NUM_ANSWERS sizes the branch array at
			/// two.
			/// </summary>
			NONE = -1,
			YES = 0,
			NO,
			NUM_ANSWERS
		}
		
		private CSuMBoardGui.EInputMode m_lastInputMode = CSuMBoardGui.EInputMode.INPUT_MODE_NONE;
		private EAnswer m_correctAnswer = EAnswer.NONE;
		/// <summary>
		/// Indexed by (int)EAnswer: YES at 0, NO at 1.
		/// </summary>
		private CAction[] m_onAnswer = new CAction[(int)EAnswer.NUM_ANSWERS];

		public CPromptYesNoAction() : base(EAction.PROMPT_YES_NO) {}

		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			m_correctAnswer = CSuMUtils.ParseYesNoAnswer( aActionElement.GetAttributeSafe("correct") );
			m_onAnswer[(int)EAnswer.YES] = CLessonManager.Instance.ParseActionListFromChildNode(aActionElement, "onYes", aContext);
			m_onAnswer[(int)EAnswer.NO] = CLessonManager.Instance.ParseActionListFromChildNode(aActionElement, "onNo", aContext);
			foreach(CAction onAnswerAction in m_onAnswer)
			{
				AddChildAction(onAnswerAction);
			}
		}

		override protected void OnExecute()
		{
			CDralaviaDebug.Log("CPromptYesNoAction executing.");
			m_lastInputMode = context.boardLogic.boardGui.GetInputMode();
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
			context.guiLesson.AddDralaviaEventListener(this);		
			context.guiLesson.ShowYesNoButtons();
		}

		override protected void OnFinished()
		{
			context.boardLogic.boardGui.SetInputMode(m_lastInputMode);
			context.guiLesson.HideYesNoButtons();
		}
	
		override protected void OnCleanup()
		{
			context.guiLesson.RemoveDralaviaEventListener(this);
		}

		#region IEventListener implementation
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData) 
		{
			if(aSource == context.guiLesson)
			{
				if(aEventId == CGuiLesson.EVENT_YES_PRESSED)
				{	
					HandleAnswerGiven(EAnswer.YES);
				}
				else if(aEventId == CGuiLesson.EVENT_NO_PRESSED)
				{
					HandleAnswerGiven(EAnswer.NO);
				}
			}
		}
		#endregion
		
		override protected void OnChildActionCompleted(CAction aChildAction)
		{
			for(int i = 0; i < m_onAnswer.Length ; i++)
			{
				if(aChildAction == m_onAnswer[i])
				{
					// Example: the correct answer is NO (1) and the player presses yes, so branch
					// 0 completes and solved becomes false. With NONE as the correct answer,
					// solved is always false.
					solved = i == (int)m_correctAnswer;
					DispatchSelfCompleted();
					return;
				}
			}
		}
		
		private void HandleAnswerGiven(EAnswer aAnswer)
		{
			CDralaviaDebug.Log("CPromptYesNoAction AnswerGiven: " + aAnswer);
			HandlePlayerResponded();
			
			// When the parsed correct answer is NONE, neither press matches, so both answers get
			// negative feedback.
			if(aAnswer == m_correctAnswer)
			{	
				context.guiLesson.PlayFeedbackPositive();
			}
			else
			{
				context.guiLesson.PlayFeedbackNegative();
			}
			m_onAnswer[(int)aAnswer].Execute(context);
		}
	}
}
