/*
 * Runs a teaching sub-lesson as a tree of actions parsed from the sub-lesson's XML, passing Start,
 * Update and Cleanup on to the root action. Prepare must run before the other calls, because it
 * builds the root action and subscribes to it. From the root's events the class remembers the last
 * prompt text that was completed, offers it as help when a training action begins, and reports the
 * sub-lesson complete when the root finishes.
 */
using Schach_und_Matt.Lesson.Action;
using Dralavia;

namespace Schach_und_Matt.Lesson
{
	public class CTeachSubLesson : CSubLesson, IDralaviaEventListener
	{
		private CAction m_rootAction;
		CPromptTextAction m_lastPromptTextAction;
		
		public CTeachSubLesson (CSubLessonData aSubLessonData) : base(aSubLessonData)
		{
		}
		
		#region implemente CSubLesson
		public override void Prepare(CLessonContext aContext)
		{
			Dralavia.Xml.XmlNodeList tmpXmlChildList = subLessonData.GetTeachActionList();
			m_rootAction = CLessonManager.Instance.ParseActionList(tmpXmlChildList, aContext);
			m_rootAction.AddDralaviaEventListener(this);
		}
		
		public override void Reset()
		{
			// Clears the help text, which is a field of the base class, together with the
			// remembered prompt.
			this.m_currentHelpTextAction = null;
			this.m_lastPromptTextAction = null;
		}
		
		public override void Start(CLessonContext aContext)
		{
			m_rootAction.Execute(aContext);
		}
		
		public override void Update()
		{
			m_rootAction.Update();
		}
		
		public override void Cleanup()
		{
			m_rootAction.Cleanup();
		}
	
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData)
		{
			if(aSource == m_rootAction)
			{
				switch(aEventId)
				{
				case CAction.EVENT_CHILD_ACTION_EXECUTING:
					CAction tmpAction = aEventData as CAction;
					if(tmpAction is CBaseTrainAction)
					{
						// The help text changes only when a training action starts; it is null if
						// no prompt has completed since Reset.
						m_currentHelpTextAction = m_lastPromptTextAction;
						DispatchDralaviaEvent(EVENT_NEW_HELP_AVAILABLE,m_currentHelpTextAction);
					}
					break;
				case CAction.EVENT_CHILD_ACTION_COMPLETED:
					tmpAction = aEventData as CAction;
					if(tmpAction is CPromptTextAction)
					{
						m_lastPromptTextAction = tmpAction as CPromptTextAction;
					}
					break;
				case CAction.EVENT_COMPLETED:
					CDralaviaDebug.Log("CTeachLesson completed.");
					DispatchDralaviaEvent(EVENT_SUBLESSON_COMPLETE,null);
					break;
				}
			}
		}
		#endregion
	}
}
