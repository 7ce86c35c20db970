/*
 * Shows a localized text dialog with a next button and completes when next is pressed. The text id
 * comes from the loca attribute or from the constructor. The help button is disabled while the
 * text shows, and OnFinished restores its earlier state and hides the dialog.
 */
using System;
using Dralavia.Xml;
namespace Schach_und_Matt.Lesson.Action
{
	public class CPromptTextAction : CAction, IDralaviaEventListener
	{
		/// <summary>
		/// Localization id handed to ShowTextDialog; zero unless parsed or passed in.
		/// </summary>
		public int locaId = 0;
		CSuMBoardGui.EInputMode m_lastInputMode = CSuMBoardGui.EInputMode.INPUT_MODE_NONE;
		bool m_lastHelpButtonEnabled = false;
		
		public CPromptTextAction() : base(EAction.PROMPT_TEXT) {}
		public CPromptTextAction(int aLocaId) : this()
		{
			locaId = aLocaId;
		}

		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			// int.Parse throws a FormatException when the attribute text is not an integer.
			locaId = int.Parse( aActionElement.GetAttributeSafe("loca") );
		}
		
		override protected void OnExecute()
		{
			CDralaviaDebug.Log("PromptTextAction [" + locaId + "] executing.");
			context.guiLesson.AddDralaviaEventListener(this);		
			context.guiLesson.ShowTextDialog(locaId);
			context.guiLesson.ShowNextButton();
			
			// Saved before disabling, so OnFinished returns the help button to whatever state the
			// lesson had.
			m_lastHelpButtonEnabled = context.guiLesson.GetHelpButtonEnabled();
			CDralaviaDebug.Log("PromptTextAction: Saving last Help Button State: " + m_lastHelpButtonEnabled);
			context.guiLesson.SetHelpButtonEnabled(false);
		}
		
		override protected void OnFinished()
		{
			context.guiLesson.HideTextDialog();
			context.guiLesson.SetHelpButtonEnabled(m_lastHelpButtonEnabled);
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
				if(aEventId == CGuiLesson.EVENT_NEXT_PRESSED)
				{	
					CDralaviaDebug.Log("PromptTextAction [" + locaId + "] completed.");
					DispatchSelfCompleted();
				}
			}
		}
		#endregion
	}
}
