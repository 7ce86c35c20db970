/*
 * Waits a number of seconds, summed from frame times in OnUpdate, then completes exactly once.
 */
using System;
using Dralavia.Xml;
namespace Schach_und_Matt.Lesson.Action
{
	class CWaitAction : CAction
	{
		private float m_duration = 0;
		private float m_secondsElapsed = 0;
		/// <summary>
		/// Prevents dispatching completion again on later updates.
		/// </summary>
		private bool m_completed = false;
		
		public CWaitAction() : base(EAction.WAIT) {}
		public CWaitAction(int aDuration) : this()
		{
			m_duration = aDuration;
		}

		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			// float.Parse reads the seconds attribute with the current culture's number format.
			m_duration = float.Parse( aActionElement.GetAttributeSafe("seconds") );
		}
		
		override protected void OnExecute()
		{	
			CDralaviaDebug.Log("CWaitAction executing.");
			m_secondsElapsed = 0;
			m_completed = false;
		}
		
		override protected void OnCleanup()
		{
		}

		override protected void OnUpdate()
		{
			// With a duration of 0 or less, the action completes on its first update.
			if(!m_completed)
			{
				// Example: with 0.5 seconds at 60 frames per second, about 30 updates pass before
				// completion.
				m_secondsElapsed += UnityEngine.Time.deltaTime;
				if(m_secondsElapsed >= m_duration)
				{
					m_completed = true;
					DispatchSelfCompleted();
				}
			}
		}
	}
}
