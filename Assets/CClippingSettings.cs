using UnityEngine;

/// <summary>
/// Clips a GUI container's children with its own orthographic camera on a reserved layer, drawn
/// above the screen's GUI camera.
/// </summary>
public class CClippingSettings
{

	private		CGuiElement			m_clipContainer;
	
	private		Camera				m_clipCamera			=null;
	public		Camera				ClipCamera
	{
		get
		{
			return m_clipCamera;
		}
	}
	private		int					m_clipCameraLayer		=-1;

	private		UnityEngine.Rect	m_ClipRect				= new UnityEngine.Rect(0f,0f,1f,1f);	// this is the clip rectangle

	/// <summary>
	/// The camera stays off for the first two Update calls after creation.
	/// </summary>
	private		int					m_waitUntilCamEnabledCounter = 2;

	public CClippingSettings(CGuiElement _ClippingContainer)
	{
		m_clipContainer		=_ClippingContainer;
		
		// Create camera for clipping
		m_clipCamera							=m_clipContainer.gameObject.AddComponent<Camera>();
		CDralaviaDebug.Assert( m_clipCamera != null );
		m_clipCamera.clearFlags					=CameraClearFlags.Nothing;
		m_clipCamera.orthographic				=true;
		// Depth one above the GUI camera, and clearFlags Nothing, draw the clipped content over
		// the GUI without erasing it.
		m_clipCamera.depth						=_ClippingContainer.GetScreen().GuiCamera.depth+1;

		// Calculate Camera culling mask
		m_clipCameraLayer						=CGlobalsBase.GetAndLockLayoutLayer();
		m_clipCamera.cullingMask				=CGlobalsBase.ConvertLayerToMask(m_clipCameraLayer);

		// Only enable camera clipping if container is active
		m_clipCamera.enabled					=false;


		// Configure all children of the container
		ConfigureChildren();
		
		CalculateClippingRect();
	}

	// Deactivate the clipping settings
	public void Deinit()
	{
		CDralaviaDebug.Log("CClippingSettings: Freeing locked layout layer.");
		CGlobalsBase.FreeLockedLayoutLayer(m_clipCameraLayer);
	}

	/// <summary>
	/// Moves every direct child, even those not listed as elements, onto the clip layer at local z
	/// 100 so only the clip camera renders them.
	/// </summary>
	public void ConfigureChildren()
	{
		// don't use the elements array here, we want all elements of the clip container, not filtered out
		for(int i=0; i<m_clipContainer.transform.childCount; i++)
		{
			Transform child						=m_clipContainer.transform.GetChild(i);

			// Set child to layout layer		
			CUnityUtils.SetLayerRecursive(child.gameObject, m_clipCameraLayer);

			// Set child to layout z position
			Vector3 pos							=child.localPosition;

			pos.z								= 100.0f;

			child.localPosition					=pos;
		}
	}

	public void Update()
	{
		if(m_waitUntilCamEnabledCounter > 0)
		{
			m_waitUntilCamEnabledCounter--;
		}
		
		m_clipCamera.enabled				= m_waitUntilCamEnabledCounter==0 && m_clipContainer.RenderActive && m_clipCamera.gameObject.active;
	}
	
	public void CalculateClippingRect()
	{
		// Size of GUI-camera is 1.0 -> 768.0

		// Calculate rect to use for this layout
		Vector2 clippingSize				=m_clipContainer.Size;

		// Without camera adjustment the width is divided by the GUI manager's correction factor.
		if( m_clipContainer.GetScreen().DoCamAdjustment != true )
		{
            // Somehow!!! corrections errors must be corrected against the orthographic size!!!
            clippingSize.x						= clippingSize.x/ CGuiManager.Instance.CorrectionFactor.x;
		}

		Vector3 clippingPos					= m_clipContainer.GetRelativeAnchor() + m_clipContainer.transform.position;
		
		// The anchor is the container's centre; this moves to its top-left corner.
		clippingPos.x		-= clippingSize.x*0.5f;
		clippingPos.y		+= clippingSize.y*0.5f;
		
		m_ClipRect.Set(clippingPos.x, clippingPos.y, clippingSize.x, clippingSize.y);
		
		// Determine clipping size for screen
		Vector2 screenSizeHalf				=new Vector2(512.0f,384.0f);

			// The half height comes from the GUI camera's orthographic size; the half width stays
			// fixed at 512.
			screenSizeHalf.y				=m_clipContainer.GetScreen().GuiCamera.orthographicSize;
		
		m_ClipRect.x					+= screenSizeHalf.x;
		// Y is flipped so it counts down from the top of the screen.
		m_ClipRect.y					= screenSizeHalf.y - m_ClipRect.y;
		
		screenSizeHalf.x				*= 2.0f;
		screenSizeHalf.y				*= 2.0f;
		
		// Calculate clipping rect for camera viewport, relative to screen size
		Rect clippingRect				= new Rect();
		
		clippingRect.x					= m_ClipRect.x/screenSizeHalf.x;
		
		clippingRect.width				= m_ClipRect.width/screenSizeHalf.x;
		clippingRect.height				= m_ClipRect.height/screenSizeHalf.y;
		clippingRect.y					= 1.0f - m_ClipRect.yMax/screenSizeHalf.y;

		// The viewport is clamped to 0..1 so a container partly off screen still gives a valid
		// camera rect.
		Rect viewportRect				= Rect.MinMaxRect( CUtils.Clamp(clippingRect.left,0.0f,1.0f), CUtils.Clamp(clippingRect.top,0.0f,1.0f), 
		                                                   CUtils.Clamp(clippingRect.right,0.0f,1.0f), CUtils.Clamp(clippingRect.bottom,0.0f,1.0f) );
		
		m_clipCamera.rect				= viewportRect;
		
		float ratio						= viewportRect.width / viewportRect.height;
		float origRatio					= m_ClipRect.width / screenSizeHalf.x;
		
		// Orthographic size is scaled by the ratio of clipped to unclipped aspect so content keeps
		// its on-screen scale.
		m_clipCamera.orthographicSize	= m_clipContainer.GetScreen().GuiCamera.orthographicSize / (ratio / origRatio);
	}
	
	// Checks whether at least one pixel of the given element is within the clip container
	public bool CheckElementVisible(CGuiElement _Element)
	{
		if(_Element != null)
		{
			Vector3 pos				=_Element.GetRelativeAnchor() + _Element.transform.position;
			
			// Convert to the clip rect's units: x offset by the half width, y counted down from the top.
			pos.x						+= 512.0f;
			pos.y						= m_clipContainer.GetScreen().GuiCamera.orthographicSize - pos.y;
			
			// size in pixels
			float x0					=pos.x-_Element.Size.x*0.5f;
			float y0					=pos.y-_Element.Size.y*0.5f;
			float x1					=x0+_Element.Size.x;
			float y1					=y0+_Element.Size.y;
			
			// Each axis tests only whether one edge lies inside the clip rect.
			bool bCondition1			=(x0 >= m_ClipRect.xMin && x0 <= m_ClipRect.xMax) || (x1 >= m_ClipRect.xMin && x1 <= m_ClipRect.xMax);
			bool bCondition2			=(y0 >= m_ClipRect.yMin && y0 <= m_ClipRect.yMax) || (y1 >= m_ClipRect.yMin && y1 <= m_ClipRect.yMax);
			
			if(bCondition1 == true && bCondition2 == true)
			{
				return true;
			}
		}
		return false;
	}
}
