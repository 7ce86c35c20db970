/*
 * Shows the next button and completes when it is pressed. While the action waits, board input and
 * the help button are disabled. OnExecute saves both previous states and OnFinished restores them.
 * Parse reads nothing, so the action takes no attributes.
 */
using System;
using Dralavia.Xml;
namespace Schach_und_Matt.Lesson.Action
{
	public class CPromptNextButtonAction : CAction, IDralaviaEventListener
	{
		/// <summary>
		/// Input mode in force before this prompt, put back in OnFinished.
		/// </summary>
		CSuMBoardGui.EInputMode m_lastInputMode = CSuMBoardGui.EInputMode.INPUT_MODE_NONE;
		bool m_lastHelpButtonEnabled = false;
		
		public CPromptNextButtonAction() : base(EAction.PROMPT_NEXT_BUTTON) {}

		override protected void OnExecute()
		{
			CDralaviaDebug.Log("CPromptNextButtonAction executing.");
			// Read before it is overwritten on the next line; OnFinished restores exactly this
			// mode.
			m_lastInputMode = context.boardLogic.boardGui.GetInputMode();
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
			context.guiLesson.AddDralaviaEventListener(this);		
			context.guiLesson.ShowNextButton();
			
			// Saved before disabling, so a help button that was already off stays off afterwards.
			m_lastHelpButtonEnabled = context.guiLesson.GetHelpButtonEnabled();
			CDralaviaDebug.Log("CPromptNextButtonAction: Saving last Help Button State: " + m_lastHelpButtonEnabled);
			context.guiLesson.SetHelpButtonEnabled(false);
		}
		
		override protected void OnFinished()
		{
			context.boardLogic.boardGui.SetInputMode(m_lastInputMode);
			context.guiLesson.SetHelpButtonEnabled(m_lastHelpButtonEnabled);
		}

		override protected void OnCleanup()
		{
			context.guiLesson.RemoveDralaviaEventListener(this);
		}
		
		/// <summary>
		/// Nothing to read; the element's attributes are ignored.
		/// </summary>
		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
		
		}
		
		#region IEventListener implementation
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData) 
		{
			// Only the next press from the lesson GUI completes the action; other events are
			// ignored.
			if(aSource == context.guiLesson)
			{
				if(aEventId == CGuiLesson.EVENT_NEXT_PRESSED)
				{	
					CDralaviaDebug.Log("CPromptNextButtonAction completed.");
					DispatchSelfCompleted();
				}
			}
		}
		#endregion
	}
}
