/*
 * Extends the 2D camera so that size and position ease toward their targets instead of jumping,
 * and adds a soft border band plus an optional fixed scrolling line. Activate stores the tolerance
 * and smoothing factors, runs the base activation, freezes vertical scrolling, and derives a
 * second, tighter maximum size from the arena shrunk by the tolerance. After the base input and
 * easing step, Update nudges a settled camera out of the border band, damps any size above the
 * tighter maximum, and, when fixed scrolling is on, pins y to a line between two points. Whatever
 * Update writes back is also copied into the targets.
 */
using UnityEngine;

public class CCamera2DSmooth : CCamera2D
{
    /// <summary>
    /// Multipliers applied to the per-frame easing steps; larger values move faster toward the
    /// targets.
    /// </summary>
    protected float m_fOrthoSizeSmoothFactor = 1;
    protected float m_fPositionSmoothFactor = 1;
	protected float m_fPositionCurrentTotalDistance;
    /// <summary>
    /// Width of the band inside each position limit where a settled camera is pushed inward; zero
    /// or below turns off both the band and its size damping.
    /// </summary>
    protected float m_fPositionBorderTolerance;
    protected float m_fPositionBorderToleranceSmoothFactor = 1;
    /// <summary>
    /// Maximum size computed for the arena shrunk by the tolerance on every side; sizes above it
    /// are damped back toward it in Update.
    /// </summary>
    protected float m_fOrthoSizeMaxMinusTolerance;
    protected float m_fOrthoSizeBorderToleranceSmoothFactor = 1;


    private static CCamera2DSmooth m_instance = null;
    public static new CCamera2DSmooth Instance
    {
        get
        {
            if (m_instance == null)
            {
                InitCamera(out m_instanceUnityCamera);
                m_instance = m_instanceUnityCamera.gameObject.AddComponent<CCamera2DSmooth>();
            }
            return m_instance;
        }
    }


    // fix scrolling
	protected bool m_bFixScrollActive = false;
	protected Vector2 m_vFixScrollLeftPosition; 
	protected Vector2 m_vFixScrollRightPosition; 
	protected Vector2 m_vFixScrollDirection; 
	
	
	public override
	void Activate(Vector2 _leftBottomBorderPos, Vector2 _rightTopRightPos)
	{
		int cullingmask = 17;

		Activate(_leftBottomBorderPos, _rightTopRightPos, 10, 1, 1, 1, 125, false, cullingmask);
	}
	
	/// <summary>
	/// The factors are stored before the base Activate runs, because the base call reaches the
	/// overridden ClampTargetCameraPosition, which reads the tolerance. Example: arena 1000x600,
	/// tolerance 10 and aspect 1.6 give a shrunk arena of 980x580 with halves 306.25 and 290, so
	/// the damping threshold is 290 against a full maximum of 300.
	/// </summary>
	public virtual
	void Activate(Vector2 _leftBottomBorderPos, Vector2 _rightTopRightPos, float _borderTolerance, float _borderToleranceSmoothFactor, float _orthoSizeSmoothFactor, float _positionSmoothFactor, float _initOrthoSize, bool _cameraFlipped, int _cullingmask)
	{
		m_fPositionBorderTolerance = _borderTolerance;
		m_fPositionBorderToleranceSmoothFactor = _borderToleranceSmoothFactor; 
        m_fOrthoSizeSmoothFactor = _orthoSizeSmoothFactor;
		m_fPositionSmoothFactor = _positionSmoothFactor;
		Activate(_leftBottomBorderPos, _rightTopRightPos, _initOrthoSize, _cameraFlipped, _cullingmask);
		
		ScrollingFreezeYActive = true;
		
		
		Vector2 arenaSizeTolerance = new Vector2(m_vArenaSize.x - 2.0f * m_fPositionBorderTolerance, m_vArenaSize.y - 2.0f * m_fPositionBorderTolerance);
		
		CalcOrthoSizeLimits(arenaSizeTolerance, out m_fOrthoSizeMin, out m_fOrthoSizeMaxMinusTolerance);
	}
	
	public virtual
	void ActivateFixScrolling(Vector2 _fixScrollLeftPos, Vector2 _fixScrollRightPos)
	{
		// Fixed scrolling follows the straight segment between the two points; the normalized
		// direction is kept for GetFixScrollingVectorFunctionYValue.
		m_bFixScrollActive = true;
		m_vFixScrollLeftPosition = _fixScrollLeftPos; 
		m_vFixScrollRightPosition = (_fixScrollRightPos);
		m_vFixScrollDirection = (_fixScrollRightPos - _fixScrollLeftPos).normalized;
	}
	
	public virtual
	void DeactivateFixScrolling()
	{
		m_bFixScrollActive = false;
	}
	
	
	//**********
	
	protected override
	void Update()
	{
		base.Update();
		
		if (Activated == false) { return; }
		
		// There is nothing to correct when there is neither a border band nor a fixed line.
		if (m_fPositionBorderTolerance <= 0.0f && m_bFixScrollActive == false) { return; }

		CalcCameraPositionLimits();
	
		float positionLimitMin_YWithTolerance = m_vPositionLeftBottom.y + m_fPositionBorderTolerance;
		float positionLimitMax_YWithTolerance = m_vPositionRightTop.y - m_fPositionBorderTolerance;
		    
		Vector2 currentCameraPos = transform.position;
		float currentOrthoSize = m_instanceUnityCamera.orthographicSize;

		if (m_fPositionBorderTolerance > 0.0f)
		{
			// The band push runs only once the camera is within 0.05 of its target. Each axis
			// checks the low edge first, and the push is the tolerance times an ease factor times
			// frame time and the smooth factor.
			if (IsPositionAdjusted())
			{
				float finalToleranceFactor = CUtils.DeltaTime * m_fPositionBorderToleranceSmoothFactor;
				if (currentCameraPos.x <= m_vPositionLeftBottom.x + m_fPositionBorderTolerance)
				{
					float smoothFactor = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, currentCameraPos.x, m_vPositionLeftBottom.x + m_fPositionBorderTolerance, m_fPositionBorderTolerance);
					currentCameraPos.x += (m_fPositionBorderTolerance * smoothFactor * finalToleranceFactor);
				}
				else if (currentCameraPos.x >= m_vPositionRightTop.x - m_fPositionBorderTolerance)
				{
					float smoothFactor = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, currentCameraPos.x, m_vPositionRightTop.x - m_fPositionBorderTolerance, m_fPositionBorderTolerance);
					currentCameraPos.x -= (m_fPositionBorderTolerance * smoothFactor * finalToleranceFactor);
				}
				if (currentCameraPos.y <= m_vPositionLeftBottom.y + m_fPositionBorderTolerance)
				{
					float smoothFactor = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, currentCameraPos.y, m_vPositionLeftBottom.y + m_fPositionBorderTolerance, m_fPositionBorderTolerance);
					currentCameraPos.y += (m_fPositionBorderTolerance * smoothFactor * finalToleranceFactor);
				}
				else if (currentCameraPos.y >= m_vPositionRightTop.y - m_fPositionBorderTolerance)
				{
					float smoothFactor = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, currentCameraPos.y, m_vPositionRightTop.y - m_fPositionBorderTolerance, m_fPositionBorderTolerance);
					currentCameraPos.y -= (m_fPositionBorderTolerance * smoothFactor * finalToleranceFactor);
				}
			}

			// Above the tighter maximum, the size shrinks by a share of the excess, scaled by 10,
			// frame time and an ease factor taken over the range up to the full maximum.
			if (currentOrthoSize > m_fOrthoSizeMaxMinusTolerance)
			{
				const float cOrthoSizeEaseFactor = 10.0f;
				float finalOrthoSizeToleranceFactor = cOrthoSizeEaseFactor * CUtils.DeltaTime * m_fOrthoSizeBorderToleranceSmoothFactor;
				float orthoDif = currentOrthoSize - m_fOrthoSizeMaxMinusTolerance;
				float orthoDampingFactor = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, currentOrthoSize, m_fOrthoSizeMaxMinusTolerance, m_fOrthoSizeMax - m_fOrthoSizeMaxMinusTolerance, 0.3f);
				currentOrthoSize -= orthoDif * orthoDampingFactor * finalOrthoSizeToleranceFactor;
			}
		}
		
		if (m_bFixScrollActive == true)
		{
			// Fixed scrolling overrides y with the line value at the current x, kept inside the
			// inner band of the vertical limits.
			float fixScrollingYValue = GetFixScrollingVectorFunctionYValue(currentCameraPos.x);
				
			float clampedFixscrollingPosY = CUtils.Clamp(fixScrollingYValue, positionLimitMin_YWithTolerance, positionLimitMax_YWithTolerance);
				
			currentCameraPos.y = clampedFixscrollingPosY;
		}
		
		// Writing the corrected values into the targets as well keeps the next frame's easing from
		// moving the camera back.
		if ((Vector2)transform.position != currentCameraPos)
		{
			transform.position = new Vector3(currentCameraPos.x, currentCameraPos.y, transform.position.z);
			m_vPositionTargetValue = transform.position;
		}

		if (m_instanceUnityCamera.orthographicSize != currentOrthoSize)
		{
			m_instanceUnityCamera.orthographicSize = currentOrthoSize;
			m_fOrthoSizeTargetValue = currentOrthoSize;
		}
	}
	
	protected override
	void UpdateAdjustOrthoSize()
	{
		if (m_instanceUnityCamera == null) { return; }

		float finalOrthoSizeFactor = CUtils.DeltaTime * 60.0f * m_fOrthoSizeSmoothFactor;
		// Each frame the size moves by the remaining difference times an ease factor measured over
		// a range of 100, times frame time, 60 and the smooth factor, and the result is clamped to
		// the size limits.
		float easeAmount = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, m_instanceUnityCamera.orthographicSize, OrthoSizeTargetValue, 100.0f, 0.2f);
		float orthoDif = OrthoSizeTargetValue - m_instanceUnityCamera.orthographicSize;

		float newOrthoSize = CUtils.Clamp(m_instanceUnityCamera.orthographicSize + (orthoDif * easeAmount * finalOrthoSizeFactor), m_fOrthoSizeMin, m_fOrthoSizeMax);
		m_instanceUnityCamera.orthographicSize = newOrthoSize;
	}

	protected override
	void UpdateAdjustPosition()
	{
		// Position eases the same way, using the constant 30 and an ease range of 500 over the
		// remaining distance. The step result passes through ClampTargetCameraPosition, so it
		// stays inside the current limits and on the fixed line when that is active.
		float finalPosSizeFactor = 30.0f * CUtils.DeltaTime * m_fPositionSmoothFactor;

		Vector3 cameraPosDif = PositionTargetValue - transform.position;

		float easeAmount = CUtils.GetEaseFactor(CUtils.EaseType.EaseInQuadratic, 0f, cameraPosDif.magnitude, 500, 0.2f);

		Vector3 newCamPos = transform.position + (cameraPosDif * easeAmount * finalPosSizeFactor);
		newCamPos = ClampTargetCameraPosition(newCamPos);
		transform.position = newCamPos;
	}
	
	protected override 
	Vector3 ClampTargetCameraPosition(Vector3 _newPosition)
	{
		// With fixed scrolling, y comes from the line and is kept within the tolerance band; the
		// outer limits are then applied in all cases, and z is forced to the fixed depth.
		_newPosition.x = CUtils.Clamp(_newPosition.x, m_vPositionLeftBottom.x, m_vPositionRightTop.x);
		
		if (m_bFixScrollActive == true)
		{
			_newPosition.y = GetFixScrollingVectorFunctionYValue(_newPosition.x);
				
			float minCamPosY = m_vPositionLeftBottom.y + m_fPositionBorderTolerance;
			float maxCamPosY = m_vPositionRightTop.y - m_fPositionBorderTolerance;
			_newPosition.y = CUtils.Clamp(_newPosition.y, minCamPosY, maxCamPosY);
		}

		_newPosition.y = CUtils.Clamp(_newPosition.y, m_vPositionLeftBottom.y, m_vPositionRightTop.y);
		
		_newPosition.z = m_fPositionZ;
		
		return _newPosition;
	}

	public float GetFixScrollingVectorFunctionYValue(float _cameraXPos)
	{
 		// Walks along the normalized direction to the given x, where t = (x - left.x) / dir.x
 		// gives y = left.y + t * dir.y. The result is clamped between the two endpoint heights and
 		// then raised by the current size. Example: points (0,0) and (100,50) at x 40 give y 20,
 		// and with size 125 the result is 145.
 		float vecFuncX = (_cameraXPos - m_vFixScrollLeftPosition.x) / m_vFixScrollDirection.x;
		float finalY = m_vFixScrollLeftPosition.y + (vecFuncX * m_vFixScrollDirection.y);

		float higherValuePos = (m_vFixScrollLeftPosition.y > m_vFixScrollRightPosition.y) ? m_vFixScrollLeftPosition.y : m_vFixScrollRightPosition.y;
		float lowerValuePos = (m_vFixScrollLeftPosition.y < m_vFixScrollRightPosition.y) ? m_vFixScrollLeftPosition.y : m_vFixScrollRightPosition.y;
		
		if (finalY > higherValuePos)
		{
			finalY = higherValuePos;
		}
		else if (finalY < lowerValuePos)
		{
			finalY = lowerValuePos;
		}
		finalY += m_instanceUnityCamera.orthographicSize;
		return finalY;
	}
}
