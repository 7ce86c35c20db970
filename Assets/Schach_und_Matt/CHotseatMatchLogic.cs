// CHotseatMatchLogic.cs
using UnityEngine;
using SharpChess.Model;

namespace Schach_und_Matt {
  /// <summary>
  /// Runs a two-human match on one device. It creates the board and GUI logics, wires each player's
  /// dialogs, listens to the board, the mediator and the white sidebar, and saves the position when
  /// the player leaves.
  /// </summary>
  class CHotseatMatchLogic : CLogic, IDralaviaEventListener {
    /// <summary>
    /// This is the persistence key for this match's FEN. OnLoad reads it to resume the match, and
    /// GoBack writes it.
    /// </summary>
    public const string MATCH_SAVE_ID = "matchHotseat";

    CGuiHotseatMatch m_guiMatch = null;
    CBoardLogic m_boardLogic = null;
    CPlayerMediator m_playerMediator = null;
    /// <summary>
    /// The default keeps the field non-null when no params arrive; OnParams replaces it via an
    /// as-cast, which gives null for params of another type.
    /// </summary>
    CHotseatMatchLogicParams m_params = new CHotseatMatchLogicParams();

    public CHotseatMatchLogic() {
    }

    public override void OnParams( CLogicParams _Params ) {
      base.OnParams( _Params );

      if( _Params != null ) {
        m_params = _Params as CHotseatMatchLogicParams;
      }
    }

    public override void OnLoad() {
      base.OnLoad();

      // load gui
      CBoardLogicParams logicParams = new CBoardLogicParams();
      // This resumes whatever position was last saved under this key.
      logicParams.fen = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().LoadMatch( MATCH_SAVE_ID );
      // With no intelligence on either side, every move comes from human input.
      logicParams.intellegenceWhite = Player.PlayerIntellegenceNames.None;
      logicParams.intellegenceBlack = Player.PlayerIntellegenceNames.None;
      m_boardLogic = CLogicManager.Instance.AddLogic<CBoardLogic>( logicParams );

      // Both logics are created in OnLoad, so OnStart can use m_boardLogic and m_guiMatch
      // directly.
      m_guiMatch = CLogicManager.Instance.AddLogic<CGuiHotseatMatch>();
    }

    public override void OnStart() {
      base.OnStart();

      // The screen is locked to landscape for the match; OnEnd unlocks it again.
      Screen.orientation = ScreenOrientation.LandscapeLeft;
      CTrackingManager.Instance.OnHotseatMatchScreenStarted();

      m_guiMatch.whiteGameSidebar.SetTrainingModeEnabled( false );
      m_guiMatch.whiteGameSidebar.SetHotseatModeEnabled( true );
      // Only the white sidebar is configured and observed; OnDralaviaEvent routes its exit button
      // to GoBack.
      m_guiMatch.whiteGameSidebar.AddDralaviaEventListener( this );

      m_guiMatch.SetActivePlayer( Player.PlayerColourNames.White );

      // setup board
      m_boardLogic.boardGui = m_guiMatch.boardGui;
      // The board GUI is assigned and configured before Init and before this logic subscribes to
      // board events.
      m_boardLogic.boardGui.HighlightLegalMovesOnDrag = false;
      m_boardLogic.Init();
      m_boardLogic.AddDralaviaEventListener( this );

      // setup player controllers
      CHumanPlayerController whiteController = new CHumanPlayerController();
      whiteController.okDialog = m_guiMatch.whiteOkDialog;
      whiteController.yesNoDialog = m_guiMatch.whiteYesNoDialog;
      whiteController.giveUpDialog = m_guiMatch.whiteGiveUpDialog;
      whiteController.promotionDialog = m_guiMatch.whitePromotionDialog;
      whiteController.gameSidebar = m_guiMatch.whiteGameSidebar;

      // The black controller gets the same four dialogs but no gameSidebar.
      CHumanPlayerController blackController = new CHumanPlayerController();
      blackController.okDialog = m_guiMatch.blackOkDialog;
      blackController.yesNoDialog = m_guiMatch.blackYesNoDialog;
      blackController.giveUpDialog = m_guiMatch.blackGiveUpDialog;
      blackController.promotionDialog = m_guiMatch.blackPromotionDialog;

      // The mediator reports restart requests and match-end confirmations back to this logic.
      m_playerMediator = new CPlayerMediator();
      m_playerMediator.AddDralaviaEventListener( this );

      m_playerMediator.boardLogic = m_boardLogic;
      m_playerMediator.whitePlayer = whiteController;
      m_playerMediator.blackPlayer = blackController;
      // Init runs only after the board logic and both controllers are assigned.
      m_playerMediator.Init();

      // start match
      m_boardLogic.StartListening();
      // StartListening comes before StartMatch; ReStartMatch later calls StartMatch again without
      // restarting listening.
      m_boardLogic.StartMatch();

      // setup piece orientation
      m_guiMatch.SetActivePlayer(( Game.PlayerToPlay == Game.PlayerWhite ) ? Player.PlayerColourNames.White : Player.PlayerColourNames.Black );

      // The active player was recomputed just above from Game.PlayerToPlay, because a resumed FEN
      // may give black the move; the two colours get opposite orientation values, 1 and -1.
      m_boardLogic.boardGui.SetPiecesOrientation( Player.PlayerColourNames.White, 1 );
      m_boardLogic.boardGui.SetPiecesOrientation( Player.PlayerColourNames.Black, -1 );
    }

    public override void OnEnd() {
      base.OnEnd();

      // unlock the screen
      Screen.orientation = ScreenOrientation.AutoRotation;
      // With AutoRotation, only the two landscape orientations remain allowed and both portrait
      // ones are disabled.
      Screen.autorotateToLandscapeLeft = true;
      Screen.autorotateToLandscapeRight = true;
      Screen.autorotateToPortrait = false;
      Screen.autorotateToPortraitUpsideDown = false;

      // This tears down the mediator created in OnStart.
      m_playerMediator.DeInit();
    }

    /// <summary>
    /// This is triggered by a mediator restart request. The board and mediator are reset, white is
    /// marked active, and then a new match starts; tracking is notified first.
    /// </summary>
    private void ReStartMatch() {
      CTrackingManager.Instance.OnHotseatMatchStarted();
      m_boardLogic.ResetBoard();
      m_playerMediator.Reset();
      m_guiMatch.SetActivePlayer( Player.PlayerColourNames.White );
      m_boardLogic.StartMatch();
    }


    /// <summary>
    /// The source is compared by reference with the three objects this logic subscribed to; events
    /// from any other source are ignored.
    /// </summary>
    public void OnDralaviaEvent( object aSource, int aEventId, object aEventData ) {
      // delegate to specialized handlers 
      if( aSource == m_boardLogic )
        HandleBoardLogicEvent( aEventId, aEventData );
      else if( aSource == m_playerMediator )
        HandlePlayerMediatorEvent( aEventId, aEventData );
      else if( aSource == m_guiMatch.whiteGameSidebar )
        HandleSidebarGuiEvent( aEventId, aEventData );
    }

    private void HandleBoardLogicEvent( int aEventId, object aEventData ) {
      switch( aEventId ) {
        case CBoardLogic.EVENT_MOVE_PLAYED:
          CDralaviaDebug.Log( "EVENT_MOVE_PLAYED" );
          // The active-player marker only moves while there is no result; a null resultData counts
          // as a match still running.
          if( m_boardLogic.resultData == null || m_boardLogic.resultData.result == EMatchResult.NONE )
            m_guiMatch.SetActivePlayer( ( Game.PlayerToPlay == Game.PlayerWhite ) ? Player.PlayerColourNames.White : Player.PlayerColourNames.Black );
          break;
        case CBoardLogic.EVENT_MATCH_FINISHED:
          CDralaviaDebug.Log( "EVENT_MATCH_FINISHED" );

          // On finish, the marker is hidden and the result is forwarded to tracking. Results other
          // than DRAW, WIN and ABORTED are not tracked.
          m_guiMatch.HideActivePlayer();

          // tracking
          CMatchResultData data = (CMatchResultData)aEventData;
          switch( data.result ) {
            case EMatchResult.DRAW:
              CTrackingManager.Instance.OnMatchDraw( data.drawType );
              break;
            case EMatchResult.WIN:
              CTrackingManager.Instance.OnMatchWon( data.winType );
              break;
            case EMatchResult.ABORTED:
              CTrackingManager.Instance.OnMatchAborted();
              break;
          }
          break;
      }
    }

    private void HandleSidebarGuiEvent( int aEventId, object aEventData ) {
      switch( aEventId ) {
        case MelveLio.CSuMGameSidebar.EVENT_BUTTON_EXIT:
          GoBack();
          break;
      }
    }

    private void HandlePlayerMediatorEvent( int aEventId, object aEventData ) {
      switch( aEventId ) {
        // A confirmed match end needs no action here.
        case CPlayerMediator.EVENT_PLAYERS_CONFIRMED_MATCH_END:
          break;
        case CPlayerMediator.EVENT_PLAYERS_REQUESTED_RESTART:
          ReStartMatch();
          break;
      }
    }

    /// <summary>
    /// A running match saves the current FEN so it can be resumed next time. A finished match saves
    /// the game start position, so the next visit begins fresh.
    /// </summary>
    private void GoBack() {
      // save match
      if( m_boardLogic.resultData == null || m_boardLogic.resultData.result == EMatchResult.NONE ) {
        CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveMatch( MATCH_SAVE_ID, Fen.GetBoardPosition() );
      }
      else {
        CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveMatch( MATCH_SAVE_ID, Fen.GameStartPosition );
      }

      CCastleLogicParams gotoCastleParams = new CCastleLogicParams();
      // The player returns to the castle state, entering at the lookout room.
      gotoCastleParams.startingRoom = ERoom.LOOKOUT;
      CGameManager.Instance.SwitchGameState( EGameState.CASTLE, gotoCastleParams );
    }
  }
}
