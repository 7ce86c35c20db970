/*
 * Shows an error message on its own full-screen GUI layer and blocks the logic manager until Fire1
 * is pressed. The parameters object logs the message at fatal level as soon as it is constructed,
 * and it carries whether the error is fatal. On start a screen and a text box are built, and the
 * font and text are applied on a later update once the text mesh and tk2d fonts exist. Dismissing
 * a non-fatal error unblocks the manager and removes this logic, while dismissing a fatal one
 * quits the application.
 */
using UnityEngine;

public class CLogicShowErrorParams : CLogicParams
{
	public CLogicShowErrorParams( string _ErrorMessage, bool _bFatal )
	{
		CDralaviaDebug.LogError(_ErrorMessage, CDralaviaLogType.Fatal);
		m_ErrorMessage = _ErrorMessage;
		m_bFatal = _bFatal;
    }

	public string m_ErrorMessage;
	public bool   m_bFatal;
}

public class CLogicShowError : CLogicGui
{
	public static string FontName
	{
		get
		{
			return s_FontName;
		}
		set
		{
			s_FontName = value;
		}
	}

	public override void OnParams( CLogicParams _Params )
	{
		var lp = _Params as CLogicShowErrorParams;

		if( lp != null )
		{
			m_ErrorMessage = lp.m_ErrorMessage;
			m_bFatal       = lp.m_bFatal;
		}
	}

	public override void OnLoad()
	{
		base.OnLoad();

		// Only the non-fatal dismissal path in OnUpdate releases this block.
		CLogicManager.Instance.BlockManager( true );
	}

	public override void OnStart()
	{
		// Create screen
		m_GoScreen      = CGuiCreator.CreateGuiScreen( null );
		m_Screen        = m_GoScreen.GetComponent<CGuiScreen>();

		// Set screen camera options
		m_Screen.GuiCamera.orthographicSize = 384;
		m_GoScreen.camera.depth = 100;

		// Store GUI screen in base logic
		AddScreen( m_Screen );
		
		// Create the TextBox
		var GoScreenNull         = CUnityUtils.FindGameObject( m_GoScreen, "GuiNull" );
		m_GoTextBox      = CGuiCreator.CreateGuiTextBox( GoScreenNull );
		m_TextBox        = m_GoTextBox.GetComponent<CGuiTextBox>();
		m_TextBox.Size   = new Vector3( 1024 * 1f, 768 * 1f );

		// Start Base Logic
		base.OnStart();
	}

	public override void OnUpdate()
	{
		// Check if TextBox TextMesh exists
		if( m_TextBox != null && m_TextBox.m_TextMesh != null && !m_IsInitialized )
		{
			// Find all available tk2d fonts
			Object[] allFonts = Resources.FindObjectsOfTypeAll( typeof( tk2dFontData ));
			if( allFonts != null && allFonts.Length > 0 )
			{
				// Set correct layer
				m_Layer = m_Screen.Layer;
				m_GoTextBox.layer = m_Layer;

				// Give the Gui camera a solid background
				m_GoScreen.camera.clearFlags = CameraClearFlags.SolidColor;
				m_GoScreen.camera.backgroundColor = new Color( 0.8f, 0.8f, 0.5f, 0.5f );

				foreach( var font in allFonts )
				{
					if( font.name.Contains( s_FontName ) || s_FontName == string.Empty )
					{
						var fontData             = font as tk2dFontData;
						m_TextBox.m_TextMesh.font   = fontData;
						m_TextBox.m_TextMesh.text   = m_ErrorMessage;
						m_TextBox.m_TextMesh.scale  = new Vector3( 0.6f, 0.8f, 1f );
						m_GoTextBox.renderer.material = fontData.material;
						m_TextBox.m_TextMesh.anchor = TextAnchor.UpperLeft;
						m_TextBox.Color   = Color.white;
						m_TextBox.m_TextMesh.Init(true);
						m_IsInitialized     = true;

						// Red console is shown when an error appears
						if( KGFDebugGUI.itsInstance != null )
							KGFDebugGUI.itsInstance.itsDataModuleGUILogger.itsVisible = true;
						
						break;
					}
				}
			}
		}

		// Close the error box
		if( Input.GetButtonDown( "Fire1" ) )
		{
			if( !m_bFatal )
			{
				CLogicManager.Instance.BlockManager( false );
				CLogicManager.Instance.RemoveLogic( this );
			}
			else
				CUnityUtils.ApplicationQuit();
		}

		// Base update
		base.OnUpdate();
	}

	public override void OnEnd()
	{
		base.OnEnd();
	}

	// private
	private static string 	s_FontName  = string.Empty;

	private CGuiScreen       m_Screen;
	private GameObject       m_GoScreen;
	private GameObject       m_GoTextBox;
	private CGuiTextBox      m_TextBox;
	private int              m_Layer           = 0;
	private bool             m_IsInitialized   = false;
	private bool             m_bFatal          = false;

	private string  m_ErrorMessage  = string.Empty ;
}
