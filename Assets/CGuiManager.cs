/*
 * Tracks per-frame GUI button hover and press state, and converts 1024x768 layout positions for
 * the actual screen aspect. The instance registers itself when added to the master manager. Screen
 * resolution and correction factors are computed only at that moment. Button state is reset on
 * each manager update, and buttons raise it through SetAnyButtonPressed during the frame.
 */
using UnityEngine;

public class CGuiManager :
	CDralaviaManagerBase
{
	// public

	public static CGuiManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	public void SetAnyButtonPressed( CStateObjects.EState _eState )
	{
		// Keeps the highest state reported since the last reset, relying on the enum's numeric
		// order, so one pressed button outweighs any number of hovered ones.
		if( _eState > m_eButtonState )
			m_eButtonState = _eState;
	}

	public bool IsAnyButtonPressed()
	{
		if( m_eButtonState == CStateObjects.EState.STATE_PRESSED )
			return true;
		else
			return false;
	}

	public bool IsAnyButtonOver()
	{
		if( m_eButtonState >= CStateObjects.EState.STATE_OVER )
			return true;
		else
			return false;
	}

	public string GetInfo()
	{
		return "CGuiManager:\n";
	}

	// protected

	private float				 m_fScreenAspect   = 1.0f;
	private Vector3              m_vScreenResolution;
	private Vector3              m_vCorrectionFactor;
	private Vector3              m_vGuiResHalf     = new Vector3( 512.0f, 384.0f, 0.0f );
	private Vector3              m_vGuiResHalfVirt;
	private CStateObjects.EState m_eButtonState;

	private static CGuiManager   m_Instance        = null;

	protected override void OnAddManager()
	{
		m_Instance = this;
		CalculateCorrectionFactors();
	}

	protected override void OnRemoveManager()
	{
		m_Instance = null;
	}

	protected override void OnUpdateManager( float aTimeElapsed )
	{
		m_eButtonState = CStateObjects.EState.STATE_NORMAL;
	}

	private void CalculateCorrectionFactors()
	{
		m_vScreenResolution.x = Screen.width;
		m_vScreenResolution.y = Screen.height;

		float fDesiredAspect          = 4.0f / 3.0f;
		// Example for 1920x1080: the aspect is 1.778, the virtual half width is 384 × 1.778 ≈
		// 682.7, and the horizontal correction is 1.778 / 1.333 ≈ 1.333. At 4:3 both equal the
		// base values.
		m_fScreenAspect               = m_vScreenResolution.x / m_vScreenResolution.y;

		// Position translation
		m_vGuiResHalfVirt = new Vector3( m_vGuiResHalf.y * m_fScreenAspect, m_vGuiResHalf.y, 0.0f );
		// Correction Factor
		float scaleCorrection         = m_fScreenAspect / fDesiredAspect;
		m_vCorrectionFactor.x         = scaleCorrection;
		m_vCorrectionFactor.y         = 1.0f;
	}

	public Vector3 GetTranslatedPosition( Vector3 _vPos )
	{
		Vector3 vPos = new Vector3();

		vPos.y = _vPos.y;
		vPos.z = _vPos.z;

		// Moves a centre-relative x outward by the difference between the virtual and base half
		// widths, keeping elements pinned to their side. At 16:9, 500 becomes 500 − 512 + 682.7 ≈
		// 670.7 and −500 becomes −670.7, while exactly 0 stays centred.
		if( _vPos.x > 0.0f )
		{
			vPos.x = _vPos.x - m_vGuiResHalf.x;
			vPos.x = vPos.x + m_vGuiResHalfVirt.x;
		}
		else if( _vPos.x < 0.0f )
		{
			vPos.x = _vPos.x + m_vGuiResHalf.x;
			vPos.x = vPos.x - m_vGuiResHalfVirt.x;
		}

		return vPos;
	}

	public Vector3 GetVerticalTranslatedPosition( Vector3 _vPos )
	{
		Vector3 vPos = new Vector3();

		vPos.x = _vPos.x;
		vPos.z = _vPos.z;

		// The virtual half height equals the base half height, so with the current values y comes
		// back unchanged.
		if( _vPos.y > 0.0f )
		{
			vPos.y = _vPos.y - m_vGuiResHalf.y;
			vPos.y = vPos.y + m_vGuiResHalfVirt.y;
		}
		else if( _vPos.y < 0.0f )
		{
			vPos.y = _vPos.y + m_vGuiResHalf.y;
			vPos.y = vPos.y - m_vGuiResHalfVirt.y;
		}

		return vPos;
	}

	public Vector3 GuiResHalf
	{
		get
		{
			return m_vGuiResHalf;
		}
	}

	public Vector3 ScreenResolution
	{
		get
		{
			return m_vScreenResolution;
		}
	}

	public Vector3 CorrectionFactor
	{
		get
		{
			return m_vCorrectionFactor;
		}
	}

	public static void ReverseLetterBox( CGuiImage image )
	{
		var imageX = image.m_vSize.x;
		var imageY = image.m_vSize.y;
		float imageAspect = imageX / imageY;

		float screenAspect = Instance.ScreenResolution.x / Instance.ScreenResolution.y;
		// Needs the manager instance to exist. Example: a 1024x576 image on a 4:3 screen gets
		// 1.333 / 1.778 = 0.75, and the branch below multiplies that by 1.778 / 1.333, giving 1.0
		// and a width of 1024. A 4:3 image on a 16:9 screen gets 1.333 and a width of about 1365.
		float aspectCorrection = screenAspect / imageAspect;

		// 無条件だと、4：3の画像での逆レターボックスが出来ず、16：9の画像だと横に伸びる
		// 条件は適当です。
		if( Mathf.Abs(imageAspect - 1.3333f) > 0.01f )
		{
			aspectCorrection *= imageAspect / 1.3333f;
		}

		// through the image's own sprite, plain or sliced
		image.ScaleToHSize( imageX * aspectCorrection );
	}

	// ***********************************
	// Adjusts the camera view to ensure full screening 16:9 is also seen in 3:4, if selected
	// ***********************************
	[System.Obsolete("Functionality moved to CGuiScreen: Tick on \"Do automatic 16:9 / 4:3 adjustment for this camera:\" in its settings")]
	public static void AdjustSceneCam( string sScnName )
	{
		if(sScnName.Length == 0)
			return;

		GameObject sceneObject = GameObject.Find(sScnName);
		if(!sceneObject)
			return;

		Camera cam = sceneObject.GetComponent("Camera") as Camera;
		if(!cam)
			return;

		float aspCorr = Instance.ScreenResolution.x / Instance.ScreenResolution.y;

		if( Mathf.Abs(aspCorr - 1.3333f) > 0.01f )
		{
			// At 16:9 this gives 512 / 1.778 = 288; screens within 0.01 of 4:3 leave the camera
			// untouched.
			cam.orthographicSize = 512/aspCorr;
		}
	}
}
