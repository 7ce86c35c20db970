/*
 * Plays a configured full-screen video and then moves the game on. The configuration must arrive
 * through CVideoLogicParams, or OnLoad throws. OnStart plays the intro video, or goes straight to
 * the follow-up for other values. For the intro, HandleVideoFinished sets the tutorial to its
 * library step, saves that, and switches to the castle library.
 */
using System;
using UnityEngine;


namespace Schach_und_Matt
{
	public class CVideoLogicParams : CLogicParams
	{
		public CVideoLogic.EConfig configuration = CVideoLogic.EConfig.NONE;
	}

	public class CVideoLogic : CLogicGui
	{
		public enum EConfig
		{
			NONE = -1,
			INTRO_VIDEO,
		}

		/// <summary>
		/// The default configuration is NONE, so a logic started without parameters fails in
		/// OnLoad.
		/// </summary>
		private CVideoLogicParams m_params = new CVideoLogicParams();
		
		public CVideoLogic() : base()
		{
			GuiScene = "VideoScene";
		}

		public override void OnParams( CLogicParams _Params )
		{
			base.OnParams( _Params );
			
			if( _Params != null )
			{
				m_params = _Params as CVideoLogicParams;
			}
		}
		
		public override void OnLoad()
		{
			base.OnLoad ();
			
			if( m_params.configuration == EConfig.NONE )
			{
				throw	new System.Exception("CVideoLogic must be configured via LogicParams!");
			}
		}
		
		
		
		public override void OnStart()
		{
			base.OnStart ();
			
			switch( m_params.configuration )
			{
			case EConfig.INTRO_VIDEO:
				PlayVideo("Intro.mp4");
				break;
			default:
				CDralaviaDebug.LogWarning("CVideoLogic: No video configured for " + m_params.configuration);
				HandleVideoFinished();
				break;
			}

		}		

		public override CLogicResult OnRemove()
		{			
			return base.OnRemove ();
		}
		
		private void PlayVideo( string aFilename )
		{
			Handheld.PlayFullScreenMovie( aFilename, Color.black, FullScreenMovieControlMode.CancelOnInput);
			// The follow-up runs as soon as the playback call returns. CancelOnInput lets a touch
			// end the video early.
			HandleVideoFinished();
		}
		
		private void HandleVideoFinished()
		{
			switch( m_params.configuration )
			{
				case EConfig.INTRO_VIDEO:
					CDralaviaMasterManager.Instance.Get<CPersistenceManager>().tutorialData.tutorialState = ETutorialState.STEP_01_LIBRARY;
					CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveTutorialData();

					CCastleLogicParams castleParams = new CCastleLogicParams();
					castleParams.startingRoom = ERoom.LIBRARY;
					CGameManager.Instance.SwitchGameState( EGameState.CASTLE, castleParams );
					break;
				default:
					CDralaviaDebug.LogWarning("CVideoLogic: Nothing to do!");
					break;
			}
		}
				
		
	}
}
