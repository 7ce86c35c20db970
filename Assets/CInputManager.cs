/*
 * Turns raw Unity mouse, touch, tilt and keyboard input into per-frame state that other code reads
 * through properties: pinch zoom amount and focus point, one-finger scroll delta, tilt offset,
 * click flags and typed text. OnUpdateManager runs every frame. While the pointer is not over or
 * pressing a GUI button, it runs Zoom and Scrolling, each only when enabled and only while the
 * other gesture is inactive. It then derives the three click flags from the Fire1 button. The
 * click flags are held false during an active zoom or scroll unless ForceClick is set, so a
 * gesture does not also count as a tap. Text comes from either an on-screen TouchScreenKeyboard or
 * Input.inputString, and both write to one shared text field.
 */
using System.Runtime.InteropServices;

using UnityEngine;


public class CInputManager : CDralaviaManagerBase
{
#region properties
	private static CInputManager instance;
	public static CInputManager Instance
	{
		get {
			// Re-fetched from the master manager on every access and cached in the static field,
			// so the result follows whatever instance the master manager currently holds.
			instance = CDralaviaMasterManager.Instance.Get<CInputManager>();
			return instance;
		}
	}
	
	#region zooming
		/// <summary>
		/// Tint for the scroll GUI element's sprites while no scroll is active; white is used while
		/// scrolling. The 0.4 alpha makes the element semi-transparent.
		/// </summary>
		private Color m_cScrollGuiTransparentColor = new Color(1.0f, 1.0f, 1.0f, 0.4f);
		
		private bool		m_bEnableZoom ;
		public bool			EnableZoom
		{
			get { return m_bEnableZoom; }
			set { 
				m_bEnableZoom = value; 
				// disable zooming when disabled
				if ( !m_bEnableZoom )
				{
					// A stale active flag would make OnUpdateManager keep holding the click flags
					// false after zoom is switched off.
					bActivatedZoom = false;
				}
			}
		}
		
		/// <summary>
		/// Pinch amount for the current frame: the change in distance between the two touches times
		/// 0.05. It is zero whenever there is no two-finger touch.
		/// </summary>
		private float		m_currentZoom;
		private Vector2		prevTouchVec;
		private Vector2		currentTouchVec;
		private bool		bActivatedZoom;
		
		/// <summary>
		/// World-space point under the midpoint of the two fingers, fixed at the start of a pinch;
		/// Vector2.zero means it is not set yet.
		/// </summary>
		private Vector2	m_zoomPoint;		
		
	#endregion
	
	#region scrolling
		
		private bool		m_bEnableScrolling;
		public bool			EnableScrolling
		{
			get { return m_bEnableScrolling; }
			set { 
				m_bEnableScrolling = value; 
				if ( !m_bEnableScrolling )
				{
					// As with zoom, clearing the flag stops a stale scroll from suppressing the
					// click flags.
					bActivatedScrolling =  false;
				}
			}
		}
		public	bool		bActivatedScrolling;
		public	bool		m_bBeginScrolling;
		/// <summary>
		/// Per-frame scroll offset, already multiplied by 30 and then by 0.02 in Scrolling.
		/// </summary>
		private Vector2		m_deltaPosition;
		
		/// <summary>
		/// 72 divided by the screen dpi, set in OnAddManager; it stays 1 when the platform reports
		/// no dpi.
		/// </summary>
		private float		m_fDpiFactor = 1.0f;
		
		/// <summary>
		/// True from a Fire1 press inside the scroll area until the button is released; scroll
		/// deltas are only computed while it is set.
		/// </summary>
		private bool		m_bPreMousePosition;
		private Vector2		preMousePosition;
		private Vector2		currentMousePosition;
		
		/// <summary>
		/// When set, the click flags are reported even during a gesture, and OnUpdateManager does
		/// not run Scrolling.
		/// </summary>
		private bool		m_bForceClick = false;
		public bool ForceClick
		{
			get
			{ 
				return m_bForceClick; 
			}
			set 
			{ 
				m_bForceClick = value; 
			}
		}
		
		private CGuiElement	m_ScrollGuiElement ;
		public CGuiElement ScrollGuiElement
		{
			set { m_ScrollGuiElement = value; }
			get { return m_ScrollGuiElement; }
		}
	
	#endregion

	#region default input 
	
		private bool		m_bInputClickDown;
		public bool			InputClickDown
		{
			get { return m_bInputClickDown; }
		}
		private bool		m_bInputClick;
		public bool			InputClick
		{
			get { return m_bInputClick; }
		}
		private bool		m_bInputClickUp;
		public bool			InputClickUp
		{
			get { return m_bInputClickUp; }
		}
		
		public Vector3		InputClickPosition
		{
			// Raw pixel position, unlike GetInputPosition, which is centred and normalised.
			get { return Input.mousePosition;}
		}
		
		public static bool IsBackKeyReleased()
		{
			// True only on the frame Escape is released.
			return Input.GetKeyUp(KeyCode.Escape);	
		}
	
	#endregion 
	
	#region zooming		
		
		public bool ActivatedZoom
		{
			get
			{
				return bActivatedZoom;	
			}
		}
		
		public float CurrentZoom {
			get { return m_currentZoom; }
		}
	#endregion
	
	#region scrolling	
				
		public Vector2 ZoomPoint 
		{
			get { return m_zoomPoint; }			
		}
		
		public bool ActivatedScrolling
		{
			get
			{
				return bActivatedScrolling;
			}
		}
			
		public Vector2 CurrentScrollDeltaPosition {
			get { return m_deltaPosition; }
		}
	#endregion
	
	#region accelerator	

		/// <summary>
		/// Set by Acceleration and exposed as ActivatedParallaxEffect.
		/// </summary>
		public	bool bActivatedAcceleration;
		private Vector2 m_deltaAcceleration;

		public bool ActivatedParallaxEffect
		{
			get
			{
				return bActivatedAcceleration;
			}
		}
			
		public Vector2 CurrentAcceleration {
			get { return m_deltaAcceleration; }
		}
	#endregion
	
	#region keyboard	
		/// <summary>
		/// Static, so the open keyboard is shared by every instance; null until
		/// StartTextFieldModification opens one.
		/// </summary>
		private static TouchScreenKeyboard keyboard = null;
		private string m_sKeyBoardText = null;
		public string KeyboardText {
			get
			{
				// Pulls the latest on-screen keyboard text into the cached field. Without a
				// keyboard, the value last set by TextInput or the setter is returned.
				if ( keyboard != null)
				{
					m_sKeyBoardText = keyboard.text;
				}
				return m_sKeyBoardText;
				}
			set
			{
				if ( keyboard != null )
				{
					keyboard.text = value;
				}
				m_sKeyBoardText = value;
			}
		}
	#endregion
#endregion properties

#region methods	
#region initialization
		protected override void OnAddManager()
		{
			// init zooming
			m_currentZoom = 0.0f;
			prevTouchVec = Vector2.zero;
			currentTouchVec = Vector2.zero;
			bActivatedZoom = false;
			
			//init scrolling
			bActivatedScrolling = false;
			m_deltaPosition = Vector2.zero;
			
			preMousePosition = Vector2.zero;
			currentMousePosition = Vector2.zero;
			
			//init keyboard
			m_sKeyBoardText = "";
			
			// init dpi factor
			if ( Screen.dpi > 0 )
			{ 
				// apple doc: all devices have a baseline dpi of 72
				m_fDpiFactor = 72.0f / Screen.dpi;
				// Example: a 144 dpi screen gives 72 / 144 = 0.5.
				CDralaviaDebug.Log( "Dpi (standard 72): " + Screen.dpi + " Faktor:"+ m_fDpiFactor, CDralaviaLogType.LOG_MESSAGES );
			}
			else
			{
				// Screen.dpi is 0 when unknown, so the factor keeps its default of 1.
				CDralaviaDebug.Log( "Dpi: " + Screen.dpi, CDralaviaLogType.LOG_MESSAGES );
			}
		}
				
		protected override void OnUpdateManager( float aTimeElapsed )
		{
			// do not register if over a gui button
			if ( (CGuiManager.Instance == null) ||  ( (CGuiManager.Instance != null) && (!CGuiManager.Instance.IsAnyButtonOver() && !CGuiManager.Instance.IsAnyButtonPressed() ) ) )
			{
				// When the pointer is over a GUI button this block is skipped, so zoom and scroll
				// state keep the values from the last frame that ran it.
				if ( m_bEnableZoom == true )
				{					
					if (false == bActivatedScrolling )
					{
						Zoom();
					}
				}
				else
				{
					bActivatedZoom = false;
				}
				
				if ( m_bEnableScrolling == true && m_bForceClick == false )
				{					
					if ( bActivatedZoom == false  )
					{
						Scrolling();
					}
				}
				else
				{
					bActivatedScrolling = false;
				}				
			}
		
		
			// Each of the three click flags follows the matching Fire1 query but is forced false
			// during an active zoom or scroll unless ForceClick is set. Example: with scrolling
			// enabled, a one-finger press inside the scroll area makes Scrolling set
			// bActivatedScrolling this frame, so InputClickDown stays false.
			if ( Input.GetButtonDown("Fire1") )
			{	
				if ( m_bForceClick || ( !bActivatedZoom && !bActivatedScrolling ) )
				{	
					m_bInputClickDown = true;
				}
				else
				{
					m_bInputClickDown = false;								
				}
			}
			else
			{
				m_bInputClickDown = false;								
			}
			
			if ( Input.GetButton("Fire1") )
			{	
				if ( m_bForceClick || ( !bActivatedZoom && !bActivatedScrolling ) )
				{	
					m_bInputClick = true;
				}
				else
				{
					m_bInputClick = false;								
				}
			}
			else
			{
				m_bInputClick = false;								
			}
			
			if ( Input.GetButtonUp("Fire1") )
			{
				if ( m_bForceClick || ( !bActivatedZoom && !bActivatedScrolling ) )
				{	
					m_bInputClickUp = true;
				}
				else
				{
					m_bInputClickUp = false;								
				}
			}
			else
			{
				m_bInputClickUp = false;								
			}
		}

#endregion
		
#region general methods
	
		public Vector2 GetInputPosition()
		{	
			Vector2 vec = Vector2.zero;
			
			// Maps the pixel position to -0.5..0.5 with the screen centre at 0. Example: x 768 on
			// a 1024-wide screen gives 768 / 1024 - 0.5 = 0.25.
			vec.x = Input.mousePosition.x / Screen.width - 0.5f; // Richtet GUI am Bildschirm aus
			vec.y = Input.mousePosition.y / Screen.height - 0.5f;
					
			return vec;
		}
		
		private void Zoom()
		{
			// Zooming     
			if ( UnityEngine.Input.touchCount == 2 )
			{
				// Any two-finger touch counts as zooming, even before the fingers move, and that
				// blocks scrolling and clicks.
				bActivatedZoom = true;
				
			    /* touch */  
			    currentTouchVec = (UnityEngine.Input.GetTouch(0).position - UnityEngine.Input.GetTouch(1).position);                       
			    // The previous finger vector is rebuilt by subtracting each touch's deltaPosition
			    // from its position. Example: fingers 100 apart now and 90 apart last frame give
			    // (100 - 90) * 0.05 = 0.5; the value is negative when pinching in.
			    prevTouchVec = (UnityEngine.Input.GetTouch(0).position - UnityEngine.Input.GetTouch(0).deltaPosition) - 
				(UnityEngine.Input.GetTouch(1).position - UnityEngine.Input.GetTouch(1).deltaPosition);
				m_currentZoom = ( currentTouchVec.magnitude - prevTouchVec.magnitude ) * 0.05f;
				
				if ( m_currentZoom != 0.0f )
				{
					bActivatedZoom = true;
					
					// The focus is computed once per pinch and kept until the touch count changes,
					// when the else branch resets it to zero.
					if ( m_zoomPoint == Vector2.zero )
					{
						m_zoomPoint = CUnityUtils.GetInputPosInWorldspace( CalcFocusTouchZoomPoint (UnityEngine.Input.GetTouch(0).position, UnityEngine.Input.GetTouch(1).position)	);
					}					
				}
	    	}
			else
			{
				m_currentZoom = 0.0f;
				m_zoomPoint = Vector2.zero;
				bActivatedZoom = false;
			}
		}
		
		private Vector2 CalcFocusTouchZoomPoint( Vector2 _touch1, Vector2 _touch2 )
		{
			Vector2 vDir = _touch2 - _touch1;
			
			// Moves half the length along the normalised direction from the first touch, which is
			// the midpoint of the two touches.
			return _touch1 + (vDir.magnitude * 0.5f) * vDir.normalized;
		}
	
		/// <summary>
		/// Skolliern über Mausbewegung
		/// </summary>
		private void Scrolling()
		{	
			if ( m_bEnableScrolling == false )
			{
				return;
			}
			
			// Scrolling needs exactly one touch; any other count ends the scroll and returns
			// early.
			if ( Input.touchCount == 1)
			{
				bActivatedScrolling = true;
			}
			else
			{
				bActivatedScrolling = false;
				return;
			}
			
			if ( Input.GetButtonDown("Fire1") )
			{	
				// A press starts tracking only inside the scroll element, or anywhere when no
				// element is set.
				if ( m_ScrollGuiElement == null || CheckScrollAreaContainedInputPosition() )
				{
					// The normalised mouse position is scaled by 768 before differencing.
					preMousePosition = CUnityUtils.GetMousePosNormalized() * 768.0f;
					m_bPreMousePosition = true;
					bActivatedScrolling = true;
				}
			}
			
			if ( m_bPreMousePosition &&  Input.GetButton("Fire1") )
			{	
				currentMousePosition = CUnityUtils.GetMousePosNormalized() * 768.0f;
				// Movement since last frame times 30; the 0.02 below brings the overall factor to
				// 0.6. Example: a move of 0.01 normalised units is 7.68 after scaling, 230.4 after
				// * 30 and 4.608 after * 0.02.
				m_deltaPosition = (currentMousePosition - preMousePosition) * 30;
				preMousePosition = currentMousePosition;
			}		
			else
			{
				// Releasing the button, or never pressing inside the area, resets tracking and
				// zeroes the delta.
				bActivatedScrolling = false;
				preMousePosition = Vector2.zero;
				m_bPreMousePosition = false;
				currentMousePosition = Vector2.zero;
				m_deltaPosition = Vector2.zero;
			}
			
			m_deltaPosition *= 0.02f;
			
			// The element is shown fully opaque while scrolling and at 0.4 alpha otherwise.
			if ( m_ScrollGuiElement != null )
			{
				if ( bActivatedScrolling )
				{	
					CUnityUtils.SetGameObjectSpritesColor( m_ScrollGuiElement.gameObject, Color.white );
				}
				else
				{
					CUnityUtils.SetGameObjectSpritesColor( m_ScrollGuiElement.gameObject, m_cScrollGuiTransparentColor );
				}
			}
		}
				
		/// <summary>
		/// Set the complete Scroll area visible/invisible
		/// </summary>
		public void SetScrollAreaVisible( bool _visible )
		{
			// Assigns only on a change, so RenderActive is not rewritten on every call.
			if ( m_ScrollGuiElement != null && m_ScrollGuiElement.RenderActive != _visible)
			{
				m_ScrollGuiElement.RenderActive = _visible;
			}		
		}
		
		/// <summary>
		/// Check if the input position is inside the scroll gui element
		/// </summary>
		private bool CheckScrollAreaContainedInputPosition()
		{
			return CheckScrollAreaContainedInputPosition( GetInputPosition() );
		}
		
		private bool CheckScrollAreaContainedInputPosition( Vector2 _inputPosition	)
		{
			// set the scroll area inside a gui element
			if ( m_ScrollGuiElement != null )
			{
				
				// Hit-tests the raw pixel mouse position against the element and its children.
				if ( m_ScrollGuiElement.HitTestSelfAndChilds( Input.mousePosition ) == true )
				{
					return true;
				}
			}
			else
			{
				return true; // the default scrollarea is the complete screen
			}			
			return false;
		}
	
		private void Acceleration()
		{
			// Only the y tilt is used; it is mapped with inverted sign to x, and only beyond a
			// dead zone of 0.1 either way. Example: y 0.3 gives x -0.3 times the global factor; y
			// 0.05 leaves the vector zero and clears the flag.
			if ( Input.acceleration.x != 0.0f || Input.acceleration.y != 0.0f )
			{
				Vector2 vec = new Vector2( 0.0f, 0.0f );
				if ( Input.acceleration.y > 0.1f || Input.acceleration.y < -0.1f )
				{
					vec.x = -Input.acceleration.y ;
									
				}
			
				if ( vec.x != 0.0f || vec.y != 0.0f )
				{
					m_deltaAcceleration = vec * CGameGlobals.InputAccelerationScrollCalcFaktor;
					bActivatedAcceleration = true;
				}
				else
				{
					m_deltaAcceleration = Vector2.zero;
					bActivatedAcceleration = false;
				}
			}
			else
			{
				m_deltaAcceleration = Vector2.zero;
				bActivatedAcceleration = false;
			}
		}

		// fetch keyboard input
		// IMPORTANT: must be called in late update
		// which is in foundation update!
		void TextInput() 
		{
			string  inputAtThisFrame = Input.inputString;

			// Backspace removes the last character when there is one, Enter and Return are
			// dropped, and every other character is appended.
			for (int i = 0; i < inputAtThisFrame.Length; i++)
			{
				char c = inputAtThisFrame[i];
				if (c == '\b') // has backspace/delete been pressed?
				{
					if (m_sKeyBoardText.Length != 0)
					{
						m_sKeyBoardText = m_sKeyBoardText.Substring(0, m_sKeyBoardText.Length - 1);
					}
				}
				else if ((c == '\n') || (c == '\r')) // enter/return
				{
				}
				else
				{
					m_sKeyBoardText += c.ToString();
				}
			}
		}
		
		public void CloseKeyboard()
		{
			if ( keyboard != null )
			{
				// Hides the keyboard but keeps the reference, so KeyboardText still reads from it
				// afterwards.
				keyboard.active = false;
			}

		}

		public void StartTextFieldModification(string _text)
		{
			m_sKeyBoardText = _text;
			// Replaces any previous keyboard reference; the text passed in becomes the starting
			// text for both the keyboard and the cached field.
			keyboard = TouchScreenKeyboard.Open(m_sKeyBoardText, TouchScreenKeyboardType.NamePhonePad);
			
			
		}
		
		public void StartTextFieldModification(string _text, TouchScreenKeyboardType _Type)
		{
			m_sKeyBoardText = _text;
			// Same as the other overload, but with the caller's keyboard type and autocorrection
			// turned off.
			keyboard = TouchScreenKeyboard.Open(_text, _Type, false);
		}
	
		/// <summary>
		/// Checks if the given object has been touched.
		/// </summary>
		/// <returns><c>true</c>, if game object clicked was checked, <c>false</c> otherwise.</returns>
		/// <param name="_object">object.</param>
		public  bool CheckGameObjectClicked(GameObject _object)
		{
			return CheckGameObjectClicked( _object, Camera.mainCamera );
		}

		/// <summary>
		/// Checks if the given object has been touched.
		/// </summary>
		/// <returns><c>true</c>, if game object clicked was checked, <c>false</c> otherwise.</returns>
		/// <param name="_object">object.</param>
		/// <param name="_camera">_camera.</param>
		public bool CheckGameObjectClicked(GameObject _object, Camera _camera)
		{
			// Only touches are examined, so with no touches the result is false. A touch hits if
			// it hits the object's own transform or the transform of any child collider. It counts
			// only on its first frame with a tap count of 1, that is, a fresh single tap.
			int len = 	Input.touchCount;

			for (int i = 0; i < len; i++) {
				Touch t = Input.GetTouch(i);

				bool    b = CUnityUtils.HitTest( _object.transform, t.position, _camera );
				
				Collider[]	colliders = _object.GetComponentsInChildren<Collider>();
				if ( b == false )
				{
					for (int j = 0; j < colliders.Length; ++j) {
						if ( CUnityUtils.HitTest ( colliders[j].transform, t.position, _camera ) )
						{					
							b = true;
						}	
					}
				}
				
				if ( b == true && t.phase == TouchPhase.Began && t.tapCount == 1)
				{
					return true;
				}
			}
			return false;
		}
#endregion
#endregion methods	
}
