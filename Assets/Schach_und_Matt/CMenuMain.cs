/*
 * Drives the main menu scene. On start it looks up its GUI elements, hides unused buttons, syncs
 * the mute and subtitle crosses with stored preferences and starts looping title music, which is
 * faded out on end. Button releases are dispatched by name to game entry, the options and sound
 * panels, audio and subtitle toggles, external links, credits, shop and a reset confirmation
 * dialog. Panel changes are a small state machine: flags set by the Back and Sound buttons are
 * read when the options out animation reports MainOptionsOff, and they decide which panel animates
 * back in. Each frame it quits on the back key and, once the cross-promotion download finishes,
 * shows a count of unseen banners.
 */
using System;
using UnityEngine;

namespace Schach_und_Matt
{
/// <summary>
/// Main menu, switch to castle on play
/// </summary>
class CMenuMain : CMenuBaseLogic, IDralaviaEventListener
{
  /// <summary>
  /// Event ids expected from the yes/no dialog; only these two close it.
  /// </summary>
  private const int EVENT_DIALOG_YES = 100;
  private const int EVENT_DIALOG_NO = 101;

  /// <summary>
  /// Added in OnLoad so it already exists when OnStart hides its first screen.
  /// </summary>
  private CGuiCrossPromotionBase m_GuiPromotion = null;
  private CGuiButton m_RenvefenButton = null;
  
  private CGuiElement m_SndOptions;
  private CGuiElement m_MainOptions;
  private CGuiElement m_OptionsRoot;
  private CGuiElement m_MusicOff;
  private CGuiElement m_SfxOff;
  private CGuiElement m_SubtitlesOff;
  private CGuiElement m_ShopNewItems;
  private CGuiTextBox m_ShopNewItemsText;
  private CGuiElement m_CrossPromoNewItems;
  private CGuiTextBox m_CrossPromoNewItemsText;
  private CGuiElement m_MainMenu;
  private MelveLio.CSuMYesNoDialog m_YesNoDialog;
  /// <summary>
  /// Lets the download check in OnUpdate do its work on one frame only.
  /// </summary>
  private bool m_crossPromoDownloadFinished = false;
  /// <summary>
  /// Set by Btn_Sound so the next MainOptionsOff event opens the sound panel instead of leaving
  /// options closed.
  /// </summary>
  private bool m_bStartSoundOptions = false;
  /// <summary>
  /// Set by Btn_Back when leaving the sound panel, so the next MainOptionsOff event brings the main
  /// options panel back in.
  /// </summary>
  private bool m_bStopSoundOptions = false;

  public CMenuMain()
  {
    GuiScene = "Scn_Main";
  }
  
  public override void OnLoad()
  {
    base.OnLoad();
    
    m_GuiPromotion = CLogicManager.Instance.AddLogic< CGuiCrossPromotionBase >();

  }
  
  /// <summary>
  /// Init, find objects, etc
  /// </summary>
  public override void OnStart()
  {
    base.OnStart();
    
    CAudioManager.Instance.TryPlay( "msc_main_music_title", PlayType.Loop );
    
    // update from web label on shop button
    m_CrossPromoNewItems = FindElement( "LiveUpdate" );
    // The badge text is a child named Number under LiveUpdate; OnUpdate writes the unseen banner
    // count into it.
    m_CrossPromoNewItemsText = CUnityUtils.FindScript< CGuiTextBox >( m_CrossPromoNewItems.gameObject, "Number" );
    
    // update material on a few texts
    CGuiTextBox tb = FindElement( "Text_AppGiveAway" ) as CGuiTextBox;
    tb.renderer.material = CGameManager.WhiteTextMaterial;
    tb = FindElement( "Text_Credits" ) as CGuiTextBox;
    tb.renderer.material = CGameManager.WhiteTextMaterial;
    tb = FindElement( "Text_Feedback" ) as CGuiTextBox;
    tb.renderer.material = CGameManager.WhiteTextMaterial;
    tb = FindElement( "Text_Kontakt" ) as CGuiTextBox;
    tb.renderer.material = CGameManager.WhiteTextMaterial;
    tb = FindElement( "Text_ResetGame" ) as CGuiTextBox;
    tb.renderer.material = CGameManager.WhiteTextMaterial;
    tb = FindElement( "Text_Sound" ) as CGuiTextBox;
    tb.renderer.material = CGameManager.WhiteTextMaterial;
    
    // disable app give away and feedback buttons for non iap versions
    FindElement( "Btn_Feedback" ).Enabled = false;
    FindElement( "Btn_Feedback" ).RenderActive = false;
    FindElement( "Btn_AppGiveAway" ).Enabled = false;
    FindElement( "Btn_AppGiveAway" ).RenderActive = false;
    
    // The promotion overlay starts hidden and is shown only from the Renvefen button.
    m_GuiPromotion.GuiScreens[ 0 ].RenderActive( false );
    m_GuiPromotion.GuiScreens[ 0 ].Enabled( false );
      
    // Shown from the start; OnUpdate shows it again once promotion data arrives.
    m_RenvefenButton = ( CGuiButton )FindElement( "Btn_Renvefen" );
    m_RenvefenButton.Enabled = true;
    m_RenvefenButton.RenderActive = true;
      
      
    CTrackingManager.Instance.OnMainmenuStarted();
  
    // find stuff that we need later
    m_OptionsRoot = FindElement( "Options" );
    m_SndOptions = FindElement( "Options_Sound" );
    m_MainOptions = FindElement( "Options_Main" );
    m_MainMenu = FindElement( "Main" );
    m_SfxOff = FindElement( "OffX_00" );
    // Each cross is visible while its setting is off: SFX muted, music muted, or subtitles
    // disabled.
    m_SfxOff.RenderActive = CAudioManager.Instance.GetCategoryMute( AudioCategory.SFX );
    m_MusicOff = FindElement( "OffX_01" );
    m_MusicOff.RenderActive = CAudioManager.Instance.GetCategoryMute( AudioCategory.MUSIC );
    m_SubtitlesOff = FindElement( "OffX_02" );
    m_SubtitlesOff.RenderActive = !CDralaviaMasterManager.Instance.Get< CPersistenceManager >().preferencesData.SubtitlesEnabled;
    
    FindElement( "Btn_Cheat" ).Enabled = false;
    FindElement( "Btn_Cheat" ).RenderActive = false;
    
    // init dialog
    m_YesNoDialog = FindElement( "DialogYesNo" ) as MelveLio.CSuMYesNoDialog;
    // The reset confirmation starts hidden with its localized text id set, and reports its answer
    // to OnDralaviaEvent.
    m_YesNoDialog.Hide();
    m_YesNoDialog.SetText( 7272 );
    m_YesNoDialog.AddDralaviaEventListener( this );

    LocalizeTitleLogo();
    
  } // end OnStart

  public override void OnEnd()
  {
    base.OnEnd();
    
    // fade out background music
    CAudioManager.Instance.FadeOutAndDestroyGameObjectAndPrefab( "msc_main_music_title", 0.33f );
  }
  
  
  /// <summary>
  /// Handle gui button release
  /// </summary>
  /// <param name="_Button"></param>
  public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
  {
    base.OnGuiButtonReleased( _Button, _EventIdentifier );
    CDralaviaDebug.Log("released " + _EventIdentifier );
    // Buttons are matched by GameObject name; a name not listed gets only the base handling.
    if ( _Button.name == "Btn_Play")
    {
      CTrackingManager.Instance.OnButton("Play");
      EnterGame();
    }
    else if ( _Button.name == "Btn_Options")
    {
      CTrackingManager.Instance.OnButton("Options");
      CTrackingManager.Instance.OnOptionsStarted();
      // show options
      m_MainMenu.Enabled = false;
      m_OptionsRoot.Enabled = true;
      m_MainOptions.Enabled = true;
      m_MainOptions.RenderActive = true;
      m_SndOptions.Enabled = false;
      m_SndOptions.RenderActive = false;
      Animation animation = m_OptionsRoot.GetComponent<Animation>();
      animation.Play( "OptionsIn" );
      
      CAudioManager.Instance.Play( "sfx_main_gui_move_1", PlayType.Once );
    }
    else if ( _Button.name == "Btn_Back" )
    {
      // Back serves both panels. From the sound panel it leaves the return to OnGuiEvent;
      // otherwise it re-enables the main menu at once.
      m_OptionsRoot.Enabled = false;
      if( m_bStartSoundOptions )
        m_bStopSoundOptions = true;
      else
      {
        m_MainMenu.Enabled = true;
        CTrackingManager.Instance.OnMainmenuStarted();
      }
      // Cleared so the coming MainOptionsOff event takes the return-to-main-options branch, not
      // the open-sound branch.
      m_bStartSoundOptions = false;
      Animation animation = m_OptionsRoot.GetComponent<Animation>();
      animation.Play( "OptionsOut" );
      CAudioManager.Instance.Play( "sfx_main_gui_move_2", PlayType.Once );
    }
    else if ( _Button.name == "Btn_Facebook" )
    {
      CTrackingManager.Instance.OnButton("Facebook");
      // switch to facebook page
      OpenFacebookPage();
    }
    else if ( _Button.name == "Btn_Renvefen" )
    {
      CTrackingManager.Instance.OnButton("Renvefen");
      
      // Without a promotion manager, or with one holding zero pictures, the press opens the
      // publisher site. A missing overlay or an unfinished download ignores the press.
      if( CCrossPromotionManager.Instance != null )
      {
        if( m_GuiPromotion == null )
          return;
        if( false == CCrossPromotionManager.Instance.DownloadFinished() )
          return;

        if( CCrossPromotionManager.Instance.m_iNumCrossPictures == 0)
        {
          Application.OpenURL("http://www.games-publisher.example/");
        }
        
        else
        {
          // Opening the overlay clears the new-items badge and disables this menu's first screen,
          // so only the overlay takes input.
          m_CrossPromoNewItems.RenderActive = false;
          CDralaviaDebug.Log( "Showing Cross-Promotion UI" );
          m_GuiPromotion.InitCrossPromoPanes();
          m_GuiPromotion.GuiScreens[ 0 ].RenderActive( true );
          m_GuiPromotion.GuiScreens[ 0 ].Enabled( true );
          GuiScreens[ 0 ].Enabled( false );
        }
      }
      else
      {
        Application.OpenURL("http://www.games-publisher.example/");
      }
    }
    else if ( _Button.name == "Btn_Sound" )
    {
      CTrackingManager.Instance.OnButton("Sound");
      // Only the out animation starts here; OnGuiEvent opens the sound panel when that animation
      // reports MainOptionsOff.
      m_bStartSoundOptions = true;
      m_OptionsRoot.Enabled = false;
      Animation animation = m_OptionsRoot.GetComponent<Animation>();
      animation.Play( "OptionsOut" );
      CAudioManager.Instance.Play( "sfx_main_gui_move_2", PlayType.Once );
    }
    else if ( _Button.name == "Btn_Audio" )
    {
      CTrackingManager.Instance.OnButton("Audio");
      // SFX and speech are toggled together; the cross follows the SFX state alone.
      CAudioManager.Instance.ToggleCategoryMute( AudioCategory.SFX );
      CAudioManager.Instance.ToggleCategoryMute( AudioCategory.SPEECH );
      m_SfxOff.RenderActive = CAudioManager.Instance.GetCategoryMute( AudioCategory.SFX );
      // Preferences are saved right after each toggle, so the choice outlives this menu.
      CDralaviaMasterManager.Instance.Get< CPersistenceManager >().SavePreferencesData();      
    }
    else if ( _Button.name == "Btn_Music" )
    {
      CTrackingManager.Instance.OnButton("Music");
      CAudioManager.Instance.ToggleCategoryMute( AudioCategory.MUSIC );
      m_MusicOff.RenderActive = CAudioManager.Instance.GetCategoryMute( AudioCategory.MUSIC );
      CDralaviaMasterManager.Instance.Get< CPersistenceManager >().SavePreferencesData();      
    }
      else if ( _Button.name == "Btn_Subtitle" )
      {
          CTrackingManager.Instance.OnButton("Subtitle");
          CPersistenceManager persistenceManager = CDralaviaMasterManager.Instance.Get< CPersistenceManager >();
          // Flipped in the stored preferences; the cross shows while subtitles end up disabled.
          persistenceManager.preferencesData.SubtitlesEnabled = !persistenceManager.preferencesData.SubtitlesEnabled;
          m_SubtitlesOff.RenderActive = !persistenceManager.preferencesData.SubtitlesEnabled;
          CDralaviaMasterManager.Instance.Get< CPersistenceManager >().SavePreferencesData();           
      }
    else if ( _Button.name == "Btn_AppGiveAway" )
    {
      CTrackingManager.Instance.OnButton("GiftApp");
      // switch to app store url
      Application.OpenURL( CSuMConstants.STORE_GIFT_URL );
    }
    else if ( _Button.name == "Btn_Feedback" )
    {
      CTrackingManager.Instance.OnButton("RateApp");
      // switch to app store show feedback url
      Application.OpenURL( CSuMConstants.STORE_RATE_URL );
    }
    else if ( _Button.name == "Btn_Kontakt" )
    {
      CTrackingManager.Instance.OnButton("Contact");
      // some text constants
      string mailToUrl = CSuMConstants.CONTACT_URL;
      string mailToDefaultBody = CSingleton<CDralaviaLocaManager>.GetInstance().Get( 7337 );
      string mailEscaped = Uri.EscapeUriString( mailToDefaultBody );
      
      // The URI-escaped localized body fills the placeholder of the CONTACT_URL format string.
      mailToUrl = String.Format( CSuMConstants.CONTACT_URL, mailEscaped);
      // debug log
      CDralaviaDebug.Log( "mailToUrl: " + mailToUrl );
      
      // make it so
      Application.OpenURL( mailToUrl );
    }
        else if ( _Button.name == "Btn_ResetGame" )
    {
      // Only shows the dialog; the reset itself happens in OnDralaviaEvent on a yes answer.
      m_YesNoDialog.Show();
      }
    else if ( _Button.name == "Btn_Cheat" )
    {
        CTrackingManager.Instance.OnButton("Cheat");
        // Flips the boxed flag in the cheat table; the cross shows while the cheat is off.
        CSuMConstants.CHEATS["win_by_giving_up"] = !( bool )CSuMConstants.CHEATS["win_by_giving_up"];
        CGuiElement crossElement = FindElement( "OffX_Cheat");
        crossElement.RenderActive = !( bool )CSuMConstants.CHEATS["win_by_giving_up"];
    }
    else if ( _Button.name == "Btn_Credits" )
    {
      CTrackingManager.Instance.OnButton("Credits");
      CLogicManager.Instance.AddLogicExclusive< CMenuCredits >();
    }
    else if ( _Button.name == "Btn_Shop" )
    {
      CLogicManager.Instance.AddLogicExclusive< CMenuShop >();
    }
  } // end OnGuiButtonReleased
  
  /// <summary>
  /// Called when sequence of certain name has reached a marker
  /// </summary>
  /// <param name="_EventName"></param>
  public override void OnGuiEvent( string _EventName, bool _bEventBegin )
  {
    // events from the sound sub-menu (yes, this is a hack)
    if( m_bStartSoundOptions && _EventName == "MainOptionsOff" )
    {
      // The out animation has finished hiding the main options; the same root now animates back in
      // showing the sound panel.
      m_OptionsRoot.Enabled = true;
      m_MainOptions.Enabled = false;
      m_MainOptions.RenderActive = false;
      m_SndOptions.Enabled = true;
      m_SndOptions.RenderActive = true;
      Animation animation = FindElement( "Options" ).GetComponent<Animation>();
      animation.Play( "OptionsIn" );
      
      CAudioManager.Instance.Play( "sfx_main_gui_move_1", PlayType.Once );
    }
    else if( m_bStopSoundOptions && _EventName == "MainOptionsOff" )
    {
      // Returning from the sound panel shows the main options again. The flag is cleared so later
      // MainOptionsOff events change nothing here.
      m_OptionsRoot.Enabled = true;
      m_MainOptions.Enabled = true;
      m_MainOptions.RenderActive = true;
      m_SndOptions.Enabled = false;
      m_SndOptions.RenderActive = false;
      Animation animation = FindElement( "Options" ).GetComponent<Animation>();
      animation.Play( "OptionsIn" );
      m_bStopSoundOptions = false;
      CAudioManager.Instance.Play( "sfx_main_gui_move_1", PlayType.Once );
    }
  }
  
  public override void OnUpdate()
  {
    base.OnUpdate();
    
    // On this menu the back key quits the application rather than navigating.
    if ( CInputManager.IsBackKeyReleased() )
    {
      Application.Quit();
    }
    
    int numNewCrossPromo;

    // Runs its body on the first frame the promotion download is done, and never again for this
    // menu instance.
    if( CCrossPromotionManager.Instance != null && CCrossPromotionManager.Instance.DownloadFinished() && m_crossPromoDownloadFinished == false)
    {
      m_crossPromoDownloadFinished = true;
      // cross promo
      if( CCrossPromotionManager.Instance.m_iNumCrossPictures > 0 )
      {
        m_RenvefenButton.Enabled = true;
        m_RenvefenButton.RenderActive = true;
        numNewCrossPromo = CCrossPromotionManager.Instance.CountNumNotSeenBanners();
        // For example, 3 unseen banners show the badge with the text 3, while 0 hides it.
        if( numNewCrossPromo > 0 )
        {
          m_CrossPromoNewItems.RenderActive = true;
          m_CrossPromoNewItemsText.Text = numNewCrossPromo.ToString();
          m_CrossPromoNewItemsText.renderer.material = CGameManager.WhiteTextMaterial;
        }
        else
          m_CrossPromoNewItems.RenderActive = false;
      }
    }

  } // end OnUpdate

    // iDralaviaEvents
    #region IDralaviaEventListener Members
    public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
    {
        if (aSource == m_YesNoDialog)
        {
            // Other event ids from the dialog are ignored and leave it open.
            if (aEventId == EVENT_DIALOG_NO || aEventId == EVENT_DIALOG_YES)
            {
                m_YesNoDialog.Hide();
                if (aEventId == EVENT_DIALOG_YES)
                {
                    // Yes clears both the saved game and the saved tutorial data; the preferences
                    // are not touched here.
                    CDralaviaMasterManager.Instance.Get<CPersistenceManager>().ClearSavedGame();
                    CDralaviaMasterManager.Instance.Get<CPersistenceManager>().ClearSavedTutorialData();
                    CDralaviaDebug.LogWarning("Save profile reseted!");
                    CTrackingManager.Instance.OnButton("ResetGame");
                }
            }
        }
    }
    #endregion
  
  /// <summary>
  /// Switch to game
  /// </summary>
  private void EnterGame()
  {
    CPersistenceManager persistenceManager = CDralaviaMasterManager.Instance.Get< CPersistenceManager > ();
    
    // The tutorial is enabled on every entry, in the editor and on device alike.
    if( CDralaviaAppInfo.IsInEditor() )
    {
      persistenceManager.tutorialData.tutorialEnabled = true;
    }
    else
    {
      persistenceManager.tutorialData.tutorialEnabled = true;
    }
    
    // check if intro should be played
    if( persistenceManager.tutorialData.tutorialState == ETutorialState.PRE_START )
    {
      // A tutorial still in PRE_START goes through the intro video state first; any other state
      // enters the castle directly.
      CVideoLogicParams _Params = new CVideoLogicParams();
      _Params.configuration = CVideoLogic.EConfig.INTRO_VIDEO;
      CGameManager.Instance.SwitchGameState( EGameState.VIDEO_PLAYBACK, _Params );
    }
    else
    {
      CGameManager.Instance.SwitchGameState( EGameState.CASTLE );
    }
  } // end EnterGame
  
  /// <summary>
  /// Open facebook page in browser
  /// </summary>
  private void OpenFacebookPage()
  {
    Application.OpenURL( CSuMConstants.FACEBOOK_BROWSER_URL );
  } // end OpenFacebookPage
  
  /// <summary>
  /// hack to get the title image translated
  /// </summary>
  private void LocalizeTitleLogo()
  {
    CGuiImage title = FindElement( "title" ) as CGuiImage;
    if( title != null )
    {
      // The sprite name is title_ followed by the current language, so a language value de gives
      // title_de. If the sprite's collection lacks that name, a warning is logged and the sprite
      // is left as it was.
      string spriteName = "title_" + CSingleton<CDralaviaLocaManager>.GetInstance().Language;
      if( !CUnityUtils.ChangeSpriteSameCollection( title.Sprite, spriteName ) )
        CDralaviaDebug.LogWarning( "Sprite \"" + spriteName + "\" not found" );        
    }
  }
    
} // end CMenuMain
}
