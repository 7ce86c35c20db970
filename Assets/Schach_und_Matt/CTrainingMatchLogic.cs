/*
 * Runs a training match between the player and a computer opponent. OnParams takes the human
 * colour and the difficulty. OnLoad adds the board, GUI and tutorial logics, with the board
 * starting from the saved training position. OnStart uses those logics to wire up the board view,
 * both player controllers and the mediator, and then starts play. This logic listens to the
 * sidebar, the board and the mediator, and routes each event by its source. Leaving through the
 * sidebar saves the position under the id that OnLoad reads, so the next training match resumes
 * it.
 */
using System;
using SharpChess.Model;
using UnityEngine;

namespace Schach_und_Matt
{
	/// <summary>
	/// These defaults apply when no parameters are passed: the human plays white at difficulty
	/// level 0.
	/// </summary>
	public class CTrainingMatchLogicParams : CLogicParams
	{
		public Player.PlayerColourNames humanColor = Player.PlayerColourNames.White;
		public int	difficultyLevel = 0;
	}
	
	public class CTrainingMatchLogic : CLogic, IDralaviaEventListener, ITutorialScene
	{
		/// <summary>
		/// The key under which the position is saved on exit and loaded on start.
		/// </summary>
		public const string MATCH_SAVE_ID = "matchTraining";
		
		CGuiCaptainMatch m_guiMatch;
		CBoardLogic m_boardLogic;
		CPlayerMediator m_playerMediator;

		CTutorialLogic m_tutorialLogic;
		public CTutorialLogic tutorialLogic { get { return m_tutorialLogic; } }

		CHumanPlayerController m_humanPlayer;
		CTrainingPlayerController m_cpuPlayer;
		
		/// <summary>
		/// Starts out with defaults, so OnLoad and OnStart can read it even when OnParams receives
		/// null.
		/// </summary>
		CTrainingMatchLogicParams m_params = new CTrainingMatchLogicParams();
		
		public CTrainingMatchLogic() : base()
		{
			
		}
		
		public override void OnParams( CLogicParams _Params )
		{
			base.OnParams( _Params );
			
			if( _Params != null )
			{
				m_params = _Params as CTrainingMatchLogicParams;
			}
		}
		
		public override void OnLoad()
		{			
			base.OnLoad ();		
			
			CBoardLogicParams boardParams = new CBoardLogicParams();
			boardParams.fen = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().LoadMatch(MATCH_SAVE_ID);
			// Exactly one side is human. With humanColor Black, white becomes Computer and black
			// becomes Human.
			boardParams.intellegenceWhite = m_params.humanColor == Player.PlayerColourNames.White ? Player.PlayerIntellegenceNames.Human : Player.PlayerIntellegenceNames.Computer;
			boardParams.intellegenceBlack = m_params.humanColor == Player.PlayerColourNames.White ? Player.PlayerIntellegenceNames.Computer : Player.PlayerIntellegenceNames.Human;
			
			m_boardLogic = CLogicManager.Instance.AddLogic<CBoardLogic>( boardParams );			
			
			
			m_guiMatch = CLogicManager.Instance.AddLogic<CGuiCaptainMatch>();
			
			
			CTutorialLogicParams tutorialParams = new CTutorialLogicParams(this);
			
			m_tutorialLogic = CLogicManager.Instance.AddLogic<CTutorialLogic>(tutorialParams);
		}
		
		public override void OnStart()
		{
			base.OnStart (); 

			m_guiMatch.gameSidebar.SetTrainingModeEnabled (false);
			m_guiMatch.gameSidebar.AddDralaviaEventListener( this );
	
			// The board logic gets the match scene's board view before Init is called on it.
			m_boardLogic.boardGui = m_guiMatch.boardGui;
			m_boardLogic.boardGui.HighlightLegalMovesOnDrag = true;
			m_boardLogic.Init();
			m_boardLogic.AddDralaviaEventListener( this );

			m_humanPlayer = new CHumanPlayerController();
			m_humanPlayer.okDialog = m_guiMatch.okDialog;
			m_humanPlayer.yesNoDialog = m_guiMatch.yesNoDialog;
			m_humanPlayer.giveUpDialog = m_guiMatch.giveUpDialog;
			m_humanPlayer.promotionDialog = m_guiMatch.promotionDialog;		
			m_humanPlayer.gameSidebar = m_guiMatch.gameSidebar;
			
			m_cpuPlayer = new CTrainingPlayerController();
			// The computer player shares the tutorial logic that OnLoad created.
			m_cpuPlayer.tutorialLogic = tutorialLogic;
			m_cpuPlayer.SetDifficultyLevel( m_params.difficultyLevel );
			
			m_playerMediator = new CPlayerMediator();
			m_playerMediator.AddDralaviaEventListener( this );
			m_playerMediator.boardLogic = m_boardLogic;
			
			// Seats the human on the chosen colour and the computer on the other, before the
			// mediator is initialised.
			if( m_params.humanColor == Player.PlayerColourNames.White )
			{
				m_playerMediator.whitePlayer = m_humanPlayer;
				m_playerMediator.blackPlayer = m_cpuPlayer;
			}
			else
			{
				m_playerMediator.whitePlayer = m_cpuPlayer;
				m_playerMediator.blackPlayer = m_humanPlayer;
			}
			
			m_playerMediator.Init();
			
			m_boardLogic.StartListening();
			m_boardLogic.StartMatch();
			
			// Reads the side to move from the game state rather than assuming white, since a
			// resumed position may have black to move.
			m_guiMatch.SetActivePlayer( Game.PlayerToPlay == Game.PlayerWhite ? Player.PlayerColourNames.White : Player.PlayerColourNames.Black );
			
			CTrackingManager.Instance.OnTrainingMatchStarted();
		}
				
		public override void OnEnd()
		{
			base.OnEnd ();
			
			m_playerMediator.DeInit();			
		}

		
		private void ReStartMatch()
		{
			m_boardLogic.ResetBoard();
			m_playerMediator.Reset();
			m_boardLogic.StartMatch();
		}
		
		public void OnDralaviaEvent (object aSource, int aEventId, object aEventData)
		{
			// Sources are matched by reference, and events from any other source are ignored.
			if( aSource == m_playerMediator )
			{
				HandlePlayerMediatorEvent(aEventId, aEventData);
			}
			else if(aSource == m_guiMatch.gameSidebar)
			{
				HandleSidebarGuiEvent(aEventId, aEventData);
			}
			else if( aSource == m_boardLogic)
			{
				HandleBoardLogicEvent( aEventId, aEventData );
			}
		}
		
		private void HandleBoardLogicEvent( int aEventId, object aEventData )
		{
			switch( aEventId )
			{
				case CBoardLogic.EVENT_MOVE_PLAYED:
					m_guiMatch.SetActivePlayer( Game.PlayerToPlay == Game.PlayerWhite ? Player.PlayerColourNames.White : Player.PlayerColourNames.Black );
					break;
				case CBoardLogic.EVENT_MATCH_FINISHED: 
					CMatchResultData matchResult = (CMatchResultData)aEventData;
							
					switch( matchResult.result )
					{
					case EMatchResult.DRAW:
						CTrackingManager.Instance.OnMatchDraw(matchResult.drawType);
						break;
					case EMatchResult.WIN:
					// A win counts for the human only when the winner's colour equals the human
					// colour; any other win is tracked as a loss.
					if( matchResult.winnerColor == m_params.humanColor )
					{
						CTrackingManager.Instance.OnMatchWon(matchResult.winType);
					}
					else
					{
						CTrackingManager.Instance.OnMatchLost(matchResult.winType);
					}
						break;
					case EMatchResult.ABORTED:
						CTrackingManager.Instance.OnMatchAborted();				
						break;
					}
					break;
			}
		}
		
		private void HandleSidebarGuiEvent( int aEventId, object aEventData )
		{
			switch(aEventId)
			{
			case MelveLio.CSuMGameSidebar.EVENT_BUTTON_EXIT:
				GoBack();
				break;
			}
		}
		
		
		private void GoBack()
		{
			CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveMatch( MATCH_SAVE_ID, Fen.GetBoardPosition() );			
			
			CCastleLogicParams castleParams = new CCastleLogicParams();
			castleParams.startingRoom = ERoom.LIBRARY;
			castleParams.bComingBackFromChessGame = true;
			CGameManager.Instance.SwitchGameState( EGameState.CASTLE, castleParams );
		}
		
		private void HandlePlayerMediatorEvent( int aEventId, object aEventData )
		{
			switch( aEventId )
			{
			case CPlayerMediator.EVENT_PLAYERS_CONFIRMED_MATCH_END:
				Game.New();				
				// After the game is reset, neither colour may move on the board view.
				m_boardLogic.boardGui.AllowBlackToMove = false;
				m_boardLogic.boardGui.AllowWhiteToMove = false;
				break;
			
			default:
				// Other mediator events return here, so the sidebar is changed only for the
				// confirmed match end.
				return;
			}
			
			m_guiMatch.gameSidebar.HideActivePlayerMarker();
			m_guiMatch.gameSidebar.HideGiveUpButton();
		}
		
		public string GetTutorialSceneId ()
		{
			return "TRAINING_MATCH";
		}
		
		public Vector3 GetTutorialMarkerPosition (string aMarkerId)
		{
			// Marker ids are GUI element names in the match scene. An unknown id throws an
			// exception instead of returning a position.
			CGuiElement target = m_guiMatch.FindElement( aMarkerId ); 
			
			if( target == null )
			{
				throw new Exception("Tutorial Marker " + aMarkerId + "not found.");
			}
			
			return target.transform.position;
		}
		
		public void PreStartTutorialActionSequence (ETutorialState aTutorialState)
		{			
		}

		public void PostTutorialActionSequence (ETutorialState aTutorialState)
		{
		}

	}
}
