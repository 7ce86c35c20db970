/*
 * Runs the developer overlay: an on-screen FPS counter plus error and output text objects. All
 * three are created lazily and kept across scene loads. Each manager update re-runs TextInit so
 * that missing objects or an unset font are retried, then averages recent frame times into the FPS
 * label. The FPS label's layer follows the topmost enabled GUI screen camera, and while scroll
 * measuring is active each update asks the scene manager to start the device quality test.
 */
using UnityEngine;

public class CDevManager : CDralaviaManagerBase
{
	public static CDevManager Instance
	{
		get
		{
			// Re-fetches from the master manager on every access and caches it in the static
			// field, so it returns whatever the master manager currently holds.
			instance = CDralaviaMasterManager.Instance.Get<CDevManager>();
			return instance;
		}
	}

	public bool GUIActive
	{
		get {return bGUI;}
		set
		{
			// The error and output texts are used without a null check, so set this only after
			// TextInit has created them, as OnAddManager does.
			bGUI = value;
			
			if(bGUI == true)
			{		
				if(fpsText != null)
					fpsText.enabled		= true;
				errorText.enabled	= true;
				outputText.enabled	= true;
			}
			else
			{
				if(fpsText != null)
					fpsText.enabled		= true;
				errorText.enabled	= false;
				outputText.enabled	= false;
			}
		}
	}


	protected override void OnAddManager()
	{
		TextInit();
		GUIActive = true;
	}

	protected override void OnUpdateManager( float aTimeElapsed ) 
	{
		TextInit();
		CalcFPS( aTimeElapsed );

		// スクロール計測が有効ならチェック
		if( CInputManager.Instance != null && CInputManager.Instance.ActivatedScrolling == true )
		{
			CSceneManager.Instance.StartDeviceQualityTest();
		}
	}

	public void UpdateFPSTextLayer()
	{
		if( fpsTextObj == null )
			return;

		// Picks the enabled GUI camera with the greatest depth below 99, starting from -1000.
		// Example: depths 0, 5 and 100 give the layer of the depth-5 screen. If no camera
		// qualifies, the layer stays as it was, which is 16 from TextInit.
		var objScreens = FindObjectsOfType( typeof( CGuiScreen ) );
		float depth = -1000;
		int layer = -1;

		for(int i = 0 ; i < objScreens.Length ; i++ ) 
		{
			var screen = objScreens[i] as CGuiScreen;
			if( screen.GuiCamera.enabled && screen.GuiCamera.depth > depth && screen.GuiCamera.depth < 99 )
			{
				layer = screen.Layer;
				depth = screen.GuiCamera.depth;
			}
		}

		if( layer > -1 )
		{
			fpsTextObj.layer = layer;
		}
	}

	// protected

	// コンポーネント取得時にフォントの比りが出るので、ここで予め比り情報を取得しておく
	protected virtual void TextInit()
	{
		// Each object is created only while its reference is null, so calling this every update
		// does little after the first pass.
		if( fpsTextObj == null && m_bEnableFpsText )
		{
			fpsTextObj = CGuiCreator.CreateGuiTextBox( null );
			fpsText = fpsTextObj.GetComponent<CGuiTextBox> ();
			fpsTextObj.AddComponent<CDontDestroyOnLoad> ();
			fpsText.Text = "";
			fpsText.transform.position = new Vector3( 512, 384, 9.99f );
			fpsText.gameObject.layer = 16;
			fpsText.name = "FpsText";
			fpsText.AlignH = CGuiElement.EAlignH.Right;
			fpsText.AlignV = CGuiElement.EAlignV.Top;
			fpsTextObj.AddComponent<CGuiPositionAdjComponent> ();
			UpdateFPSTextLayer();
		}
		
		// フォントデータの読み込み
		if (fpsText != null && fpsText.m_TextMesh != null && fpsText.m_TextMesh.font == null && fpsText.gameObject != null && fpsText.gameObject.renderer != null)
		{
			var allFonts = Resources.FindObjectsOfTypeAll (typeof(tk2dFontData));
			if (allFonts != null && allFonts.Length > 0)
			{
				foreach( var font in allFonts )
				{
					if( font.name.Contains( "Arial" ) )
					{
						var fontData = font as tk2dFontData;

						if( fontData == null )
							CDralaviaDebug.Log( "fontData == null" );
						fpsText.m_TextMesh.font = fontData;
						fpsText.m_TextMesh.scale = new Vector3( 0.8f, 1f, 1f );
						fpsText.gameObject.renderer.material = fontData.material;
						fpsText.m_TextMesh.anchor = TextAnchor.UpperLeft;
						fpsText.m_TextMesh.Init( true );
						break;
					}
				}
			}
		}

		if( errorTextObj == null )
		{
			errorTextObj = new GameObject( "ErrorText" );
			errorText = errorTextObj.AddComponent<GUIText>();
			errorTextObj.AddComponent<CDontDestroyOnLoad>();
			errorText.text = "";
			errorText.transform.position = new Vector3( 0.5f, 0.5f, 0.5f );
		}

		if( outputTextObj == null )
		{
			outputTextObj = new GameObject( "OutputText" );
			outputText = outputTextObj.AddComponent<GUIText>();
			outputTextObj.AddComponent<CDontDestroyOnLoad>();
			outputText.text = "";
			outputText.transform.position = new Vector3( 0.8f, 0.99f, 0.5f );
		}
	}

	private const int FrameOfSecond = 60;

	private float[] m_FrameTimes = new float[FrameOfSecond];

	protected virtual void CalcFPS( float aTimeElapsed )
	{
		if(m_bEnableFpsText && GUIActive) 
		{
			// Keeps a ring buffer of the last 60 frame times and divides 60 by their sum. Example:
			// 60 frames of 0.02 s sum to 1.2 s, which shows as 50.0.
			if ( m_TimerIdx >= FrameOfSecond )
				m_TimerIdx = 0;
			m_FrameTimes[ m_TimerIdx ] = aTimeElapsed;
			float totalTime = 0;
			for( int i = 0 ; i < FrameOfSecond ; ++i )
				totalTime += m_FrameTimes[i];

			float fps = FrameOfSecond / totalTime;
			m_TimerIdx++;

			fpsText.Text = string.Format( "{0:F1}", fps ) ;
		}
	}
	
	public void ShowOutputText( string _outputText )
	{
		m_fOutputTimer = m_fOutputTimerDefaultValue;
		outputText.text = _outputText;
	}
	
	protected float m_fOutputTimerDefaultValue = 10.0f;
	
	// static
	private static CDevManager instance;
	
	protected bool	bGUI = true;
	protected float	FPSTimer = 0;

	private bool m_bEnableFpsText = true;

	// fpsText
	protected GameObject		fpsTextObj = null;
	protected CGuiTextBox		fpsText = null;
	protected int fpsCount = 0;
	private int m_TimerIdx;

	// errorText
	protected GameObject		errorTextObj = null;
	public static GUIText		errorText = null;

	// outputText
	protected GameObject		outputTextObj = null;
	protected GUIText			outputText = null;
	protected float				m_fOutputTimer = 0f;
}
