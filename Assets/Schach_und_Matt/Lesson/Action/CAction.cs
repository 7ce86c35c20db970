/*
 * Builds a tree of lesson actions that run their children one after another and report completion
 * upward. Execute registers an action as its parent's current child and then calls OnExecute. The
 * default OnExecute runs the children in list order through an enumerator. A child finishes
 * through DispatchSelfCompleted, which clears the parent's current child and hands control back so
 * the parent starts the next sibling. After the last child, the parent completes itself the same
 * way. Update travels down the chain of current children, and subclasses hook in through the
 * protected virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;
using Dralavia.Xml;

namespace Schach_und_Matt.Lesson.Action
{
	public class CAction : CDralaviaEventDispatcher
	{		
		// event ids
		public const int EVENT_COMPLETED = 1;
		public const int EVENT_CHILD_ACTION_COMPLETED = 2;
		public const int EVENT_CHILD_ACTION_EXECUTING = 3;
		
		/// <summary>
		/// Used only in ToString, so log messages can tell apart actions that share an id.
		/// </summary>
		private System.Guid m_Guid;
		
		private CLessonContext m_context;
		private EAction m_id = EAction.NONE;
		private CAction m_parent = null;		
		private List<CAction> m_children = null;
		
		/// <summary>
		/// This is set only by ExecuteAllChildActions, and HandleChildActionCompleted moves on to
		/// the next sibling only while it is set.
		/// </summary>
		private System.Collections.Generic.IEnumerator<CAction> m_childrenEnumerator = null;
		
		/// <summary>
		/// The child's Execute sets this, and it is cleared when that child completes.
		/// DispatchSelfCompleted checks it against the completing child.
		/// </summary>
		private CAction m_curExecutingChildAction = null;

		public CAction( EAction aId )
		{
			m_id = aId;
			m_Guid = System.Guid.NewGuid();
		}
		
		public EAction id { get { return m_id; } }
		public CAction parent { get { return m_parent; } set { m_parent = value; } }
		public CLessonContext context { get { return m_context; } set { m_context = value; } }
	
		// ------------------------------------------------------------------------
		public int numChildren
		{
			get { return m_children == null ? 0 : m_children.Count; }
		}
		
		// ------------------------------------------------------------------------
		public void AddChildAction( CAction aAction )
		{
			if (m_children == null)
			{
				m_children = new List<CAction>();
			}
			// Sets the back reference that Execute and DispatchSelfCompleted use to reach the
			// parent.
			aAction.parent = this;
			m_children.Add(aAction);
		}
		
		// ------------------------------------------------------------------------
		public virtual void Parse( CLessonContext aContext, XmlElement aActionElement )
		{
			
		}
		
		// ------------------------------------------------------------------------
		public void SetCurrentExecutingChildAction( CAction aAction )
		{
			m_curExecutingChildAction = aAction;
		}
		
		// ------------------------------------------------------------------------
		public CAction GetCurrentExecutingChildAction()
		{
			return m_curExecutingChildAction;
		}
		
		// ------------------------------------------------------------------------
		public void Execute( CLessonContext aContext )
		{
			// Registering with the parent first lets the parent forward Update to this action, and
			// lets completion be checked against it later.
			if (parent != null)
			{
				parent.SetCurrentExecutingChildAction( this );
			}
			
			m_context = aContext;
			
			OnExecute();
		}
		
		// ------------------------------------------------------------------------
		public void Update()
		{
			// Only the current child is updated, then this action itself, so each call reaches the
			// whole chain of running actions from the root down.
			if (m_curExecutingChildAction != null)
			{
				m_curExecutingChildAction.Update();
			}
			OnUpdate();
		}
		
		// ------------------------------------------------------------------------
		public void Cleanup()
		{
			// Children are cleaned up, depth first, before this action's own OnCleanup runs.
			if (m_children != null)
			{
				for( int i=0; i<m_children.Count; i++)
				{
					m_children[i].Cleanup();
				}
			}
			OnCleanup();
		}		
		
		// ------------------------------------------------------------------------
		protected virtual void OnReset()
		{
			
		}
		
		// ------------------------------------------------------------------------		
		protected virtual void OnExecute()
		{
			ExecuteAllChildActions();
		}
		
		// ------------------------------------------------------------------------
		protected virtual void OnUpdate()
		{
			
		}
		
		// ------------------------------------------------------------------------
		protected virtual void OnFinished()
		{
		}
		
		// ------------------------------------------------------------------------
		protected virtual void OnCleanup()
		{
		}
		
				
		// ------------------------------------------------------------------------
		public void ExecuteAllChildActions()
		{
			// With no children the action completes at once, so an action with an empty list
			// finishes during Execute.
			if (m_children != null && m_children.Count > 0)
			{
				m_childrenEnumerator = m_children.GetEnumerator();
				m_childrenEnumerator.Reset();
				ExecuteNextChildAction();
			}
			else
			{
				HandleAllChildActionsCompleted();
			}
		}
		
		// ------------------------------------------------------------------------
		private void ExecuteNextChildAction()
		{
			bool hasNext = m_childrenEnumerator.MoveNext();
			if (hasNext)
			{
				CAction child = m_childrenEnumerator.Current;		
				// Each child is reset and announced with EVENT_CHILD_ACTION_EXECUTING, carrying
				// the child as data. Then it runs with this action's context.
				child.OnReset();
			
				DispatchDralaviaEvent( EVENT_CHILD_ACTION_EXECUTING, child );
				
				child.Execute( m_context );
			}
			else
			{
				HandleAllChildActionsCompleted();
			}
		}
		
		// ------------------------------------------------------------------------
		public void ExecuteCurrentChildActionAgain()
		{
			// run current child action again
			CAction child = m_childrenEnumerator.Current;		
			// The enumerator is not advanced, so the same child runs again. This needs
			// ExecuteAllChildActions to have run first.
			child.OnReset();
			
			DispatchDralaviaEvent( EVENT_CHILD_ACTION_EXECUTING, child );
			
			child.Execute( m_context );
		}
				
		// ------------------------------------------------------------------------
		public void HandleChildActionCompleted( CAction aChildAction )
		{
			OnChildActionCompleted( aChildAction );
		
			DispatchDralaviaEvent( EVENT_CHILD_ACTION_COMPLETED, aChildAction );
			
			
			// only continue with the next child when all children
			// are being executed in sequence
			if( m_childrenEnumerator != null )
			  ExecuteNextChildAction();
		}
		
		// ------------------------------------------------------------------------
		private void HandleAllChildActionsCompleted()
		{
			OnAllChildActionsCompleted();
			
			DispatchSelfCompleted();
		}
		
		// ------------------------------------------------------------------------
		protected virtual void OnChildActionCompleted( CAction aChildAction )
		{
		}
		
		// ------------------------------------------------------------------------
		protected virtual void OnAllChildActionsCompleted()
		{
		}
		
		// ------------------------------------------------------------------------
		protected void DispatchSelfCompleted()
		{		
			// These hooks run before the parent hears of the completion, so OnFinished and
			// OnCleanup are done before any sibling starts.
			OnFinished();
			
			OnCleanup();
			
			if (m_parent != null)
			{
				// Completion is valid only for the child that the parent registered in Execute;
				// any other case throws.
				if (m_parent.GetCurrentExecutingChildAction() != this)
				{
					throw new System.Exception("Something went wrong: I [" + this + "] should be my parent's current child action [" + m_parent.GetCurrentExecutingChildAction() + "], but I am not.");
				}
				m_parent.SetCurrentExecutingChildAction( null );
				m_parent.HandleChildActionCompleted( this );
			}
			
			// EVENT_COMPLETED goes out after the parent has been notified, so by then the parent
			// may already have started the next sibling.
			DispatchDralaviaEvent( EVENT_COMPLETED );
		}
		
		// ------------------------------------------------------------------------
		public override string ToString()
		{
			return m_id + "<" + m_Guid + ">";
		}
	}
}
