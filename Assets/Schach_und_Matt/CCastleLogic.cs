/*
 * Runs the castle as a chain of rooms. On load it enters the room named in its parameters. Each
 * room switch passes the previous HUD, tutorial and room logic to the logic manager for removal,
 * then adds fresh ones. The new room logic gets a back reference to this object and its room id, a
 * tutorial logic is built around it, and a HUD logic is added with back and help visibility chosen
 * per room. This object listens to that HUD: back presses walk a fixed room hierarchy and help
 * presses play the tutorial's room help. Listeners registered here hear of every completed switch
 * through EVENT_ROOM_SWITCHED.
 */
using System;
using System.Collections.Generic;

namespace Schach_und_Matt
{
/// <summary>
/// Castle logic parameters
/// </summary>
public class CCastleLogicParams : CLogicParams
{
  /// <summary>
  /// Room entered by OnLoad; LOOKOUT unless the parameters passed to OnParams say otherwise.
  /// </summary>
  public ERoom startingRoom = ERoom.LOOKOUT;
  public bool bComingBackFromChessGame = false;

  /// <summary>
  /// Only the starting room is written, as its enum name, so LOOKOUT is stored as the string
  /// "LOOKOUT" under the key startingRoom.
  /// </summary>
  override public Dictionary<string, string> ToDictionary()
  {
    Dictionary<string, string> entries = new Dictionary<string, string>();
    
    entries.Add( "startingRoom", startingRoom.ToString() );

    return entries;
  }
}

/// <summary>
/// Castle logic, takes care of general logic of the castle, changing rooms and so on
/// </summary>
class CCastleLogic : CLogic, IDralaviaEventListener
{
  #region IDralaviaEventDispatcher implementation
  public void AddDralaviaEventListener( IDralaviaEventListener aEventListener )
  {
    m_EventDispatcher.AddDralaviaEventListener( aEventListener );
  }

  public void RemoveDralaviaEventListener( IDralaviaEventListener aEventListener )
  {
    m_EventDispatcher.RemoveDralaviaEventListener( aEventListener );
  }

  /// <summary>
  /// Created with this logic as its source, so listeners receive this CCastleLogic as aSource.
  /// </summary>
  private CDralaviaEventDispatcher m_EventDispatcher;
  #endregion
  
  /// <summary>
  /// Event id sent at the end of every successful SwitchRoom; the event data is the ERoom just
  /// entered.
  /// </summary>
  public static int EVENT_ROOM_SWITCHED = 0;

  public CCastleLogic()
  {
    m_EventDispatcher = new CDralaviaEventDispatcher( this );
  }

  /// <summary>
  /// Defaults kept when OnParams receives null, giving a LOOKOUT start.
  /// </summary>
  private CCastleLogicParams m_params = new CCastleLogicParams();
  private CRoomBaseLogic m_curRoomLogic = null;
  private CGuiRoomBase m_GuiRoomBase = null;
  private CTutorialLogic m_tutorialLogic = null;
  /// <summary>
  /// NONE until the first SwitchRoom; GoBack reads it to choose the previous room.
  /// </summary>
  private ERoom m_curRoom = ERoom.NONE;
  public CGuiRoomBase guiRoomBase
  {
    get { return m_GuiRoomBase; }
  }
  public CTutorialLogic tutorialLogic
  {
    get { return m_tutorialLogic; }
  }

  public CCastleLogicParams castleLogicParams
  {
    get { return m_params; }
  }

  /// <summary>
  /// A null argument keeps the defaults; any other argument replaces them and must be a
  /// CCastleLogicParams for OnLoad to find a starting room.
  /// </summary>
  public override void OnParams( CLogicParams _Params )
  {
    base.OnParams( _Params );

    if( null != _Params )
    {
      m_params = _Params as CCastleLogicParams;
    }
  }
  
  /// <summary>
  /// Whatever parameters are held at this point decide the first room.
  /// </summary>
  public override void OnLoad()
  {
    base.OnLoad();

    // start in given room
    SwitchRoom( m_params.startingRoom );
  }

  public override CLogicResult OnRemove()
  {
    return base.OnRemove();
  }
  
  /// <summary>
  /// Teardown runs HUD, tutorial, room, then setup runs room, tutorial, HUD. Unsubscribing from the
  /// old HUD before removing it stops that HUD from calling back into this object. GoBack calls
  /// this from inside a HUD event handler.
  /// </summary>
  public void SwitchRoom( ERoom aRoom )
  {
    CDralaviaDebug.Log( "SwitchRoom " + aRoom );

    // end old room
    if( null != m_GuiRoomBase )
    {
      m_GuiRoomBase.RemoveDralaviaEventListener( this );
      CLogicManager.Instance.RemoveLogic( m_GuiRoomBase );
    }

    // end tutorial
    if( null != m_tutorialLogic )
    {
      CLogicManager.Instance.RemoveLogic( m_tutorialLogic );
    }

    // end current room, if one is present
    if( null != m_curRoomLogic )
    {
      CLogicManager.Instance.RemoveLogic( m_curRoomLogic );
    }
    
    // Both HUD buttons are shown unless a case below turns one off; only CAPTAIN hides help.
    bool backBtnVisible = true;
    bool helpBtnVisible = true;
    // start new room
    switch( aRoom )
    {
        
    case ERoom.CASTLE_MAIN:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CCastleRoomLogic >();
      break;
      
    case ERoom.TOWER:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CTowerRoomLogic >();
      break;

    case ERoom.WEAPONS:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CWeaponsRoomLogic >();
      break;

    case ERoom.KITCHEN:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CKitchenRoomLogic >();
      break;

    case ERoom.SALOON:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CSaloonRoomLogic >();
      break;

    case ERoom.BEDROOM:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CBedroomRoomLogic >();
      break;

    case ERoom.LIBRARY:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CLibraryRoomLogic >();
      break;

    case ERoom.BARN:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CBarnRoomLogic >();
      break;

    case ERoom.CAPTAIN:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CCaptainRoomLogic >();
      helpBtnVisible = false;
      break;

    case ERoom.LOOKOUT:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CLookoutRoomLogic >();
      break;
      
    case ERoom.TOURNAMENT:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CTournamentRoomLogic >();
      break;

    case ERoom.CHESSBOOK:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CChessbookRoomLogic >();
      break;

    case ERoom.IAP_1_WINE_CELLAR:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CWineCellarRoomLogic >();
      break;

    case ERoom.IAP_2_DUNGEON:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CDungeonRoomLogic >();
      break;
      
    case ERoom.IAP_3_TREASURE:
      m_curRoomLogic = CLogicManager.Instance.AddLogic< CTreasureRoomLogic >();
      break;

    case ERoom.TOURNAMENTONLINE:
        m_curRoomLogic = CLogicManager.Instance.AddLogic< CTournamentOnlineRoomLogic >();
        break;
        
    // Unknown rooms, NONE included, throw after the old room, tutorial and HUD have already been
    // handed to RemoveLogic.
    default:
      throw new Exception( "Room " + aRoom + " is not implemented." );
    }
      
    // Reached only when a room logic was created, so m_curRoom names a room that actually started.
    m_curRoom = aRoom;
    m_curRoomLogic.castleLogic = this;
    m_curRoomLogic.roomId = aRoom;

    // create new tutorial
    CTutorialLogicParams tutorialLogicParams = new CTutorialLogicParams( m_curRoomLogic );
    // The tutorial is built from the new room logic, so it must come after the room setup above.
    m_tutorialLogic = CLogicManager.Instance.AddLogic< CTutorialLogic >( tutorialLogicParams );
    
    // Added last with the visibility flags chosen in the switch; subscribing routes its back and
    // help events to OnDralaviaEvent.
    m_GuiRoomBase = CLogicManager.Instance.AddLogic< CGuiRoomBase >( new CGuiRoomBaseParams ( backBtnVisible, helpBtnVisible )  );
    m_GuiRoomBase.AddDralaviaEventListener( this );
    
    CTrackingManager.Instance.OnRoomStarted( m_curRoom );
    
    // Listeners are told only after the room, tutorial and HUD all exist.
    m_EventDispatcher.DispatchDralaviaEvent( EVENT_ROOM_SWITCHED, m_curRoom );
    
    var achievementOverlay = CLogicManager.Instance.GetLogic<CGuiAchievementOverlay>();
    // Hides an achievement dialog left open from the previous room; skipped when no overlay logic
    // is running.
    if ( null != achievementOverlay )  achievementOverlay.achievementDialog.SetVisible( false );
  } // end SwitchRoom

  /// <summary>
  /// Handle gui events
  /// </summary>
  public void OnDralaviaEvent( object aSource, int aEventId, object aEventData )
  {
    // Only events from the current HUD are handled; any other source is ignored.
    if ( aSource == m_GuiRoomBase )
    {
      HandleBaseGuiEvent( aEventId, aEventData );
    }
  }

  /// <summary>
  /// Handle base gui events
  /// </summary>
  private void HandleBaseGuiEvent( int aEventId, object aEventData )
  {
    switch( aEventId )
    {
    // Go back to last location
    case CGuiRoomBase.EVENT_BACK :
      GoBack();
      break;
      // start help to room
      case CGuiRoomBase.EVENT_HELP :
      m_tutorialLogic.PlayRoomHelp();
      break;
      
    default:
      break;
    }
  }
  
  /// <summary>
  /// Go back from current room to previous one
  /// </summary>
  public void GoBack()
  {
    // Example chain: CHESSBOOK goes to LIBRARY, then CASTLE_MAIN, then LOOKOUT, and back from
    // LOOKOUT leaves the castle for the menu. Rooms not listed, such as TOWER or KITCHEN, return
    // to CASTLE_MAIN.
    switch( m_curRoom )
    {
    case ERoom.CASTLE_MAIN: // go back to lookout
      CCastleRoomLogic.isScrolledUp = true; // start from the top of the room on next load
      SwitchRoom( ERoom.LOOKOUT );
      break;
      
    case ERoom.CAPTAIN:
    case ERoom.TOURNAMENT:
      SwitchRoom( ERoom.LOOKOUT );
      break;
        
    case ERoom.LOOKOUT: // end
      // Leaves the castle game state instead of switching room.
      CGameManager.Instance.SwitchGameState( EGameState.MENU );
      break;

    case ERoom.CHESSBOOK:
      SwitchRoom( ERoom.LIBRARY );
      break;

    case ERoom.LIBRARY:
      SwitchRoom( ERoom.CASTLE_MAIN );
      break;
      
    case ERoom.TOURNAMENTONLINE:
      SwitchRoom( ERoom.TOURNAMENT );
      break;
      
    default: // go back to main room
      SwitchRoom( ERoom.CASTLE_MAIN );
      break;
    }
  }
  
  public ERoom getCurrentRoom()
  {
    return m_curRoom;
  }
    
} // end CCastleLogic
}
