/*
 * Asks a multiple-choice question in a lesson and asks it again until the correct answer is
 * picked. Parse reads the answer ids and builds an action list for each answer. OnExecute turns
 * off board input, shows the dialog and listens for the answer. The chosen answer's list runs as a
 * child. When it completes, this action either finishes, restoring the input mode and hiding the
 * dialog, or shows the question again.
 */
using Dralavia.Xml;

namespace Schach_und_Matt.Lesson.Action
{
	public class CPromptMultipleChoiceAction : CBaseTrainAction, IDralaviaEventListener
	{
		int m_questionLoca;
		int[] m_answerLocas;
		int m_correctAnswerIdx;
		int m_givenAnswerIdx;
		
		/// <summary>
		/// Indexed like m_answerLocas, and several slots may share one action list.
		/// </summary>
		CAction[] m_onAnswer;

		private CSuMBoardGui.EInputMode m_lastInputMode = CSuMBoardGui.EInputMode.INPUT_MODE_NONE;

		public CPromptMultipleChoiceAction()
		: base( EAction.PROMPT_MULTIPLE_CHOICE)
		{			
		}

		public override void Parse( CLessonContext aContext, XmlElement aActionElement)
		{			
			string[] answers = aActionElement.GetAttributeSafe("answers").Split(',');
			m_answerLocas = new int[answers.Length];
			for(int i=0;i<answers.Length;i++)
			{
				m_answerLocas[i] = int.Parse( answers[i] );
			}
			
			m_onAnswer = new CAction[answers.Length];
			
			foreach (XmlNode onAnswerNode in aActionElement.GetElementsByTagName("onAnswer")) 
			{
				// The first "*" entry fills every slot with one shared list, and the second loop
				// then overrides single slots. With answers "101,102,103", a "*" list and an entry
				// for 102, slots 0 and 2 run the shared list and slot 1 runs its own.
				if( (onAnswerNode as XmlElement).GetAttributeSafe("answer") == "*" )
				{
					CAction actionForAnswer = CLessonManager.Instance.ParseActionList( onAnswerNode.ChildNodes, aContext );
					AddChildAction (actionForAnswer);

					for(int i=0; i<answers.Length; i++)
					{
						m_onAnswer[i] = actionForAnswer;
					}
					break;
				}
			}
			foreach (XmlNode onAnswerNode in aActionElement.GetElementsByTagName("onAnswer")) 
			{				
				string answerStr = (onAnswerNode as XmlElement).GetAttributeSafe("answer");
				if(  answerStr == "*" )
				{
					continue;
				}
				
				int answer = int.Parse( answerStr );
				CAction actionForAnswer = CLessonManager.Instance.ParseActionList( onAnswerNode.ChildNodes, aContext );
				AddChildAction (actionForAnswer);
					
				int answerIdx = FindAnswerIdxByLoca( answer );
				m_onAnswer[answerIdx] = actionForAnswer;
			}
			
			m_questionLoca = int.Parse( aActionElement.GetAttributeSafe("question") );			
			int correctAnswer = int.Parse( aActionElement.GetAttributeSafe("correct") );
			m_correctAnswerIdx = FindAnswerIdxByLoca( correctAnswer );						
		}
		
		/// <summary>
		/// Children are not run in sequence here. Only the list for the given answer runs, started
		/// from HandleAnswerGiven.
		/// </summary>
		protected override void OnExecute ()
		{
			CDralaviaDebug.Log("CPromptMultipleChoiceAction executing.");

			// Saves the board's input mode so OnFinished can restore it.
			m_lastInputMode = context.boardLogic.boardGui.GetInputMode();
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);

			context.guiLesson.AddDralaviaEventListener( this );
			
			context.guiLesson.SetHelpButtonEnabled( false );
			context.guiLesson.ShowMultipleChoiceDialog( m_questionLoca, m_answerLocas );			
			
		}
		
		protected override void OnFinished ()
		{
			context.boardLogic.boardGui.SetInputMode(m_lastInputMode);

			context.guiLesson.HideMultipleChoiceDialog();
		}
		
		protected override void OnCleanup ()
		{
			
			context.guiLesson.RemoveDralaviaEventListener( this );
		}
		
		
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData)
		{			
			if( aSource == context.guiLesson )
			{
				if( aEventId == CGuiLesson.EVENT_MULTIPLE_CHOICE_ANSWER )
				{
					int answerIdx = (int)aEventData;
					HandleAnswerGiven( answerIdx );		
				} 
			} 
		}
		
		private void HandleAnswerGiven( int aAnswerIdx )
		{
			CDralaviaDebug.Log("CPromptMultipleChoiceAction AnswerGiven: " + aAnswerIdx);
			
			HandlePlayerResponded();
			m_givenAnswerIdx = aAnswerIdx;

			if( aAnswerIdx == m_correctAnswerIdx)
			{
				context.guiLesson.PlayFeedbackPositive();
			}
			else
			{
				context.guiLesson.PlayFeedbackNegative();
			}

			// Executing the list registers it as this action's current child, which its
			// DispatchSelfCompleted later checks.
			m_onAnswer[aAnswerIdx].Execute( context );
		}
		
		protected override void OnChildActionCompleted (CAction aChildAction)
		{
			// By the time this runs, the list has already cleared itself as the current child.
			// OnExecute never calls ExecuteAllChildActions, so the base class starts no other
			// child afterwards.
			for(int i=0; i<m_onAnswer.Length; i++)
			{
				if( aChildAction == m_onAnswer[i] )
				{
					// a "*" list is shared by every slot, so the answer given decides, not the slot
					solved = (m_givenAnswerIdx == m_correctAnswerIdx);
					
					if( solved )
					{
						DispatchSelfCompleted();
					}
					else
					{
						CDralaviaDebug.Log("Wrong answer. Restarting multiple choice.");

						// restart dialog
						context.guiLesson.ShowMultipleChoiceDialog( m_questionLoca, m_answerLocas );
					}

					break;
				}
			}
		}
		
		private int FindAnswerIdxByLoca( int aLocaId )
		{
			// Returns the first position whose id matches; with answers 101,102,103 and
			// correct=103, the index is 2. An unlisted id throws an exception.
			int answerIdx = -1;
			
			for(int i=0; i<m_answerLocas.Length; i++)
			{
				if( m_answerLocas[i] == aLocaId )
				{
					answerIdx = i;
					break;
				}
			}
			
			if( answerIdx == -1 )
			{
				throw new System.Exception ("LocaId " + aLocaId + " not listed in <promptMultipleChoice answers=...!");
			}
			
			return answerIdx;
		}
	}
}
