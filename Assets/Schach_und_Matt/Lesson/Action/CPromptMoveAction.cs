/*
 * Waits for the human player to move a piece and judges the move against a correct-move pattern.
 * The action enables figure moving and listens to board logic for played moves, ignoring moves by
 * non-human pieces. A human move switches input off, plays positive or negative feedback, and sets
 * solved on a match. It then runs the first on-move trigger whose pattern matches. When a trigger
 * finishes, a solved action completes; otherwise moving is re-enabled and a restart of this action
 * is dispatched.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dralavia.Xml;
using SharpChess.Model;
namespace Schach_und_Matt.Lesson.Action
{
	public class CPromptMoveAction : CBaseTrainAction, IDralaviaEventListener
	{
		private CMoveMatchData m_correctMove = null;
		private List<CMoveTrigger> m_onMove = new List<CMoveTrigger>();
		
		public CPromptMoveAction() : base(EAction.PROMPT_MOVE) {}
		override public void Parse(CLessonContext aContext, XmlElement aActionElement)
		{
			// The same pattern type is used for the correct move and for each trigger's move
			// attribute.
			m_correctMove = CMoveMatchData.FromString( aActionElement.GetAttributeSafe("correct") );
				
			foreach(XmlElement onMoveElement in aActionElement.GetElementsByTagName("onMove"))
			{
				CMoveTrigger mt = new CMoveTrigger();
				mt.action = CLessonManager.Instance.ParseActionList(onMoveElement.ChildNodes, aContext);
				mt.matchData = CMoveMatchData.FromString( onMoveElement.GetAttributeSafe("move") );
				m_onMove.Add(mt);
				AddChildAction(mt.action);
			}
		}
		override protected void OnExecute()
		{
			CDralaviaDebug.Log("CPromptMoveAction executing. Player to Play: " + SharpChess.Model.Game.PlayerToPlay);
			
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_MOVE_FIGURES);
			context.boardLogic.SyncEnabledFigures();
			context.boardLogic.AddDralaviaEventListener(this);
		}
		
		override protected void OnFinished()
		{
			CDralaviaDebug.Log("CPromptMoveAction OnFinished()");
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
		}
				
		override protected void OnCleanup()
		{
			context.boardLogic.RemoveDralaviaEventListener(this);
		}
	
		#region IEventListener implementation
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData) 
		{
			if(aSource == context.boardLogic)
			{	
				if(aEventId == CBoardLogic.EVENT_MOVE_PLAYED)
				{
					CMoveEventData moveEventData = aEventData as CMoveEventData;
					// Only moves of pieces whose player is human count as an answer.
					if(moveEventData.piece.Player.Intellegence == Player.PlayerIntellegenceNames.Human)
					{
						HandleHumanMovePlayed(moveEventData.moveData);
					}
				}
			}
		}
		#endregion
		
		private void HandleHumanMovePlayed(CMoveData aMoveData)
		{
			HandlePlayerResponded();
			// Input stays off after the first human move and only comes back when a trigger
			// finishes unsolved.
			context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
		
			if(m_correctMove.Match(aMoveData))
			{
				context.guiLesson.PlayFeedbackPositive();
				solved = true;
			}
			else
			{
				context.guiLesson.PlayFeedbackNegative();
			}
		
			ProcessMoveTriggers(aMoveData);
		}
		
		private void ProcessMoveTriggers(CMoveData aMoveData)
		{
			foreach(CMoveTrigger mt in m_onMove)
			{
				// The first matching trigger wins, and later triggers are skipped even if they
				// also match.
				if(mt.matchData.Match(aMoveData))
				{
					mt.action.Execute(context);
					break;
				}
			}
		}
		
		override protected void OnChildActionCompleted(CAction aChildAction)
		{		
			CDralaviaDebug.Log("CPromptMoveAction: OnChildActionComplete()");
		
			if(solved)
			{
				CDralaviaDebug.Log("CPromptMoveAction: solved.");
				DispatchSelfCompleted();
			}
			else
			{
				CDralaviaDebug.Log("CPromptMoveAction: not solved. restarting. ");
				// Moving is re-enabled before the restart is dispatched, so the rerun prompt
				// starts with figures movable.
				context.boardLogic.boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_MOVE_FIGURES);
				context.boardLogic.SyncEnabledFigures();
		
				DispatchRestartAction();
			}
		}
		
		private class CMoveTrigger
		{
			public CMoveMatchData matchData;
			public CAction action;
		}
	}
}
