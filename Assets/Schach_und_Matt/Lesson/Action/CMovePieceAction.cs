/*
 * A lesson action that moves a piece between two squares parsed from a move attribute. When
 * animated, it listens to the board GUI and completes only on the move-animation event; otherwise
 * it completes right after the position change.
 */
using Dralavia.Xml;
using SharpChess.Model;

namespace Schach_und_Matt
{
	namespace Lesson
	{
		namespace Action
		{
			internal class CMovePieceAction: CAction, IDralaviaEventListener
			{
				SharpChess.Model.Square m_from;
				SharpChess.Model.Square m_to;
				bool m_bAnimate = true;
				
				public CMovePieceAction()
					: base(EAction.MOVE_PIECE)
				{
				}
				
				public CMovePieceAction(SharpChess.Model.Square aFrom, SharpChess.Model.Square aTo, bool aAnimate)
					: this()
				{
					this.m_from = aFrom;
					this.m_to = aTo;
					this.m_bAnimate = aAnimate;
				}
				
				public override void Parse(CLessonContext aContext, XmlElement aActionElement)
				{
					SharpChess.Model.Square[] squares = CSuMUtils.ParseMove(aActionElement.GetAttributeSafe("move"));
					this.m_from = squares[0];
					this.m_to = squares[1];
					if(aActionElement.HasAttribute("animated"))
					{
						this.m_bAnimate = bool.Parse(aActionElement.GetAttribute("animated"));
					}
				}
				
				protected override void OnExecute()
				{
					CDralaviaDebug.Log("CMovePieceAction executing: " + m_from.Name + " " + m_to.Name);
					if(m_bAnimate)
					{
						// Added before ChangePiecePosition so an animation-complete event raised
						// during that call is not missed.
						context.boardLogic.boardGui.AddDralaviaEventListener(this);
					}
					context.boardLogic.ChangePiecePosition(m_from, m_to, m_bAnimate);
					if(!m_bAnimate)
					{
						DispatchSelfCompleted();
					}
				}
				
				#region IDralaviaEventListener implementation
				public void OnDralaviaEvent (object aSource, int aEventId, object aEventData)
				{
					// Other sources and event ids are ignored; on completion the board is
					// refreshed and the listener removed before dispatching, so it fires once.
					if(aSource == context.boardLogic.boardGui)
					{
						if(aEventId == CSuMBoardGui.EVENT_MOVE_ANIM_COMPLETE)
						{
							context.boardLogic.boardGui.UpdateBoard();
							context.boardLogic.boardGui.RemoveDralaviaEventListener(this);
							DispatchSelfCompleted();
						}
					}
				}
				#endregion

				protected override void OnCleanup ()
				{
					// Removes the listener in case the action is cleaned up before the animation
					// event arrives.
					context.boardLogic.boardGui.RemoveDralaviaEventListener(this);
				}
			}
		}
	}
}
