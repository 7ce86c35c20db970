/*
 * Loads lesson XML documents into per-room lesson data and turns XML action lists into trees of
 * lesson actions. Paths are collected statically through AddRoomLessonXmlPath and read once when
 * the manager is added, so they must be registered before that. Each document becomes a
 * CRoomLessonData stored under its id. ParseActionList maps each element name to an action class,
 * lets the action parse its own element, and gathers the actions as children of one root action.
 * Completion checks combine the stored lesson data with saved progress from the persistence
 * manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dralavia.Xml;
using SharpChess.Model;
using Schach_und_Matt.Lesson;
using Schach_und_Matt.Lesson.Action;

namespace Schach_und_Matt
{
	/// <summary>
	/// Manager that maintains room lesson data and parses lessons from xml format.
	/// </summary>
	class CLessonManager : CDralaviaManagerBase
	{
		/// <summary>
		/// Static so that paths can be added before the manager instance exists; paths added after
		/// OnAddManager are not loaded.
		/// </summary>
		private static List<string> _RoomLessonXmlPaths = new List<string>();
		
		
		public static void AddRoomLessonXmlPath( string aPath )
		{
			CLessonManager._RoomLessonXmlPaths.Add( aPath );
		}
		
		
		private static CLessonManager sm_instance = null;
		
		
		/// <summary>
		/// Gets the instance of the lesson manager using the master manager's Get function.
		/// </summary>
		public static CLessonManager Instance
		{
			get
			{
				if( CLessonManager.sm_instance == null )
				{
					CLessonManager.sm_instance = CDralaviaMasterManager.Instance.Get<CLessonManager>();
				}
				
				return CLessonManager.sm_instance;
			}
		}
		
	    /// <summary>
	    /// Keyed by the id each lesson document reports, so ids must be unique across all loaded
	    /// documents.
	    /// </summary>
	    private Dictionary<string, CRoomLessonData> m_roomLessons = new Dictionary<string, CRoomLessonData>();
		
		
		public CLessonManager()
		{
		}
		
		
		/// <summary>
		/// Gets the room lesson data info holder for the id'ed lesson.
		/// </summary>
		public CRoomLessonData GetRoomLessonData( string aLessonId )
		{
			// Throws KeyNotFoundException for an id that was not loaded.
			return this.m_roomLessons[aLessonId];
		}
		
		
		/// <summary>
		/// Checks whether the id'ed lesson has been completed.
		/// </summary>
		public bool IsRoomLessonCompleted( string aLessonId )
		{
			CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
			CLessonProgressData lessonProgress = persistence.saveGameData.GetLessonProgress(aLessonId);
			
			CRoomLessonData roomLesson = this.GetRoomLessonData(aLessonId);
			
			// A lesson is completed when the count of finished sublessons equals the lesson's
			// sublesson total, for example 5 of 5; a count above the total also reports false.
			return lessonProgress.CountCompletedSublessons() == roomLesson.numSubLessons;
		}
		
		
		#region Parse lesson actions.
		public CAction ParseActionList( XmlNodeList aNodeList, CLessonContext aContext )
		{
			// The root is a NONE action used only as a container; an empty node list returns it
			// with no children.
			CAction list = new CAction(EAction.NONE);
			
			foreach( XmlNode node in aNodeList )
			{
				CAction action = null;
				// A text, comment or whitespace node yields null here and is skipped.
				XmlElement actionNode = node as XmlElement;
				if( actionNode == null )
				{
					continue;
				}
				
				if( actionNode.Name == "board" )
				{
					action = new CSetupBoardAction();
				}
				else if( actionNode.Name == "promptText" )
				{
					action = new CPromptTextAction();
				}
				else if( actionNode.Name == "markSquare" )
				{
					action = new CBoardMarkerAction();
				}
				else if( actionNode.Name == "circleSquare" )
				{
					action = new CBoardCircleAction();
				}
				else if( actionNode.Name == "promptNextButton" )
				{
					action = new CPromptNextButtonAction();
				}
				else if( actionNode.Name == "movePiece" )
				{
					action = new CMovePieceAction();
				}
				else if( actionNode.Name == "addPiece" )
				{
					action = new CAddPieceAction();
				}
				else if( actionNode.Name == "removePiece" )
				{
					action = new CRemovePieceAction();
				}
				else if( actionNode.Name == "glowPiece" )
				{
					action = new CGlowPieceAction();
				}
				else if( actionNode.Name == "wait" )
				{
					action = new CWaitAction();
				}
				else if( actionNode.Name == "undoMove" )
				{
					action = new CUndoMoveAction();
				}
				else if( actionNode.Name == "playMove" )
				{
					action = new CPlayMoveAction();
				}
				else if( actionNode.Name == "enablePieces" )
				{
					// Both piece toggles use one action class and differ only in the enable flag
					// passed here.
					action = new CEnablePieceAction( null, true );
				}
				else if( actionNode.Name == "disablePieces" )
				{
					action = new CEnablePieceAction( null, false );
				}
				else if( actionNode.Name == "promptYesNo" )
				{
					action = new CPromptYesNoAction();
				}
				else if( actionNode.Name == "promptMarkSquares" )
				{
					action = new CPromptMarkSquaresAction();
				}
				else if( actionNode.Name == "promptMove" )
				{
					action = new CPromptMoveAction();
				}
				else if( actionNode.Name == "promptPlay" )
				{
					action = new CPromptPlayAction();
				}
				else if( actionNode.Name == "promptEditBoard" )
				{
					action = new CPromptEditBoardAction();
				}
				else if( actionNode.Name == "promptMultipleChoice" )
				{
					action = new CPromptMultipleChoiceAction();
				}
				
				// Any element name not listed above stops the whole parse with an exception, so a
				// new action tag needs its own branch here.
				if( action == null )
				{
					throw new Exception( "Action " + actionNode.Name + " not implemented." );
				}
				
				// Parse receives the context as an argument, and the context field is only
				// assigned afterwards, so code inside Parse cannot rely on that field yet.
				action.Parse( aContext, actionNode );
				
				action.context = aContext;
				list.AddChildAction( action );
			}
			
			return list;
		}
		
		
		public CAction ParseActionListFromChildNode( XmlElement aElement, string aChildNodeName, 
			CLessonContext aContext )
		{
			// GetElementsByTagName searches all descendants, not only direct children, and only
			// the first match in document order is used.
			XmlNodeList childList = aElement.GetElementsByTagName(aChildNodeName);
			
			if( childList.Count > 0 )
			{
				return this.ParseActionList( (childList[0] as XmlElement).ChildNodes, aContext );
			}
			
			// A missing section yields an empty NONE container instead of null.
			return new CAction(EAction.NONE);
		}
		#endregion
		
		
		protected override void OnAddManager()
		{
			// Documents load in registration order; an exception from any document propagates and
			// stops loading of the paths after it.
			for( int i = 0; i < CLessonManager._RoomLessonXmlPaths.Count; i++ )
			{
				this.LoadRoomLessonDocument( CLessonManager._RoomLessonXmlPaths[i] );
			}
		}
		
		
		protected override void OnRemoveManager ()
		{
		}
		
		
		private void LoadRoomLessonDocument( string aPath )
		{
			// NOTE the file loader may not be ready yet when lessons are loaded during startup.
			// As lessons are not needed for the availability of Chess itself, fall back to loading the
			// xml file directly.
			XmlDocument xmlDocument;
			
			try
			{
				// If the shared file loader throws, the path is read directly with
				// XmlDocument.Load; an error from that call is not caught.
				xmlDocument = CSingleton<CDralaviaFileLoader>.GetInstance().LoadXmlFile( aPath );
			}
			catch( System.Exception )
			{
				xmlDocument = new XmlDocument();
				xmlDocument.Load( aPath );
			}

			CRoomLessonData data = new CRoomLessonData(xmlDocument);
			
			CDralaviaDebug.Log("Adding room lesson xml data '" + data.id + "' " + aPath);
			// Add throws if a lesson with this id is already stored.
			this.m_roomLessons.Add( data.id, data );
		}
	}
}
