using UnityEngine;
using Dralavia.Xml;

namespace Schach_und_Matt
{
	public class CMenuCreditsParams : CLogicParams
	{
		/// <summary>
		/// Set when the credits follow the won game; closing them then leads to the main menu.
		/// </summary>
		public bool gameEndMode = false;
	}

	/// <summary>
	/// Credits screen, opened exclusively from the main menu or after the captain's outro. Its text
	/// box "Text_Credits" shows the texts of loc_credits.xml, one a line, in the file's order; the
	/// back button or the device's back key closes it.
	/// </summary>
	public class CMenuCredits : CMenuBaseLogic
	{
		private const string CREDITS_XML_PATH = "Assets/Resources/Xml/loc_credits.xml";

		private CMenuCreditsParams m_params = new CMenuCreditsParams();

		public CMenuCredits()
		{
			GuiScene = "Scn_Credits";
		}

		public override void OnParams( CLogicParams _Params )
		{
			base.OnParams( _Params );
			if( _Params != null )
			{
				m_params = _Params as CMenuCreditsParams;
			}
		}

		public override void OnStart()
		{
			base.OnStart();

			string credits = string.Empty;
			XmlDocument creditsXml = CSingleton<CDralaviaFileLoader>.GetInstance().LoadXmlFile( CREDITS_XML_PATH );
			foreach( XmlElement text in creditsXml.DocumentElement.GetElementsByTagName( "text" ) )
			{
				credits += CDralaviaLocaManager.GetInstance().Get( int.Parse( text.GetAttribute( "id" ) ) ) + "\n";
			}
			( FindElement( "Text_Credits" ) as CGuiTextBox ).Text = credits;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if( CInputManager.IsBackKeyReleased() )
			{
				Close();
			}
		}

		public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
		{
			base.OnGuiButtonReleased( _Button, _EventIdentifier );

			if( _Button.name == "Btn_Back" )
			{
				CTrackingManager.Instance.OnButton( "Back" );
				Close();
			}
		}

		public void Close()
		{
			CLogicManager.Instance.RemoveLogic( this );

			if( m_params.gameEndMode )
			{
				CGameManager.Instance.SwitchGameState( EGameState.MENU );
			}
		}
	}
}
