/*
 * Runs the online match lobby: on start it sets up the loading dialog, the error dialog and the
 * new-turns badge, registers with the turn-based multiplayer manager, shows the loading dialog and
 * asks the manager to sync. The sync result comes back through OnDralaviaEvent. That handler hides
 * the loading dialog and then either shows how many matches await the player's turn or opens the
 * error dialog. Confirming that error switches to the tournament room, and the menu buttons pass
 * match listing and matchmaking to the manager.
 */
using UnityEngine;
using Schach_und_Matt.Multiplayer;

namespace Schach_und_Matt
{
	/// <summary>
	/// Lobby room for online turn-based matches. It listens both to the multiplayer manager and to
	/// its own error dialog, so OnDralaviaEvent has to tell the two sources apart.
	/// </summary>
	class CTournamentOnlineRoomLogic : CRoomBaseLogic, IDralaviaEventListener
	{

		/// <summary>
		/// Badge that stays hidden unless a finished sync reports at least one match with the
		/// player's turn.
		/// </summary>
		private CGuiElement m_IconNewTurns;
		private CGuiTextBox m_IconNewTurnsText;
		

		private MelveLio.CSuMLoadingDialog m_loadingDialog = null;
		private MelveLio.CSuMOkDialog m_errorDialog = null;
		
		public CTournamentOnlineRoomLogic()
		{
			
			GuiScene = "Scn_Online";
			
		}

		public override void OnStart ()
		{
			base.OnStart ();

			m_loadingDialog = FindElement( "DialogLoading" ) as MelveLio.CSuMLoadingDialog;
			m_loadingDialog.SetText( 7300 );
			m_loadingDialog.SetVisible( false );
			
			m_errorDialog = FindElement( "DialogOK" ) as MelveLio.CSuMOkDialog;
			// The OK answer from this dialog arrives in OnDralaviaEvent under the m_errorDialog
			// source branch.
			m_errorDialog.AddDralaviaEventListener( this );
			m_errorDialog.SetText( 7291 );
			m_errorDialog.SetVisible( false );

			m_IconNewTurns				= FindElement("LiveUpdate_Turns");
			m_IconNewTurnsText			= CUnityUtils.FindScript<CGuiTextBox>(m_IconNewTurns.gameObject, "Number");
			m_IconNewTurnsText.renderer.material = CGameManager.WhiteTextMaterial;
			m_IconNewTurns.RenderActive = false;
			
			
			// Registered before SyncData is called, so a sync result dispatched during that call
			// still reaches this room; OnEnd removes it again.
			CTurnBasedMultiplayerManager.Instance.AddDralaviaEventListener( this );
			
			m_loadingDialog.Show();
			
			CTurnBasedMultiplayerManager.Instance.SyncData();
			
		}
		
		public override void OnEnd ()
		{
			base.OnEnd ();
			
			CTurnBasedMultiplayerManager.Instance.RemoveDralaviaEventListener( this );
		}
		
		
		public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);
			
			// Buttons are told apart by their GameObject name, so a renamed button in the scene
			// stops matching here.
			if ( _Button.name == "Btn_Aktuelle Spiele" )
			{
				CTurnBasedMultiplayerManager.Instance.ShowExistingMatches();
			}
			else if ( _Button.name == "Btn_Könnerspiel" )
			{
				
				CTurnBasedMultiplayerManager.Instance.StartExpertMatchMaking();
				 
			}
			else if ( _Button.name == "Btn_Zufallsspiel" )
			{
				CTurnBasedMultiplayerManager.Instance.StartNormalMatchMaking();
			}
		}
		
		
		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			if ( aSource == CTurnBasedMultiplayerManager.Instance )
			{
				switch( aEventId )
				{
					case CTurnBasedMultiplayerManager.EVENT_SYNC_DATA_FINISHED:
						
						int numMatchesWithMyTurn = CTurnBasedMultiplayerManager.Instance.GetNumMatchesWithMyTurn();
						
						if( numMatchesWithMyTurn > 0 )
						{
							m_IconNewTurnsText.Text = numMatchesWithMyTurn.ToString();
							m_IconNewTurns.RenderActive = true;
						}
						
						m_loadingDialog.Hide();
						break;
						
						
					//Show an error dialog if game center connection fails
					case CTurnBasedMultiplayerManager.EVENT_SYNC_DATA_FAILED:
						
						m_loadingDialog.Hide();

						// The failure event carries a text id, which replaces the text set in
						// OnStart; data of another type would throw an InvalidCastException here.
						int errorId = ( int ) aEventData;
						
						m_errorDialog.SetText( errorId );						
						m_errorDialog.Show();
						break;
						
				}
			}
			else if ( aSource == m_errorDialog )
			{
				if ( aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK )
				{
					castleLogic.SwitchRoom( ERoom.TOURNAMENT );
				}
			}
			
			
		}
		
	}
}
