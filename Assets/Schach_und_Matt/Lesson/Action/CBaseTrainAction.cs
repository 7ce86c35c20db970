
/*
 * Adds a solved flag and two ways to abort to lesson actions. Each restart method runs this
 * action's finish and cleanup hooks, clears the parent's current child, and raises a restart event
 * on the parent instead of reporting completion. The parent therefore does not move on to the next
 * sibling.
 */
namespace Schach_und_Matt.Lesson.Action
{
	public class CBaseTrainAction : CAction
	{
		// event ids		
		public const int EVENT_RESTART_TASK = 1000;
		/// <summary>
		/// These ids start at 1000, apart from CAction's 1 to 3, because both sets are raised on
		/// the parent's dispatcher.
		/// </summary>
		public const int EVENT_RESTART_ACTION = 1001;
		private bool mSolved;

		public CBaseTrainAction( EAction aType ) : base( aType )
		{
		}
		
		public bool solved
		{
			get{ return mSolved; }
			protected set{ mSolved = value; }
		}
		
		// ------------------------------------------------------------------------
		protected void DispatchRestartTask()
		{
			CDralaviaDebug.Log("CBaseTrainAction::DispatchRestartTask()");
			OnFinished();
			OnCleanup();
			parent.SetCurrentExecutingChildAction(null);
			parent.DispatchDralaviaEvent( EVENT_RESTART_TASK );
		}
		
		// ------------------------------------------------------------------------
		protected void DispatchRestartAction()
		{
 			CDralaviaDebug.Log("CBaseTrainAction::DispatchRestartAction()");
			OnFinished();
			OnCleanup();
			parent.SetCurrentExecutingChildAction(null);
			parent.DispatchDralaviaEvent( EVENT_RESTART_ACTION );
		}
				
		
		// ------------------------------------------------------------------------
		protected void HandlePlayerResponded()
		{
			context.guiLesson.SetHelpButtonEnabled( false );
		}
	}
}
