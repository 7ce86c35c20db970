/*
 * Defines a base for sub-lessons and a training sub-lesson that runs tasks level by level. The
 * expected order of calls is Prepare, Reset, Start, then Update once per frame. Prepare parses one
 * task action per train task in each level, and Reset clears solved flags and progress. Update
 * starts the current task whenever it is not running, resetting the board first. Events from the
 * running task decide what happens next: solved train actions mark the task solved, task
 * completion moves on to the next unsolved task or finishes the level, and restart events rerun
 * the whole task or only its current child.
 */
using System;
using System.Collections.Generic;
using Dralavia.Xml;
using Schach_und_Matt.Lesson.Action;
using UnityEngine;
namespace Schach_und_Matt.Lesson
{
	public abstract class CSubLesson : CDralaviaEventDispatcher
	{
		/// <summary>
		/// EVENT_NEW_HELP_AVAILABLE carries the current help text action, possibly null, as its
		/// data.
		/// </summary>
		public const int EVENT_SUBLESSON_COMPLETE = 0;
		public const int EVENT_NEW_HELP_AVAILABLE = 1;
		
		public CSubLesson(CSubLessonData aSubLessonData)
		{
			subLessonData = aSubLessonData;
		}
		
		protected CPromptTextAction m_currentHelpTextAction = null;
		public CPromptTextAction currentHelpTextAction { get { return m_currentHelpTextAction; } }
		
        protected CSubLessonData subLessonData {get; set;}
        public abstract void Prepare(CLessonContext aContext);
        public abstract void Reset();
        public abstract void Start(CLessonContext aContext);
        public abstract void Update();
        public abstract void Cleanup();
	}
	
	public class CTrainSubLesson : CSubLesson, IDralaviaEventListener
	{	
		/// <summary>
		/// Dispatched with the finished level index as data, before the next level starts or the
		/// sub-lesson completes.
		/// </summary>
		public const int EVENT_LEVEL_COMPLETE = 1000;
			
		class CTask
		{
			/// <summary>
			/// bRunning is true from the start in Update until completion or restart. bSolved
			/// survives level restarts and is cleared only by Reset.
			/// </summary>
			public CAction action;
			public bool bRunning = false;
			public bool bSolved = false;
		}

		private List<CTask>[] m_taskListByLevel;
		private int m_curLevel;
		/// <summary>
		/// Compared with the level's task count to decide when the level is complete.
		/// </summary>
		private int m_numTasksSolvedCurLevel;
		private CTask m_curTask;
		private System.Collections.Generic.IEnumerator<CTask> m_taskEnumerator = null;
		private Schach_und_Matt.Lesson.CLessonContext m_context;
		
		/// <summary>
		/// Most recent prompt text that finished inside the task; it becomes the help text when a
		/// train action starts.
		/// </summary>
		private CPromptTextAction m_lastPromptTextAction = null;
		
		public CTrainSubLesson(CSubLessonData aSubLessonData) : base(aSubLessonData)
		{
			m_taskListByLevel = new List<CTask>[subLessonData.GetNumTrainLevels() ];
			for(int i = 0; i < subLessonData.GetNumTrainLevels() ; i++)
			{
				m_taskListByLevel[i] = new List<CTask>();
			}
		}
		
        public override void Prepare(CLessonContext aContext)
        {
        	for(int i = 0; i < subLessonData.GetNumTrainLevels(); i++)
        	{
        		List<XmlNodeList> trainTaskActionLists = subLessonData.GetTrainTaskActionLists(i);
			
				foreach(XmlNodeList trainTaskAction in trainTaskActionLists)
				{
					CTask t = new CTask();
					t.action = CLessonManager.Instance.ParseActionList(trainTaskAction, aContext);
					m_taskListByLevel[i].Add(t);
				}
        	}
        }
        
        public override void Reset()
        {
			for(int i = 0; i < subLessonData.GetNumTrainLevels(); i++)
			{
				foreach(CTask t in m_taskListByLevel[i])
				{
					t.bSolved = false;
				}
			}
			
			m_curLevel = 0;
			m_numTasksSolvedCurLevel = 0;
			// Reset only clears state; Start must follow to choose a task.
			m_taskEnumerator = null;
			m_curTask = null;
			m_currentHelpTextAction = null;
			m_lastPromptTextAction = null;
        }
        
        public override void Start(CLessonContext aContext)
        {
			m_context = aContext;
			
			RestartCurrentLevel();
        }
        
        public override void Update()
        {
        	if(m_curTask != null)
        	{
        		if(m_curTask.bRunning == false)
        		{
        			CDralaviaDebug.Log("CTrainSubLesson: Starting current task!");				
        			m_curTask.bRunning = true;
        			// Happens before every start, including reruns after EVENT_RESTART_TASK, so
        			// each run begins from a reset board.
        			m_context.boardLogic.ResetBoard();
        			// Paired with the removals on completion and on restart, so the listener is
        			// never added twice.
        			m_curTask.action.AddDralaviaEventListener(this);
        			m_curTask.action.Execute(m_context);
        		}
        		
        		// Runs in the same call as the start, so a new task gets its first update right
        		// away.
        		m_curTask.action.Update();
        	}
        }
        
        public override void Cleanup()
        {
			for(int j = 0; j < subLessonData.GetNumTrainLevels() ; j++)
			{		
				for(int i = 0; i < m_taskListByLevel[j].Count ; i++)
				{
					// Cleans up every task action across all levels, not just the running one.
					m_taskListByLevel[j][i].action.Cleanup();
				}
			}
        }
        
        private void RestartCurrentLevel()
        {
        	m_currentHelpTextAction = null;
        	m_lastPromptTextAction = null;
        	
        	// A fresh enumerator walks the level from its first task again.
        	m_taskEnumerator = m_taskListByLevel[m_curLevel].GetEnumerator();
			m_taskEnumerator.Reset();
			StartNextUnsolvedTask();
        }
        
        private void StartNextUnsolvedTask()
        {
			m_curTask = null;
			// Skips tasks already solved in an earlier pass over this level.
			while(m_taskEnumerator.MoveNext())
			{
				if(m_taskEnumerator.Current.bSolved == false)
				{
					m_curTask = m_taskEnumerator.Current;
					break;
				}
			}
			
			// Example: a level has tasks A and B. A finishes unsolved, then B is solved, so the
			// walk ends with A still open and the level restarts to run A again.
			if(m_curTask == null)
			{
				if(HasCurrentLevelUnsolvedTasks())
				{
					RestartCurrentLevel();
				}
				else
				{
					HandleCurrentLevelCompleted();
				}
			}
        }
        
        private bool HasCurrentLevelUnsolvedTasks()
        {
			foreach(CTask t in m_taskListByLevel[m_curLevel])
			{
				if(t.bSolved == false)
					return true;
			}
			
			return false;
        }
        
        private void HandleCurrentLevelCompleted()
        {
        	DispatchDralaviaEvent(EVENT_LEVEL_COMPLETE, m_curLevel);
			
			// Example: with three levels, finishing level 0 or 1 advances, and finishing level 2
			// dispatches EVENT_SUBLESSON_COMPLETE.
			if(m_curLevel < subLessonData.GetNumTrainLevels()-1)
			{
        		m_curLevel++;
        		m_numTasksSolvedCurLevel = 0;
        		RestartCurrentLevel();
			}
			else
			{
				DispatchDralaviaEvent(EVENT_SUBLESSON_COMPLETE);
			}
        }

		#region IEventListener implementation
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData) 
		{
			// Events from any action other than the current task's are ignored.
			if(m_curTask != null && aSource == m_curTask.action)
			{
				switch(aEventId)
				{
				case CAction.EVENT_COMPLETED:
					HandleCurrentTaskCompleted();
					break;
				case CAction.EVENT_CHILD_ACTION_COMPLETED:
					{
						CAction action = aEventData as CAction;
						// Remembered so it can be offered as help when the next train action
						// starts.
						if(action is CPromptTextAction)
						{
							m_lastPromptTextAction = action as CPromptTextAction;
						}
						if(action is CBaseTrainAction)
						{
							if((action as CBaseTrainAction).solved == true)
							{
								HandleCurrentTaskSolved();
							}
						}
					}
					break;
				case CAction.EVENT_CHILD_ACTION_EXECUTING:
					{
						CAction action = aEventData as CAction;
						if(action is CBaseTrainAction)
						{
							// Help becomes the last prompt text finished before this train action,
							// or null if none finished.
							m_currentHelpTextAction = m_lastPromptTextAction;
							DispatchDralaviaEvent(CSubLesson.EVENT_NEW_HELP_AVAILABLE, m_currentHelpTextAction);
						}
					}
					break;
				case CBaseTrainAction.EVENT_RESTART_TASK:
					// Clearing bRunning lets the next Update reset the board and execute the task
					// from the beginning.
					HandleRestartTask();
					break;
				case CBaseTrainAction.EVENT_RESTART_ACTION:
					HandleRestartAction();
					break;
				}
			}
		}
		#endregion
		
		private void HandleRestartTask()
		{
			CDralaviaDebug.Log("CTrainSubLesson: Restarting task.");				
			
			m_curTask.action.RemoveDralaviaEventListener(this);
			m_curTask.bRunning = false;
		}
		
		private void HandleRestartAction()
		{
			CDralaviaDebug.Log("CTrainSubLesson: Restarting current action.");
			
			// Only the current child runs again, and the board is left as it is.
			m_curTask.action.ExecuteCurrentChildActionAgain();
		}
		
		private void HandleCurrentTaskSolved()
		{
			CDralaviaDebug.Log("CTrainSubLesson: Current task solved.");
			
			// Each task adds to the count at most once, even if a train action starts solved
			// again.
			if(m_curTask.bSolved == false)
			{
				m_numTasksSolvedCurLevel++;
				m_curTask.bSolved = true;
			}
		}
		
		private void HandleCurrentTaskCompleted()
		{		
			CDralaviaDebug.Log("CTrainSubLesson: Current task action completed.");
			
			m_curTask.action.RemoveDralaviaEventListener(this);
			m_curTask.bRunning = false;
			// Cleared so Update stays idle until a new task is chosen.
			m_curTask = null;
			
			// Example: a level of two tasks with both solved gives 2 >= 2, so the level ends
			// without walking the list again.
			if(m_numTasksSolvedCurLevel >= m_taskListByLevel[m_curLevel].Count)
			{
				HandleCurrentLevelCompleted();
			}
			else
			{
				StartNextUnsolvedTask();
			}
		}
	}
}
