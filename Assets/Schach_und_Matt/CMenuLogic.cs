/*
 * Menu controller that keeps one active menu logic at a time. OnParams takes the starting menu,
 * MAIN by default, and OnLoad opens it. SwitchMenu unsubscribes from and removes the previous room
 * GUI and menu logics, then adds the new menu and subscribes to it. Only MAIN can be created; any
 * other menu throws. EVENT_BACK from the room GUI is routed to GoBack.
 */
using System;
using UnityEngine;

namespace Schach_und_Matt
{
	public class CMenuLogicParams : CLogicParams
	{
		public EMenu startingMenu = EMenu.MAIN;
	}

	public class CMenuLogic : CLogic, IDralaviaEventListener
	{
		/// <summary>
		/// The default gives OnLoad a starting menu when no params arrive; an as-cast of another
		/// params type gives null.
		/// </summary>
		private CMenuLogicParams m_params = new CMenuLogicParams();
		private CMenuBaseLogic m_curMenuLogic = null;
		private CGuiRoomBase m_GuiRoomBase = null;
		private EMenu m_curMenu = EMenu.NONE;


		public override void OnParams( CLogicParams _Params )
		{
			base.OnParams( _Params );
			if( _Params != null )
			{
				m_params = _Params as CMenuLogicParams;
			}
		}

		public override void OnLoad()
		{
			base.OnLoad();

			SwitchMenu( m_params.startingMenu );
		}

		public override CLogicResult OnRemove()
		{
			return base.OnRemove();
		}

		public void SwitchMenu( EMenu aMenu )
		{
			CDralaviaDebug.Log( "SwitchMenu " + aMenu );

			if ( m_GuiRoomBase != null )
			{
				m_GuiRoomBase.RemoveDralaviaEventListener( this );
				CLogicManager.Instance.RemoveLogic( m_GuiRoomBase );
			}

			if( m_curMenuLogic != null )
			{
				m_curMenuLogic.RemoveDralaviaEventListener( this );
				CLogicManager.Instance.RemoveLogic( m_curMenuLogic );
			}

			switch( aMenu )
			{
				case EMenu.MAIN:
					m_curMenuLogic = CLogicManager.Instance.AddLogic<CMenuMain>();
					break;
				default:
					// The exception is thrown after the previous logics are removed, so the old
					// menu is already gone.
					throw new Exception( "Menu " + aMenu + " is not implemented." );
			}

			m_curMenu = aMenu;

			// The new menu gets a reference to this controller before this controller subscribes
			// to its events.
			m_curMenuLogic.menuLogic = this;

			m_curMenuLogic.AddDralaviaEventListener( this );
		}
		//*******************************************************************************************************
		// Event handling
		//
		public void OnDralaviaEvent( object aSource, int aEventId, object aEventData )
		{
			// delegate to specialized handlers 
			if( aSource == m_GuiRoomBase )
				HandleBaseGuiEvent( aEventId, aEventData );
		}

		private void HandleBaseGuiEvent( int aEventId, object aEventData )
		{
			switch( aEventId )
			{
				case CGuiRoomBase.EVENT_BACK:
					GoBack();
					break;
			}
		}

		//*******************************************************************************************************
		// Back button management
		//
		public void GoBack()
		{
		}
	}
}
