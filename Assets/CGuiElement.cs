using UnityEngine;

[System.Serializable]
public class CGuiElement : CGuiCallbackReceiver
{
	public enum EAlignH{ Left, Center, Right };
	public enum EAlignV{ Top, Center, Bottom };
	
	/// overall size of the object.
	/// 0 to 32.000 is normal
	[SerializeField] public Vector2 m_vSize = new Vector2(100.0f, 100.0f);
	/// alignment relative to parent origin
	[SerializeField] private EAlignH m_eAlignH =  EAlignH.Center;
	/// vertical alignment relative to parent origin
	[SerializeField] private EAlignV m_eAlignV =  EAlignV.Center;
	
	/// render flag
	[SerializeField] private bool m_bRenderActive = true;
	/// <summary>
	/// Copied from the parent in ScreenPostUpdate; the effective flag is the own flag AND the
	/// inherited one.
	/// </summary>
	private bool m_bRenderActiveInherited = true;
	
	/// enable flag
	[SerializeField] private bool m_bEnabled = true;
	private bool m_bEnabledInherited = true;
	
	/// internal flags
	private bool m_bVisible = true;
 	
	/// parent gui object (is set via parent property)
	private CGuiElement m_Parent 			= null;
	/// reference to the CGuiScreen (is used to get the camera for rendering/hit testing)
	private CGuiScreen m_Screen 			= null;
	/// reference to the unity renderer (used for update of enable state)
	private Renderer m_Renderer 			= null;
	/// reference to the unity collider (used for hit test, is set in the derived classes)
	private Collider m_Collider 			= null;
	
	/// size property
	public Vector2 Size
	{
    get
		{
			return m_vSize;
		}
		set
		{
			m_vSize = value;
			OnResize();
    }
  }
	
	public bool RenderActiveInherited
	{
		get
		{
			return m_bRenderActiveInherited;
		}
	}
	
	public bool EnabledInherited
	{
		get
		{
			return m_bEnabledInherited;
		}
		protected set
		{
			m_bEnabledInherited = value;
		}
	}
	
	///sets collider used for hit tests this function is mainly used to attach a broadphase collider used only for hit tests.
	protected void SetCollider(Collider _Collider) 
	{ 
		m_Collider = _Collider; 
	}
	
	/// Get the renderer
	Renderer GetRenderer() 
	{ 
		return m_Renderer; 
	}
	
	/// Parent property. Reads the parent object if it was not set before
	public CGuiElement Parent
	{
    get
	 	{ 
			// Looked up lazily and cached, so a later reparenting is not noticed while the old
			// parent reference is still set.
			if(m_Parent == null && 
			   base.gameObject != null &&
			   base.gameObject.transform != null &&
				 base.gameObject.transform.parent != null &&
				 base.gameObject.transform.parent.gameObject != null)
				{
					m_Parent = base.gameObject.transform.parent.gameObject.GetComponent<CGuiElement>();
				}
			return m_Parent; 
		}
  }
	
	public EAlignV AlignV
	{
		get
		{
			return m_eAlignV;
		}
		set
		{
			m_eAlignV = value;
			UpdateVertices();
    }
  }
	
	public EAlignH AlignH
	{
		get
		{
			return m_eAlignH;
		}
		set
		{
			m_eAlignH = value;
			UpdateVertices();
    }
  }
	
	public bool Enabled
	{
    get
	 	{
			return m_bEnabled && m_bEnabledInherited; 
		}
    set
		{
			m_bEnabled = value; 
    }
  }
	
	public bool RenderActive
	{
    get
	 	{ 
			return m_bRenderActive && m_bRenderActiveInherited; 
		}
    set
		{
			m_bRenderActive = value; 
    }
  }
	
	public bool OwnRenderActive
	{
    get
	 	{ 
			return m_bRenderActive; 
		}
  }
	
	public bool OwnEnabled
	{
    get
	 	{ 
			return m_bEnabled; 
		}
  }
	
	/// Gets the position of the anchor relative to the origin.
	/// This is necessary because the object might be aligned in a way that its origin is not the center of the object.
	/// This function is mainly used internally for hit test / world position calculation and rendering.
	public Vector3 GetRelativeAnchor()
	{
		float x = 0;
		float y = 0;
		
		// Offset from the origin to the centre of the rectangle; e.g. width 100 aligned Left gives
		// x = 50, so the box lies to the right of the origin.
		switch(m_eAlignH)
		{
			case EAlignH.Left:
			{
				x = Size.x * 0.5f;
				break;
			}
			case EAlignH.Right:
			{
				x = Size.x * -0.5f;
				break;
			}
			default:
			{
				break;
			}
		}
		
		switch(m_eAlignV)
		{
			// y grows upward, so Top moves the centre down by half the height, e.g. height 40
			// gives y = -20.
			case EAlignV.Top:
			{
				y = Size.y * -0.5f;
				break;
			}
			case EAlignV.Bottom:	
			{
				y = Size.y * 0.5f;
				break;
			}
			default:
			{
				break;
			}
		}
		return new Vector3(x, y, 0);
	}
	
	/// virtual function called from the base class on internal events. (Size chaned or Align changed)l
	protected virtual void UpdateVertices()
	{
	}
	
	/// virtual function called from the base class on internal events. (Size chaned or Align changed)l
	protected virtual void OnResize()
	{
	}
	
	private CGuiTextComponent GuiTextComponent
	{
		get
		{
			GameObject lObject = base.gameObject;
			while(lObject != null)
			{
				// Searches this object and then its ancestors, returning the first
				// CGuiTextComponent found.
				MonoBehaviour lMonoBehaviour = lObject.GetComponent<CGuiTextComponent>();
				if(lMonoBehaviour != null)
				{
					return lMonoBehaviour as CGuiTextComponent;
				}
				
				if(lObject.transform != null && lObject.transform.parent != null)
				{
					lObject = lObject.transform.parent.gameObject; 
				}
				else
				{
					break;
				}
			}
			return null;
		}
	}
	
	/// Does a hit test returns true if the point is on the object.
	/// Point is given as linear pixel coordinates (i.e. mouse position)
	public bool HitTestSelfAndChilds(Vector3 _vPos)
	{
		Camera lCamera = GetCamera();
		if(lCamera != null)
		{
			// Screen pixels are turned into world coordinates by the GUI camera; the hit tests
			// below compare in world space.
			Vector3 lViewPortPos = lCamera.ScreenToWorldPoint(_vPos);
			
			if(HitTestWorldCoords(lViewPortPos))
			{
				return true;
			}
			
			return HitTestChildsWorldCoords(lViewPortPos);
		}
		return false;
	}
	
	public bool HitTestChildsWorldCoords(Vector3 _vViewPortPos)
	{
    // GetComponentsInChildren also returns this element, so it is skipped here because the caller
    // has already tested it.
    foreach(CGuiElement eL in base.gameObject.GetComponentsInChildren<CGuiElement>())
		{
			if(eL != null && eL != this && eL.HitTestWorldCoords(_vViewPortPos))
			{
				return true;
			}
		}
		return false;
	}
	
	/// Does a hit test returns true if the point is on the object.
	/// Point is given as linear pixel coordinates (i.e. mouse position)
	public bool HitTest(Vector3 _vPos)
	{
		Camera lCamera = GetCamera();
		if(lCamera != null)
		{
			Vector3 lViewPortPos = lCamera.ScreenToWorldPoint(_vPos);
			
			return HitTestWorldCoords(lViewPortPos);
		}
		return false;
	}
	
	/// Does a hit test returns true if the point is on the object.
	/// Point is given as linear pixel coordinates (i.e. mouse position)
	public bool HitTestWorldCoords(Vector3 _vWorldPos)
	{	
		// Axis-aligned box in world space built from transform.position and the unscaled Size, so
		// rotation and scale are ignored; the edges count as hits.
		Vector3 vAnchorPos = GetRelativeAnchor() + transform.position;
		float lLeft   = vAnchorPos.x - Size.x * 0.5f;
		float lRight  = vAnchorPos.x + Size.x * 0.5f;
		float lBottom = vAnchorPos.y - Size.y * 0.5f;
		float lTop    = vAnchorPos.y + Size.y * 0.5f;
		
		if(_vWorldPos.x >= lLeft && _vWorldPos.x <= lRight && _vWorldPos.y >= lBottom && _vWorldPos.y <= lTop)
		{
			return true;
		}
		return false;
	}
		
	/// returns the collider set in the derived class. if non is set the own colider (if present) is returned.
	public Collider GetCollider()
	{
		// m_Collider was set in the derivce class set m_Collider
		if(m_Collider)
		{
			return m_Collider;
		}
		
		// Falls back to the object's own collider and caches it; the result can be null.
		m_Collider = base.gameObject.collider;
		// return (might be zero)
		return m_Collider;
	}
	
	/// virtual unity callback function
	public virtual void Start()
    {
		// updates vertices with new scale
		OnResize();
		
		if(base.gameObject != null)
		{
			CGuiPositionAdjComponent lGuiPosAdjComp = base.gameObject.GetComponent<CGuiPositionAdjComponent>();
			// The position adjustment is applied only in play mode, so edit mode keeps the scene
			// position.
			if(lGuiPosAdjComp != null && Application.isPlaying)
			{
				transform.position = lGuiPosAdjComp.Init(transform.position);
			}
		}
		
		if(m_Renderer == null)
		{
			m_Renderer = base.gameObject.renderer;
		}
		// overrides Enabled state if there is a unity renderer
		UpdateUnityRendererState();
	}
	
	/// virtual unity callback function
	public virtual void Update()
	{		
	}
	
	/// virtual animation update function (called after all Unity Update functions)
	public virtual void ScreenUpdate()
	{
		// Only the own flag is checked, so a child below a disabled parent is still updated if its
		// own flag is set.
		if(m_bEnabled)
		{
			ScreenUpdateChilds();
		}
	}
	
	protected void ScreenUpdateChilds() 
	{
		Transform lmyT = base.gameObject.transform;
		int lnCount = lmyT.childCount;
		// Only direct children are visited; each child visits its own children in turn.
		for(int i = 0; i < lnCount; ++i) 
		{
			Transform lChild = lmyT.GetChild(i);
			if(lChild != null)
			{
				GameObject lChildObj = lChild.gameObject;
				if(lChildObj != null)
				{
					CGuiElement lGuiElement = lChildObj.GetComponent<CGuiElement>();
					
					if(lGuiElement != null && lGuiElement != this)
					{
						lGuiElement.ScreenUpdate();
					}
				}
			}
		}
	}
	
	/// updates inherited states
	public virtual void ScreenPostUpdate(CGuiElement _Parent)
	{
		// set by the parent item
		if(_Parent != null)
		{
			// A null parent keeps the inherited flags as they are, so the root of a tree keeps its
			// defaults.
			m_bRenderActiveInherited = _Parent.RenderActive;
			m_bEnabledInherited = _Parent.Enabled;
		}
		
		// apply inherited settings to unity renderer
		UpdateUnityRendererState();

		ScreenPostUpdateChilds();
	}

	protected void ScreenPostUpdateChilds() 
	{
		Transform lmyT = base.gameObject.transform;
		int lnCount = lmyT.childCount;
		for(int i = 0; i < lnCount; ++i) 
		{
			Transform lChild = lmyT.GetChild(i);
			if(lChild != null)
			{
				GameObject lChildObj = lChild.gameObject;
				if(lChildObj != null)
				{
					CGuiElement lGuiElement = lChildObj.GetComponent<CGuiElement>();
					
					if(lGuiElement != null && lGuiElement != this)
					{
						lGuiElement.ScreenPostUpdate(this);
					}
				}
			}
		}
	}
	
	/// Handle inherited enable state of the unity renderer (can be called in update and post update)
	public void UpdateUnityRendererState()
	{
		if(GetRenderer() != null)
		{
			bool bIsVisible = GetRenderer().enabled;
			bool bShouldBeVisible = RenderActive;
			
			// The renderer is written only when the value changes.
			if(bIsVisible != bShouldBeVisible)
			{
				GetRenderer().enabled = bShouldBeVisible;
			}
		}
		// fallback for sub objects having no renderer of its own
		else
		{
			// Without a renderer, visibility is taken from the parent's IsVisible.
			CGuiElement lParent = this.Parent;
			if(lParent != null) m_bVisible = lParent.IsVisible();
		}
	}
	
	/// virtual function called from unity engine to display gizmos
	void OnDrawGizmos()
	{
		if(CDralaviaAppInfo.IsInEditor())
		{
			if(Size.x > 0 || Size.y > 0)
			{
				if(Camera.current == GetCamera())
				{
					Vector3[] vWorldCorners = new Vector3[4];
					Vector3 vSize = Size;
			    vSize.y = -vSize.y;
					Vector3 vAnchor = GetRelativeAnchor();
					Vector3 vLocalCorners = vAnchor;
		            
					// With y flipped, the first corner lies at the upper left of the box; e.g.
					// size 100x40 centred gives the corner (-50, 20).
					vLocalCorners -= vSize * 0.5f;
		        
		        vWorldCorners[0] = transform.TransformPoint(vLocalCorners);
		        vWorldCorners[1] = transform.TransformPoint(vLocalCorners + new Vector3(vSize.x,0,0));
		        vWorldCorners[2] = transform.TransformPoint(vLocalCorners + vSize);
		        vWorldCorners[3] = transform.TransformPoint(vLocalCorners + new Vector3(0,vSize.y,0));
		
					Gizmos.DrawLine( vWorldCorners[0], vWorldCorners[1] );
					Gizmos.DrawLine( vWorldCorners[1], vWorldCorners[2] );
					Gizmos.DrawLine( vWorldCorners[2], vWorldCorners[3] );
					Gizmos.DrawLine( vWorldCorners[3], vWorldCorners[0] );
					Gizmos.DrawSphere(transform.TransformPoint(0,0,0), 3);
				}
			}
		}
	}
	
	/// virtual function called from unity engine to display gizmos
	public void DrawDebugFrame()
	{
		DrawDebugFrame(new Vector3(0,0,0));
	}
	
	/// virtual function called from unity engine to display gizmos
	public void DrawDebugFrame(Vector3 _vOffset)
	{
		if(CDralaviaAppInfo.IsInEditor())
		{
			if(Size.x > 0 || Size.y > 0)
			{
				if(renderer != null && renderer.enabled)
				{
					Vector3[] vWorldCorners = new Vector3[4];
					Vector3 vSize = Size;
			    vSize.y = -vSize.y;
					Vector3 vLocalCorners = _vOffset;
	        
	        vWorldCorners[0] = transform.TransformPoint(vLocalCorners);
	        vWorldCorners[1] = transform.TransformPoint(vLocalCorners + new Vector3(vSize.x,0,0));
	        vWorldCorners[2] = transform.TransformPoint(vLocalCorners + vSize);
	        vWorldCorners[3] = transform.TransformPoint(vLocalCorners + new Vector3(0,vSize.y,0));
	
					Gizmos.DrawLine( vWorldCorners[0], vWorldCorners[1] );
					Gizmos.DrawLine( vWorldCorners[1], vWorldCorners[2] );
					Gizmos.DrawLine( vWorldCorners[2], vWorldCorners[3] );
					Gizmos.DrawLine( vWorldCorners[3], vWorldCorners[0] );
				}
			}
		}
	}
	
	/// Gets the GUI camera. This camera should be mapped to the CGuiScreen / GUI layer
	public Camera GetCamera() 
	{ 
		CGuiScreen lScreen = GetScreen();
		if(lScreen != null)
		{
			return lScreen.GetComponent<Camera>();
		}
		return null;
	}
	
	/// Gets the CGuiScreen object. This object holds the overall camera and screen properties
	public CGuiScreen GetScreen()
	{
		// Cached on first use; a null result is looked up again on the next call.
		if(m_Screen == null)
		{
			m_Screen = GetScreen(base.gameObject);
		}
		return m_Screen;
	}
	
	public static CGuiScreen GetScreen(GameObject _Object)
	{
		GameObject lObject = _Object;
		
		// Walks from the object up to the root and returns the first CGuiScreen found, or null.
		while(lObject != null)
		{
			CGuiScreen lGuiScreen = lObject.GetComponent<CGuiScreen>();
			if(lGuiScreen != null)
			{
				return lGuiScreen;
			}
			
			if(lObject.transform.parent == null)
			{
				break;
			}
			
			lObject = lObject.transform.parent.gameObject;
		}
		
		return null;
	}

	private void OnWillRenderObject()
	{
		m_bVisible = true;
		CGuiElement lParent = this.Parent;
		// Unity calls this only on objects with a renderer, so the visible flag is passed up to
		// ancestors that have none.
		if(lParent != null && lParent.GetRenderer() == null)
		{
			lParent.m_bVisible = m_bVisible;
			lParent.OnWillRenderObject();
		}
	}
	
	protected bool IsVisible()
	{
		return m_bVisible && RenderActive;
	}
	
	/// plays an unity animation clip at the object.
	public void PlayAnimQueued(string _AnimName)
	{
		Animation lAnimation = base.animation;
		if(lAnimation != null)
		{
			lAnimation.PlayQueued(_AnimName, QueueMode.PlayNow, PlayMode.StopSameLayer);
		}
	}

	/// stops an unity animation clip at the object.
	public void StopAnim(string _AnimName)
	{
		Animation lAnimation = base.animation;
		if(lAnimation != null)
		{
			// Every clip is stopped, not just the named one.
			lAnimation.Stop();
		}
	}

	/// sends a GUI-Event. Generates a "On Gui Event" message.
	public void SendGuiEvent(string _EventName )
	{
		// Always sent as an event start; it goes through the same bubbling as OnGuiEvent.
		OnGuiEvent(_EventName, true);
	}
}
