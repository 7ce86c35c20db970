/*
 * Runs a stack of game logic objects whose changes are deferred: adding or removing a logic only
 * queues a CLogicCommand, and the queue is processed at the start of the next OnUpdateManager.
 * Logics sit in a linked list in order of addition. Removing one also ends every logic added after
 * it, newest first, and passes each OnRemove result to the logic below it. Each frame, every logic
 * not yet started gets OnStart; then either all started logics get OnUpdate, or, while any
 * exclusive logic exists, only the newest exclusive one and the persistent-update list do, and
 * finally started logics get PostUpdate. Commands that cannot run yet because a logic is not
 * screen-initialised are put back and retried on later frames.
 */
using System.Collections.Generic;
using System;


using UnityEngine;
using Object = UnityEngine.Object;


/// <summary>
/// Empty result type handed from a removed logic's OnRemove to the OnChildLogicRemoved of the logic
/// below it.
/// </summary>
public class CLogicResult
{
}

/// <summary>
/// A queued request to add, add exclusively, remove or remove everything. Param is only read by the
/// add commands, and Logic is null for REMOVE_ALL.
/// </summary>
public class CLogicCommand
{
	public enum ECommand
	{
		ADD,
		ADD_EXCLUSIVE,
		REMOVE,
		REMOVE_ALL
	}
		
    public ECommand Command { get { return m_eCommand; } set { m_eCommand = value; } }
      	 
    public CLogicParams Param { get { return m_Param; } set { m_Param = value; } }
    
    public CLogic Logic { get { return m_Logic; } set { m_Logic = value; } }
     
    private CLogic         		m_Logic;
    
    private CLogicParams		m_Param;
    
    private ECommand			m_eCommand;
}

public class CLogicManager : CDralaviaManagerBase
{
public enum EAction
{
	ADD,
	START,
	END
} 
/// <summary>
/// Called with ADD when a logic is queued, START after its OnStart, and END after its OnEnd.
/// </summary>
public delegate void LogicManagerListener(CLogic _Logic,EAction _Action);
// properties
	
	private static 	CLogicManager 				instance;	
	
	public LinkedList<CLogic> LogicList { get { return m_LogicList; }}
	
	/// <summary>
	/// Logics listed here get OnUpdate only while an exclusive logic exists, right after that
	/// exclusive logic's update. Adding one here does not put it in LogicList.
	/// </summary>
	private List<CLogic>							m_PersistantUpdateLogics = new List<CLogic>(4);
	/// <summary>
	/// PersistantUpdates are updated after the exclusive logic
	/// </summary>
	/// <param name="_Logic">_Logic.</param>
	public void 	AddPersistentUpdate(CLogic _Logic){m_PersistantUpdateLogics.Add(_Logic);}
	
	public void 	RemovePersistentUpdate(CLogic _Logic){m_PersistantUpdateLogics.Remove(_Logic);}		
	
	/// <summary>
	/// Logics in order of addition; the last node is the newest, and the node before a logic is
	/// treated as its parent.
	/// </summary>
	private LinkedList<CLogic>						m_LogicList;
	
	/// <summary>
	/// Subset of LogicList marked exclusive, in order of marking; only the last one gets OnUpdate.
	/// </summary>
	private LinkedList<CLogic>						m_ExclusiveLogics;
	
	/// <summary>
	/// Pending commands, run in order by OnUpdateManager.
	/// </summary>
	private List<CLogicCommand>						m_LogicCommands;
	
	/// <summary>
	/// Set while logics are being ended, so a nested removal can be logged as an error.
	/// </summary>
	private bool									m_bRemovingLogic;
	
	/// <summary>
	/// While set, ProcessCommand discards commands with a warning instead of running them.
	/// </summary>
	private bool									m_LogicCommandsBlocked;
		
	/// <summary>
	/// Set in OnAddManager and cleared in OnRemoveManager, so it is null outside that window.
	/// </summary>
	public static CLogicManager Instance
	{
		get{ return instance; }
	}
	
	public int NumLogics
	{
		get
		{
			return m_LogicList.Count;
		}
	}
	
	/// <summary>
	/// Gets the num exclusive logics.
	/// </summary>
	/// <value>The num exclusive logics.</value>
	public int NumExclusiveLogics
	{
		get
		{
			return m_ExclusiveLogics.Count;
		}
	}	
	
	private List<string>							m_LogicInstanceList;
	
	public List<string> LogicInstances
	{
		get 
		{
			return m_LogicInstanceList;	
		}
	}	
	
	private LogicManagerListener				m_Listeners ;
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddListener (LogicManagerListener _Listener) {
		// Removing first keeps a listener registered at most once. With
		// MethodImplOptions.Synchronized, both this and RemoveListener lock the instance, so
		// concurrent calls do not interleave.
		m_Listeners -= _Listener;//prevent double adding
		m_Listeners += _Listener;		
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveListener(LogicManagerListener _Listener) {
		m_Listeners -= _Listener;
	}
	
	public void RemoveAllListeners()
	{
		// Drops every listener at once, whoever added them.
		m_Listeners = null;
	}
	
	public void RemoveAllListeners(object _ListenersFrom)
	{
		CUtils.RemoveAllHandlers(this,_ListenersFrom);
	}

#region constructor
	
	public CLogicManager()
	{
		m_LogicList 					= new LinkedList<CLogic>();
		m_ExclusiveLogics				= new LinkedList<CLogic>();
		m_LogicCommands  				= new List<CLogicCommand>();
		m_LogicInstanceList				= new List<string>();
	}
	
	public string GetInfo()
	{			
		// Indentation grows by one space per logic, so the output steps from the oldest to the
		// newest logic: the first gets 2 spaces, the second 3.
		int indent = 2;
		string info = "Active Logics:\n";
		
		foreach(CLogic logic in m_LogicList)
		{
			for( int i=0;i<indent; i++ ) info += " ";
			info += logic.ToString()+"\n";
			
			indent ++;
		}
		return info;	
	}
	
#endregion
	
#region updateLogic
	protected override void OnAddManager()
	{
		instance 						= this;			   
	}
	
	protected override void OnRemoveManager()
	{
		RemoveAllLogics();
		
		// Removal can be deferred while logics are not yet initialised, so this loops until the
		// queue drains. A pass lets waiting logics start; when the next pass still leaves the same
		// command first (a scene still loading, the debug logger GUI shown), no pass will change
		// that without a frame, so the loop ends.
		CLogicCommand lastWaiting = null;
		while(m_LogicCommands.Count > 0)
		{
			CLogicCommand first = m_LogicCommands[0];
			OnUpdateManager(0);
			if(m_LogicCommands.Count > 0 && m_LogicCommands[0] == first)
			{
				if(lastWaiting == first)
					break;
				lastWaiting = first;
			}
		}
		
		// Cleared only after the loop, so calls made during it that go through Instance, such as
		// LogError, still find this manager.
		instance						= null;
	}
	
	protected override void OnUpdateManager( float aTimeElapsed )
	{
		// While the debug logger window is shown, nothing runs at all, including queued commands.
		if(KGFDebugGUI.itsInstance!=null && KGFDebugGUI.itsInstance.itsDataModuleGUILogger.itsVisible) return;
		
		CGuiButton.HighestPriority = float.MinValue;
		CGuiButton.HighestPriorityButton = null;		// stores the pointer to the highest priority button which wants to get the message
		
		// update logics from Command-List
		if(m_LogicCommands.Count > 0)
		{
			// The queue is copied and cleared before processing. Commands queued by OnLoad or
			// other callbacks during this pass therefore wait for the next frame instead of
			// changing the list being walked.
			CLogicCommand[] tempCommands = new CLogicCommand[m_LogicCommands.Count];
			m_LogicCommands.CopyTo(tempCommands);
			m_LogicCommands.Clear();
			
			for(int i=0; i<tempCommands.Length; i++)
			{	
				if(!ProcessCommand(tempCommands[i]))
				{
					// one of the commands was not processed, so put it back in the queue
					for(int p=i;p<tempCommands.Length;p++)
					{
						m_LogicCommands.Add(tempCommands[p]);
					}
					break;
				}
			}
		}
		
		// update Logic-List
		try 
		{
			// Copied in reverse, so the newest logic comes first in each loop below, and changes
			// to LogicList during updates do not affect the iteration.
			CLogic[]						tempLogicList		= new CLogic[ m_LogicList.Count ];
			int								i 			= m_LogicList.Count;
			
			foreach( CLogic logic in m_LogicList )
			{
				i --;
				tempLogicList[i]	= logic;
			}
			
			// Taken once before the loop, so the update mode holds for the whole frame.
			bool							bNoExclusiveLogicExists		= m_ExclusiveLogics.Count == 0;
			
			foreach( CLogic logic in  tempLogicList)
			{
				if(logic!=null)
				{
					// Starting is delayed while a level is loading, and such a logic gets no
					// update this frame. If OnStart throws, the error is logged, but m_bStarted is
					// already true, so the logic is treated as started.
					if(!logic.m_bStarted && !Application.isLoadingLevel)
					{
						try
						{
							logic.m_bStarted = true;
							logic.OnStart();
							if(m_Listeners!=null)m_Listeners.Invoke(logic,EAction.START);
						}catch(Exception e)
						{
							LogError(e);			
						}
					}
					if( logic.m_bStarted == true)
					{	
						if(bNoExclusiveLogicExists)
						{
							UnityEngine.Profiler.BeginSample("LM Updating "+logic.ToString());
							logic.OnUpdate();
							UnityEngine.Profiler.EndSample();
						}else
						{
							// In exclusive mode, the other logics get PostUpdate here instead of
							// OnUpdate.
							logic.PostUpdate();
						}
					}
				}
			}
			
			// Only the newest exclusive logic is updated; earlier exclusive ones wait until the
			// logics after them are removed.
			if(!bNoExclusiveLogicExists)
			{
				// only update last Exclusive Logic
				if(m_ExclusiveLogics.Last.Value.m_bStarted == true)
				{
					m_ExclusiveLogics.Last.Value.OnUpdate();
				}

				foreach( CLogic logic in m_PersistantUpdateLogics)
				{				
					logic.OnUpdate();
				}
			}
			
			// Runs after all OnUpdate calls, for every logic that has started.
			foreach( CLogic logic in  tempLogicList)
			{
				if(logic!=null && logic.m_bStarted)
				{
					UnityEngine.Profiler.BeginSample("LM PostUpdate "+logic.ToString());
					logic.PostUpdate();
					UnityEngine.Profiler.EndSample();
				}
			}
		} 
		catch(Exception e)
		{
			LogError(e);
		}
	}
	
	public void LogError(Exception e)
	{		
		CDralaviaDebug.LogError(e.ToString());
		// In a player build during play, the exception is also queued as an exclusive
		// CLogicShowError. While that exists, other logics get no OnUpdate.
		if(Application.isPlaying && !CDralaviaAppInfo.IsInEditor())
		{
			Instance.AddLogicExclusive<CLogicShowError>(new CLogicShowErrorParams( e.ToString(), false ));
		}
	}
#endregion

#region accessing logics
	
	public CLogic GetLogic( string _LogicName )
	{
		return GetLogic<CLogic>( _LogicName );
	}
	
	/// <summary>
	/// Gets the logic by type.
	/// </summary>
	/// <returns>The logic.</returns>
	/// <typeparam name="T">The 2nd type parameter.</typeparam>
	public T GetLogic<T>() where T  : CLogic
	{
		// Matches the exact runtime type only, so subclasses of T are not returned; the oldest
		// match wins.
		foreach( CLogic logic in m_LogicList )
		{
			if( logic.GetType() == typeof(T) )
				return logic as T;
		}
		
		return null;
	}
	
	/// <summary>
	/// Gets the logics by type.
	/// </summary>
	/// <returns>The logics.</returns>
	public List<T> GetLogics<T>() where T  : CLogic
	{
		List<T>		foundList = new List<T>(4);
		
		// Unlike GetLogic<T>, the as-cast also accepts subclasses of T; the list keeps addition
		// order.
		foreach( CLogic logic in m_LogicList )
		{
			if( (logic as T)!=null )
				foundList.Add( logic as T );
		}
		
		return foundList;
	}
	
	public T GetLogic<T>( string _LogicName ) where T  : CLogic
	{
		// Matches on ToString; a match whose type is not T yields null rather than continuing the
		// search.
		foreach( CLogic logic in m_LogicList )
		{
			if( logic.ToString() == _LogicName )
				return logic as T;
		}
		
		return null;
	}
	
	public CLogic	GetLogicBySceneName( string _LogicName )
	{
		return GetLogicBySceneName<CLogic>( _LogicName );
	}
	public T 		GetLogicBySceneName<T>( string _SceneName ) where T  : CLogic
	{
		foreach( CLogic logic in m_LogicList )
		{
			// First match from the oldest logic; null when none matches.
			if( logic.Scene == _SceneName )			
				return logic as T;
		}
		
		return	null;
	}
	
	public CLogic	GetLogicByIdentifier( string _LogicName )
	{
		return GetLogicByIdentifier<CLogic>( _LogicName );
	}
	
	public T GetLogicByIdentifier<T>( string _Identifier ) where T  : CLogic
	{
		foreach( CLogic logic in m_LogicList )
		{
			// First match from the oldest logic; null when none matches.
			if( logic.Identifier == _Identifier )			
				return logic as T;
		}
		
		return	null;
	}

#endregion
	
#region Add/Remove Logic	
	
	public T AddLogic<T>() where T : CLogic,new()
	{
		return AddLogic<T>( null, false );
	}
	
	public T AddLogic<T>( CLogicParams _Params ) where T : CLogic,new()
	{
		return AddLogic<T>( _Params, false );
	}
	
	public T AddLogic<T>( CLogicParams _Params, bool _bExclusive ) where T : CLogic,new()
	{
		
		// The logic is created and OnPostConstruct runs now, but it enters LogicList only when its
		// command is processed on the next manager update. Until then the GetLogic methods do not
		// find the returned instance, though listeners already get ADD.
		CLogic logic = new T() as CLogic;
		logic.OnPostConstruct();
		CLogicCommand command 			= new CLogicCommand();
		command.Logic 					= logic;
		command.Param 					= _Params;
		command.Command					= _bExclusive?CLogicCommand.ECommand.ADD_EXCLUSIVE:CLogicCommand.ECommand.ADD;
		
		m_LogicCommands.Add( command );
		
		if(m_Listeners!=null)m_Listeners.Invoke(logic,EAction.ADD);
		
		return logic as T;
	}
	
	public bool ProcessCommand(CLogicCommand _Command)
	{
		// only add new logics if commands are not blocked
		// bloacked is application broken down/interokts
		if ( m_LogicCommandsBlocked == false )
		{	
			// ADD or ADD_EXCLUSIVE
			if ( _Command.Command == CLogicCommand.ECommand.ADD || _Command.Command == CLogicCommand.ECommand.ADD_EXCLUSIVE )
			{			
				// A null logic returns false, which puts the command back in the queue.
				if(_Command.Logic!=null==false)
				{
					CDralaviaDebug.LogError("Trying to create a \"null\"-logic", CDralaviaLogType.LOG_GAME_LOGIC);
					return false;
				}
				// look if logic already exists
				foreach(CLogicCommand com in m_LogicCommands)
				{
					if(com.Logic == _Command.Logic)
					{
						CDralaviaDebug.LogError( "Logic: " + _Command.Logic.ToString() + " already in creation!", CDralaviaLogType.LOG_GAME_LOGIC);
						return false;		
					}
				}
				
				// Order of an add: append to the list, pass the params through OnParams, run
				// OnLoad, then mark exclusive. OnStart comes later, from the update loop.
				m_LogicList.AddLast( _Command.Logic );
				_Command.Logic.OnParams( _Command.Param );
								
				_Command.Logic.OnLoad();

				// check if exclusive
				if(_Command.Command == CLogicCommand.ECommand.ADD_EXCLUSIVE)
				{
					SetLogicExclusive( _Command.Logic );
				}
			}
		
			// REMOVE
			else if ( _Command.Command == CLogicCommand.ECommand.REMOVE )
			{
				// Removal waits until the logic is screen-initialised; returning false keeps the
				// command queued for a later frame.
				if(false == _Command.Logic.m_bScreenInit)
				{
					return false;
				}
				
				bool bRemoveResources = true;
				// Removing an exclusive logic skips Resources.UnloadUnusedAssets.
				if ( m_ExclusiveLogics.Contains(_Command.Logic) )
				{
					bRemoveResources = false;
				}
		
				if( !iRemoveLogic(_Command.Logic) )
				{
					return false;
				}
				
				if ( bRemoveResources == true )
				{
					Resources.UnloadUnusedAssets();		
				}
		    }   

			//REMOVE_ALL
			else if ( _Command.Command == CLogicCommand.ECommand.REMOVE_ALL )
			{			
				// check if all logics are loaded
				foreach( CLogic logic in m_LogicList )
				{
					// Every logic must be screen-initialised before anything is removed; otherwise
					// the whole command waits.
					if(false == logic.m_bScreenInit)
					{
						return false;
					}
				}
				iRemoveAllLogics();
				System.GC.Collect();
				Resources.UnloadUnusedAssets();				
			}
			else
			{
				CDralaviaDebug.LogError("Error: unknown command: " + _Command.Command, CDralaviaLogType.LOG_GAME_LOGIC);
			}
		}
		else
		{
			// The method still returns true below, so a blocked command is dropped rather than
			// retried.
			CDralaviaDebug.LogWarning("Warning CLogicManager is blocked. Cannot execute command: "+ _Command.Command + " Logic: " + _Command.Logic, CDralaviaLogType.LOG_GAME_LOGIC);	
		}
		return true;
	}
	
	public T AddLogicExclusive<T>() where T : CLogic,new()
	{
		return AddLogic<T>( null, true );
	}
	
	public T AddLogicExclusive<T>( CLogicParams _Params ) where T : CLogic,new()
	{
		return AddLogic<T>( _Params, true );
	}	
	public void SetLogicExclusive( CLogic _Logic )
	{
		// Only adds to the exclusive list; it neither adds the logic to LogicList nor starts it.
		m_ExclusiveLogics.AddLast( _Logic );
	}
	
	/// <summary>
	/// Changes the logic.
	/// </summary>
	/// <returns>the new Logic</returns>
	/// <param name="_oldLogicType">_old logic type.</param>
	public T ChangeLogic<T>( Type _oldLogicType ) where T : CLogic,new()
	{
		return ChangeLogic<T>( _oldLogicType, null );
	}
		
	/// <summary>
	/// Changes the logic.
	/// </summary>
	/// <returns>the new Logic</returns>
	/// <param name="_oldLogicType">_old logic type.</param>
	/// <param name="_newLogicParams">_new logic parameters.</param>
	public T ChangeLogic<T>( Type _oldLogicType, CLogicParams _newLogicParams ) where T : CLogic,new()
	{
		// Both steps are only queued, in this order. The removals of the old type run before the
		// add in the same pass unless a removal must wait, in which case the add waits behind it.
		RemoveLogic( _oldLogicType );
		return AddLogic<T>(_newLogicParams);
	}
	
	public bool RemoveLogicByIdentifier( string _Identifier )
	{
		// Removes straight from the list, without a command, OnRemove, OnEnd, listener calls or an
		// exclusive-list update; returns false when nothing matches.
		return m_LogicList.Remove( GetLogicByIdentifier(_Identifier) );
	}
	
	public void RemoveLogic(CLogic _Logic)
	{
		// remove only if not already removed.
		foreach(CLogicCommand command in m_LogicCommands)
		{
			if(command.Logic == _Logic && command.Command == CLogicCommand.ECommand.REMOVE ) 
			{
				return;
			}
		}
		
		CLogicCommand com = new CLogicCommand();
		com.Logic = _Logic;
		com.Command = CLogicCommand.ECommand.REMOVE;
		m_LogicCommands.Add( com );
	}
	
	/// <summary>
	/// Removes the logic after the given one.
	/// </summary>
	/// <param name="_Logic">_ logic.</param>
	public void RemoveLogicAfter( CLogic _Logic )
	{
		// check if already in a removal queue, 
		// if so do nothing
		foreach(CLogicCommand command in m_LogicCommands)
		{
			if(command.Logic == _Logic && command.Command == CLogicCommand.ECommand.REMOVE ) 
			{
				return;
			}
		}
		
		// remove logic after the given _Logic
		LinkedListNode<CLogic> logicNode = m_LogicList.Find( _Logic );
		if( logicNode != null && logicNode.Next != null )
		{
			CLogicCommand com 	= new CLogicCommand();
			com.Logic 			= logicNode.Next.Value;
			com.Command 		= CLogicCommand.ECommand.REMOVE;
			m_LogicCommands.Add( com );
			return;
		}
		
		// Also reached when _Logic is the newest logic, since it has no next node.
		CDralaviaDebug.LogError( "Did not found logic " + _Logic.Identifier );
	}
	
	private bool iRemoveLogic(CLogic _Logic)
	{	
		bool found = false;

		if(m_bRemovingLogic)
		{
			CDralaviaDebug.LogError("You may not remove a logic inside a remove logic call!!!", CDralaviaLogType.LOG_GAME_LOGIC);
		}
		m_bRemovingLogic = true;					

		bool doRemove = false;
		// A logic not in the list leaves doRemove false, and the method returns true, so the
		// command is dropped.
		foreach(CLogic itLogic in m_LogicList)
		{
			if(itLogic == _Logic)
			{
				doRemove = true;
				break;
			}
		}
		if(doRemove)
		{
			List<LinkedListNode<CLogic>> removedNodes = new List<LinkedListNode<CLogic>>();
			CLogicResult _result =null;
			// Walks from the newest logic back to the target, ending each one. If a newer logic is
			// not screen-initialised, the walk stops and false is returned so the command is
			// retried; logics ended before that point are still taken out of the lists below.
			for(LinkedListNode<CLogic> itNode = m_LogicList.Last; itNode != null; itNode = itNode.Previous)
			{
				if(itNode.Value != _Logic)
				{
					if(!itNode.Value.m_bScreenInit)
					{
						found = true;
						break;
					}
					_result = itNode.Value.OnRemove();
					// The result goes to the logic below, which is still in the list at this
					// point.
					if(itNode.Previous!=null)itNode.Previous.Value.OnChildLogicRemoved(_result);
					
					itNode.Value.OnEnd();
					if(m_Listeners!=null)m_Listeners.Invoke(itNode.Value,EAction.END);
						
					removedNodes.Add (itNode);
				}
				else
				{
					_result =itNode.Value.OnRemove();
					if(itNode.Previous!=null)itNode.Previous.Value.OnChildLogicRemoved(_result);
										
					itNode.Value.OnEnd();
					if(m_Listeners!=null)m_Listeners.Invoke(itNode.Value,EAction.END);
					
					removedNodes.Add (itNode);
					break;
				}				
			}
			//remove nodes after for-loop to prevent enumeration exception
			foreach(LinkedListNode<CLogic> itNode in removedNodes)
			{				
				CDralaviaDebug.Log("Removing Logic" + itNode.Value.ToString(), CDralaviaLogType.LOG_GAME_LOGIC);				
				m_ExclusiveLogics.Remove(itNode.Value);
				m_LogicList.Remove(itNode);
			}
		}
		
		
		m_bRemovingLogic = false;
		
		if(found) return false;
		return true;
	
	}
	
	public void RemoveLogic(Type _logicType)
	{	
		foreach(CLogic logic in m_LogicList)
		{
			if( logic.GetType() == _logicType )
			{
				// Only queues a command, so LogicList is not changed while it is being iterated.
				RemoveLogic( logic );
			}
		}
	}
	
	/// <summary>
	/// Removes the logic after the given one.
	/// </summary>
	/// <param name="_logicType">_logic type.</param>
	public void RemoveLogicAfter( Type _logicType )
	{
		foreach( CLogic logic in m_LogicList)
		{
			if( logic.GetType() == _logicType )
			{
				RemoveLogicAfter( logic );
				return;	
			}
		}
		
		CDralaviaDebug.LogError( "Did not found logic " + _logicType);
	}

	/// <summary>
	/// Removes the all logics.
	/// </summary>
	public void RemoveAllLogics()
	{
		CLogicCommand com 	= new CLogicCommand();
		com.Logic 			= null;
		com.Command 		= CLogicCommand.ECommand.REMOVE_ALL;
		m_LogicCommands.Add( com );
	}
		
	private void	iRemoveAllLogics()
	{
		if(m_bRemovingLogic)
		{
			CDralaviaDebug.LogError("You may not nest a remove-logic call inside a remove logic call!!!", CDralaviaLogType.LOG_GAME_LOGIC);
		}
		m_bRemovingLogic = true;	
		
		CLogicResult _result = null;
		// Ends every logic from newest to oldest with the same callback order as iRemoveLogic; the
		// lists are cleared only after all callbacks.
		for(LinkedListNode<CLogic> itNode = m_LogicList.Last; itNode != null; itNode = itNode.Previous)
		{
			_result = itNode.Value.OnRemove();
			if(itNode.Previous!=null)itNode.Previous.Value.OnChildLogicRemoved(_result);
			
			itNode.Value.OnEnd();
			if(m_Listeners!=null)m_Listeners.Invoke(itNode.Value,EAction.END);
		}
		
		m_LogicList.Clear();
		m_ExclusiveLogics.Clear();
		
		// Clears the colour and depth buffers to grey once all logics are gone.
		GL.Clear(true, true, Color.gray);
		m_bRemovingLogic = false;
	}
#endregion
	
#region special methods

	/// <summary>
	/// Gets the parent logic.
	/// </summary>
	/// <returns>The parent logic. or null if parent is not defined in scene</returns>
	/// <param name="_Logic">_ logic.</param>
	public CLogic GetParentLogic( CLogic _Logic )
	{
		// The parent is the logic added just before _Logic; the oldest logic, or a logic not in
		// the list, gives null.
		for(LinkedListNode<CLogic> itNode = m_LogicList.Last; itNode != null; itNode = itNode.Previous)
		{
			if( _Logic == itNode.Value )
			{
				if(itNode.Previous!=null)
				{					
					return itNode.Previous.Value;
				}
				
				return null;
				
			}
		}

		return null;
	}

#endregion
	
#region set status
	
	public void BlockManager( bool _bBlock  )
	{
		// While blocked, queued commands are still taken off the queue but discarded by
		// ProcessCommand.
		m_LogicCommandsBlocked = _bBlock;
	}
#endregion
}
