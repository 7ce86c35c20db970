/*
 * Drives a singleton orthographic 2D camera that stays inside a rectangular arena. Instance lazily
 * configures the scene's main camera and attaches the component to it. Activate records the arena
 * centre and size, derives the allowed orthographic-size range, and sets the starting size and
 * position at once. While activated, each Update turns zoom and scroll input from CInputManager
 * into clamped target values and then applies them: the base class does this in one step, and
 * subclasses may override it to ease toward the targets. Size and position are linked, because
 * every size change recomputes the position limits and re-clamps the position target.
 */
using UnityEngine;

public class CCamera2D : MonoBehaviour
{
	/// <summary>
	/// Fixed depth used by every position target and by the initial camera position;
	/// SetCameraPosition and ClampTargetCameraPosition always force z back to it.
	/// </summary>
	protected static float m_fPositionZ = -500.0f;

    private static CCamera2D m_instance = null;
    /// <summary>
    /// On first access this configures the main camera through InitCamera and adds this component
    /// to that camera's game object, so transform and camera below refer to that camera. Each class
    /// keeps its own private instance field but shares m_instanceUnityCamera.
    /// </summary>
    public static CCamera2D Instance
    {
        get 
		{
            if (m_instance == null)
			{
                InitCamera(out m_instanceUnityCamera);
                m_instance = m_instanceUnityCamera.gameObject.AddComponent<CCamera2D>();
            }
            return m_instance;
        }
    }

	protected static Camera m_instanceUnityCamera;
	protected static void InitCamera(out Camera _camera)
	{
		const float initOrthoSize = 125.0f;
		Vector3 initPosition = new Vector3(0.0f, 0.0f, m_fPositionZ);
		InitCamera(out _camera, initOrthoSize, initPosition);
	}
	/// <summary>
	/// Reuses the existing main camera or creates one first, then forces it orthographic and
	/// overwrites its size and position with the given values, whatever the creation call set.
	/// </summary>
	protected static void InitCamera(out Camera _camera, float _initOrthoSize, Vector3 _initPosition)
	{
		if (Camera.mainCamera == null)
		{
			CUnityUtils.CreateOrthoMainCamera("CCMainCamera", 125.0f, -5f);
		}
		
		_camera = Camera.mainCamera;
		_camera.orthographic = true;
		_camera.orthographicSize = _initOrthoSize;
		_camera.transform.position = _initPosition;

		CDralaviaDebug.Log("create camera 2d", CDralaviaLogType.MainUI);
	}

    protected bool m_bActivated = false;
    public bool Activated 
    {
        get { return m_bActivated; }
        set { m_bActivated = value; }
    }
	
	protected Vector2 m_vArenaPos;
	protected Vector2 m_vArenaSize;

	/// <summary>
	/// Target the camera is moved toward each frame, read through PositionTargetValue; Awake starts
	/// it at the origin at m_fPositionZ.
	/// </summary>
	protected Vector3 m_vPositionTargetValue;

	/// <summary>
	/// Allowed range for the camera centre, rebuilt by CalcCameraPositionLimits from the current
	/// orthographic size so the view edges stay inside the arena.
	/// </summary>
	protected Vector2 m_vPositionLeftBottom;
	protected Vector2 m_vPositionRightTop;

    public float OrthoSize
    {
        get { return m_instanceUnityCamera.orthographicSize; }
    }
	protected float m_fOrthoSizeTargetValue;
	public float OrthoSizeTargetValue
	{
		get { return m_fOrthoSizeTargetValue; }
	}
	public Vector3 Position
	{
		get { return this.transform.position; }
	}
	public Vector3 PositionTargetValue
	{
		get { return m_vPositionTargetValue; }
	}

    protected float m_fOrthoSizeMin;
    protected float m_fOrthoSizeMax;

	// 2D
	protected bool m_bFlippedCamera = false;
	public bool FlippedCamera
	{
		get { return m_bFlippedCamera; }
		set { m_bFlippedCamera = value; }
	}
	
	// input 

	protected bool m_bScrollingFreezeXActive = false;
	public bool ScrollingFreezeXActive
	{
		get { return m_bScrollingFreezeXActive; }
		set { m_bScrollingFreezeXActive = value; }
	}
	protected bool m_bScrollingFreezeYActive = false;
	public bool ScrollingFreezeYActive
	{
		get { return m_bScrollingFreezeYActive; }
		set { m_bScrollingFreezeYActive = value; }
	}

	
	public Vector2 ArenaSize
	{
		get { return m_vArenaSize; }
	}
	public Vector2 ArenaPos
	{
		get { return m_vArenaPos; }
	}
	
	
	//**********
	
	
	protected virtual void Awake()
	{
		m_vPositionTargetValue = new Vector3(0.0f, 0.0f, m_fPositionZ);
	}
	protected virtual void Update()
	{
		// Zoom and Scrolling only update the targets; the adjust steps then move the real camera,
		// and they run only while it differs from its target.
		if (m_bActivated)
		{
			Zoom();
			Scrolling();
			
			if (IsOrthoSizeAdjusted() == false)
			{
				UpdateAdjustOrthoSize();
			}
			
			if (IsPositionAdjusted() == false)
			{
				UpdateAdjustPosition();
			}
		}
	}
	
	protected virtual void UpdateAdjustOrthoSize()
	{
		if (m_instanceUnityCamera == null) { return; }
		
		m_instanceUnityCamera.orthographicSize = m_fOrthoSizeTargetValue;
	}
	protected virtual void UpdateAdjustPosition()
	{
		transform.position = PositionTargetValue;
	}

	protected virtual void OnPreCull()
	{
		// Both matrices are reset first so the mirror scale is applied to a fresh projection
		// instead of stacking every frame; scaling x by -1 then mirrors the image horizontally.
		if(m_bFlippedCamera == true)
		{
			camera.ResetWorldToCameraMatrix();
			camera.ResetProjectionMatrix();
			camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale (new Vector3 (-1, 1, 1));
		}
	}
	
	
	public virtual void Activate(Vector2 _leftBottomBorderPos, Vector2 _rightTopRightPos)
	{
		int cullingmask = 17;
				
		Activate(_leftBottomBorderPos, _rightTopRightPos, 125, false, cullingmask);
	}
	/// <summary>
	/// Order matters here: the size limits must exist before SetCameraOrthoSize clamps, and the
	/// size is applied instantly so that the position limits computed inside SetCameraPosition use
	/// it. Example: corners (-500,-300) and (500,300) give an arena centre of (0,0) and a size of
	/// (1000,600).
	/// </summary>
	public void Activate(Vector2 _leftBottomBorderPos, Vector2 _rightTopRightPos, float _initOrthoSize, bool _cameraFlipped, int _cullingmask)
	{
		Activated = true;
		
		m_instanceUnityCamera.cullingMask = _cullingmask;

		m_vArenaPos = (_leftBottomBorderPos + _rightTopRightPos) * 0.5f;
		m_vArenaSize.x = _rightTopRightPos.x - _leftBottomBorderPos.x;
		m_vArenaSize.y = _rightTopRightPos.y - _leftBottomBorderPos.y;
        CalcOrthoSizeLimits();
		
		SetCameraOrthoSize(_initOrthoSize, true);
		SetCameraPosition(m_vArenaPos, true);
		
		m_bFlippedCamera = _cameraFlipped;
		
		CDralaviaDebug.Log("Activate Camera; ArenaPos: " + m_vArenaPos + " ArenaSize: " + m_vArenaSize, CDralaviaLogType.MainUI);
	}
	
	
	public virtual
	Vector2 SetCameraPosition(Vector2 _position)
	{
		return SetCameraPosition(_position, false);
	}
	public virtual
	Vector2 SetCameraPosition(Vector2 _position, bool _instant)
	{
		// An unchanged target returns early and skips the limit recalculation.
		if (_position == (Vector2)PositionTargetValue) { return PositionTargetValue; }

		// Limits are taken from the camera's current orthographic size, not from the size target.
		CalcCameraPositionLimits();
		
		m_vPositionTargetValue.x = CUtils.Clamp(_position.x, m_vPositionLeftBottom.x, m_vPositionRightTop.x);
		m_vPositionTargetValue.y = CUtils.Clamp(_position.y, m_vPositionLeftBottom.y, m_vPositionRightTop.y);
		m_vPositionTargetValue.z = m_fPositionZ;
		
		if (_instant == true)
		{
			transform.position = m_vPositionTargetValue;
		}
		
		return m_vPositionTargetValue;
	}
	
	protected void ClampTargetCameraPosition()
	{
		m_vPositionTargetValue = ClampTargetCameraPosition(m_vPositionTargetValue);
	}
	protected virtual Vector3 ClampTargetCameraPosition(Vector3 _newPosition)
	{
		_newPosition.x = CUtils.Clamp(_newPosition.x, m_vPositionLeftBottom.x, m_vPositionRightTop.x);
		_newPosition.y = CUtils.Clamp(_newPosition.y, m_vPositionLeftBottom.y, m_vPositionRightTop.y);
		_newPosition.z = m_fPositionZ;
		
		return _newPosition;
	}
	
	
	public virtual 
	bool IsPositionAdjusted()
    {
        // Positions within 0.05 units of the target count as reached.
        if (Vector3.Distance(transform.position, PositionTargetValue) > 0.05f)
            return false;

        return true;			 
	}

	
	
	public virtual 
	float SetCameraOrthoSize(float _orthoSize)
	{
		return SetCameraOrthoSize(_orthoSize, false);
	}
	public virtual 
	float SetCameraOrthoSize(float _orthoSize, bool _instant)
	{
		if (_orthoSize == m_fOrthoSizeTargetValue) { return m_fOrthoSizeTargetValue; }
		
		m_fOrthoSizeTargetValue = CUtils.Clamp(_orthoSize, m_fOrthoSizeMin, m_fOrthoSizeMax);
		
		// Clamping the size changes how far the centre may move, so the position limits are
		// rebuilt and the existing position target is re-clamped.
		CalcCameraPositionLimits();
		ClampTargetCameraPosition();
		
		if (_instant == true)
		{
			m_instanceUnityCamera.orthographicSize = m_fOrthoSizeTargetValue;
		}
		
		return m_fOrthoSizeTargetValue;
	}
	
	
	public virtual 
	bool IsOrthoSizeAdjusted()
	{
		if (m_instanceUnityCamera == null) { return false; }
		
		// Exact comparison; the base adjust copies the target in one step, so this becomes true on
		// the frame after a change.
		if (m_instanceUnityCamera.orthographicSize != OrthoSizeTargetValue) { return false; }
		
		return true;
	}
	
	
	protected virtual
	void CalcOrthoSizeLimits()
	{
		CalcOrthoSizeLimits(m_vArenaSize, out m_fOrthoSizeMin, out m_fOrthoSizeMax);
	}
	protected void CalcOrthoSizeLimits(Vector2 _ArenaSize, out float _minOrthoSize, out float _maxOrthoSize)
	{
		// The maximum size is the smaller of two half-extents that fit the arena: half the width
		// divided by the aspect ratio, or half the height. Example: an arena of 1000x600 at aspect
		// 1.6 gives 312.5 and 300, so the maximum is 300. The minimum is fixed at 100.
		float camBorderOrientation = _ArenaSize.x * 0.5f * (1.0f / CGameGlobals.screenAspectRatio);
		float camBorderVertical = _ArenaSize.y * 0.5f;
		
		if (camBorderOrientation < camBorderVertical) { _maxOrthoSize = camBorderOrientation;  }
		else                                          { _maxOrthoSize = camBorderVertical;     }

        _minOrthoSize = 100;
	}
	
	public void CalcCameraPositionLimits(float _orthoSize, out Vector2 _minPos, out Vector2 _maxPos)
	{
		// The camera centre may move up to the arena half-extent minus the visible half-extent
		// (size times aspect horizontally, size alone vertically), mirrored about the arena
		// centre. Example: width 1000, size 125 and aspect 1.6 give x limits of 300 either side of
		// the centre.
		_maxPos.x = (m_vArenaSize.x * 0.5f) - (_orthoSize * CGameGlobals.screenAspectRatio);
		_minPos.x = -_maxPos.x;

		_maxPos.y = (m_vArenaSize.y * 0.5f) - _orthoSize;
		_minPos.y = -_maxPos.y;

		_maxPos = _maxPos + m_vArenaPos;
		_minPos = _minPos + m_vArenaPos;
	}
	protected void CalcCameraPositionLimits()
	{
		CalcCameraPositionLimits(m_instanceUnityCamera.orthographicSize, out m_vPositionLeftBottom, out m_vPositionRightTop);
	}
	
	
	
	protected virtual
	void Zoom()
	{
		if (CInputManager.Instance == null) { return; }

		if (CInputManager.Instance.ActivatedZoom == true)
		{
			// Subtracting from the current size means positive zoom input shrinks the orthographic
			// size, which zooms in, at 5 units per input unit.
			float zoomDelta = CInputManager.Instance.CurrentZoom * 5.0f;
			
			SetCameraOrthoSize(m_instanceUnityCamera.orthographicSize - zoomDelta);
		}
	}
	protected virtual
	void Scrolling()
	{
		if (CInputManager.Instance == null) { return; }
		
		if (CInputManager.Instance.ActivatedScrolling == true)
		{
			// Scroll input is scaled by size/100, so at size 200 an input delta of 1 moves the
			// target 2 units.
			Vector3 scrollDelta = (Vector3)CInputManager.Instance.CurrentScrollDeltaPosition * (m_instanceUnityCamera.orthographicSize / 100.0f);
			if (m_bScrollingFreezeXActive == true) { scrollDelta.x = 0.0f; }
			if (m_bScrollingFreezeYActive == true) { scrollDelta.y = 0.0f; }
			
			if (scrollDelta.magnitude > 0)
			{
				Vector3 newCameraPos = PositionTargetValue;
				// Unflipped, the target moves against the input delta; flipped, the sign reverses
				// on both axes.
				if (FlippedCamera == false) { newCameraPos = newCameraPos - scrollDelta; }
				else                        { newCameraPos = newCameraPos + scrollDelta; }

				SetCameraPosition(newCameraPos);
			}
			else
			{
				// With no effective delta the target snaps to the camera's current position, which
				// halts any easing still in progress in subclasses that ease.
				SetCameraPosition(this.transform.position);
			}
		}
	}
}
