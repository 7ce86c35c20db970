namespace Schach_und_Matt
{
/// <summary>
/// Base params for all rooms
/// </summary>
public class CGuiRoomBaseParams : CLogicParams
{
  public bool backVisible = true;
  public bool helpVisible = true;
  
  public CGuiRoomBaseParams( bool aBackVisible, bool aHelpVisible )
  {
    backVisible = aBackVisible;
    helpVisible = aHelpVisible;
  }

  public CGuiRoomBaseParams()
  {
  }
} // end CGuiRoomBaseParams

/// <summary>
/// Basic gui room logic
/// </summary>
class CGuiRoomBase : CLogicGuiBase
{
  /// <summary>
  /// gui events
  /// </summary>
  public const int EVENT_BACK = 0;
  public const int EVENT_HELP = 1;

  /// <summary>
  /// Set from the params in OnStart and applied to the buttons every PostUpdate.
  /// </summary>
  private bool m_helpVisible = false;
  private bool m_backVisible = false;
  
  /// <summary>
  /// show / hide help button
  /// </summary>
  public static bool HelpButtonVisible
  {
    // The static setters do nothing while no HUD is loaded.
    set
    {
      if( s_Instance != null )
      {
        s_Instance.m_helpVisible = value;
      }  
    }
  }
  
  /// <summary>
  /// show hide back button
  /// </summary>
  public static bool BackButtonVisible
  {
    set
    {
      if( s_Instance != null )
      {
        s_Instance.m_backVisible = value;
      }  
    }
  }

  /// <summary>
  /// Only the most recently loaded HUD is reachable through the static members. OnRemove clears it.
  /// </summary>
  private static CGuiRoomBase s_Instance = null;

  private CGuiRoomBaseParams m_params = new CGuiRoomBaseParams();
  
  private bool m_bEventsBlocked = false;
  public static bool EventsBlocked
  {
    // Reads false while no HUD instance exists.
    get { if( s_Instance != null ) { return s_Instance.m_bEventsBlocked; } return false; }
    set { if( s_Instance != null ) s_Instance.m_bEventsBlocked = value; }
  }
    
  public CGuiRoomBase()
  {
    // set scene to load
    GuiScene = "Menu_HUD";
  }

  public override void OnParams( CLogicParams _Params )
  {
    base.OnParams( _Params );

    if( null != _Params )
    {
      // cast base params to this local type
      m_params = _Params as CGuiRoomBaseParams;
    }
  }
  
  /// <summary>
  /// Back button
  /// </summary>
  public CGuiButton backButton
  {
    get { return FindElement( "Back_Button" ) as CGuiButton; }
  }
  
  /// <summary>
  /// Help button
  /// </summary>
  public CGuiButton helpButton
  {
    get { return FindElement( "Help_Button" ) as CGuiButton; }
  }
  
  /// <summary>
  /// Handle load
  /// </summary>
  public override void OnLoad()
  {
    // call base
    base.OnLoad();
    
    s_Instance = this;
  }

  public override void OnStart()
  {
    CDralaviaDebug.LogWarning("CGuiRoomBase OnStart");
    //call base
    base.OnStart();
    
    // copy initial values
    m_helpVisible = m_params.helpVisible;
    m_backVisible = m_params.backVisible;
    
    // The buttons start hidden and appear on the first PostUpdate with the copied flags.
    helpButton.Enabled = false;
    helpButton.RenderActive = false;
    backButton.Enabled = false;
    backButton.RenderActive = false;
  }
  
  public override CLogicResult OnRemove()
  {
    s_Instance = null;
    return base.OnRemove();
  }
  
  /// <summary>
  /// update gui
  /// </summary>
  public override void PostUpdate()
  {
    base.PostUpdate();
    
    // This is reapplied every frame, so direct changes to the buttons elsewhere are overwritten.
    helpButton.Enabled = m_helpVisible;
    helpButton.RenderActive = m_helpVisible;
    backButton.Enabled = m_backVisible;
    backButton.RenderActive = m_backVisible;
  }
  
  /// <summary>
  /// Handle gui button release event
  /// </summary>
  /// <param name="_Button"></param>
  public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
  {
    base.OnGuiButtonReleased( _Button, _EventIdentifier );
    // The base handler still runs while events are blocked; only the back and help dispatch is
    // suppressed.
    if ( m_bEventsBlocked ) return;
    
    CDralaviaDebug.Log("OnGuiButtonReleased " + _EventIdentifier );

    if ( _Button.name == "Back_Button" )
    {
      CTrackingManager.Instance.OnButton("Back");
      DispatchDralaviaEvent( EVENT_BACK );
    }
    else if ( _Button.name == "Help_Button" )
    {
      CTrackingManager.Instance.OnHelp();
      DispatchDralaviaEvent( EVENT_HELP );
    }
  }
} // end CGuiRoomBase
}
