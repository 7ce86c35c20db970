/*
 * Measures frame rate over a five-second test and turns it into a performance index clamped to a
 * reference value. It then scales particle emission in the current scene's low, normal and high
 * priority effect groups to match. Two indices are kept: the measured CalcPerformanceIndex caps
 * the user-facing CustomPerformanceIndex, and effects are rescaled when the custom index or the
 * scene changes. Each rescale first undoes the old index's factors with reciprocals and then
 * applies the new ones. Separately, a Unity quality level is chosen from the screen size.
 */
using UnityEngine;

public class CSceneManager : CDralaviaManagerBase
{
	private static CSceneManager instance;

	// Currently active scene
	private CSceneControl m_sceneControl;

	//********************************
	// Framerate / Performance
	//********************************
	// Efficiency (fps)
	private float m_FpsLastTestValue = 0;
	/// <summary>
	/// Set by StartDeviceQualityTest and cleared when the test window ends, so frames are counted
	/// only during a test.
	/// </summary>
	private bool m_bFpsCheckActive = false;
	private float m_FpsTimer;
	private int m_FpsCount;

	
	public static CSceneManager Instance
	{
		get
		{
			return instance;
		}
	}

	internal float CalcPerformanceIndex
	{
		get { return m_CalcPerformanceIndex; }
        set
        {
            // The value is clamped to 0..PerformanceIndexRef and stored before the custom index is
            // lowered to it, so the custom setter's own cap reads the new value. For example, a
            // measured 0.8 with custom still at its initial PerformanceIndexRef drops custom to
            // 0.8 and rescales the effects.
            if (value != m_CalcPerformanceIndex)
            {
				if (value > CGameGlobals.PerformanceIndexRef)
				{
					value = CGameGlobals.PerformanceIndexRef;
				}
				if (value < 0.0f)
				{
					value = 0.0f;
				}
                m_CalcPerformanceIndex = value;
				if (CustomPerformanceIndex > m_CalcPerformanceIndex)
				{
					CustomPerformanceIndex = m_CalcPerformanceIndex;
				}
            }
        }
	}
	private float m_CalcPerformanceIndex = CGameGlobals.PerformanceIndexRef;
	public float CustomPerformanceIndex
	{
		get { return m_CustomPerformanceIndex; }
		set
		{
			if (value != m_CustomPerformanceIndex)
			{
				if (value > CGameGlobals.PerformanceIndexRef)
				{
					value = CGameGlobals.PerformanceIndexRef;
				}
				if (value < 0.0f)
				{
					value = 0.0f;
				}
				if (value > CalcPerformanceIndex)
				{
					value = CalcPerformanceIndex;
				}

                // Effects are rescaled before the field is overwritten, so the old index is still
                // available for undoing. The change test above compares the value before clamping.
                EvaluatePerformanceIndex(value, m_CustomPerformanceIndex);
				m_CustomPerformanceIndex = value;
			}
		}
	}
	private float m_CustomPerformanceIndex = CGameGlobals.PerformanceIndexRef;

	public CSceneControl SceneControl
	{
		get
		{
			return  m_sceneControl;
		}
		set
		{
			if (m_sceneControl != value)
			{
				// Undo the scaling on the old scene while the property still returns it, then
				// apply the current custom index to the new scene. Swapping these steps would
				// rescale the wrong scene.
				ResetSceneEffectQuality(CustomPerformanceIndex);
				m_sceneControl = value;
				SetSceneEffectQuality(CustomPerformanceIndex);
			}
		}
	}

	protected override void OnRemoveManager()
	{
		base.OnRemoveManager();
		instance = null;
	}

	protected override void OnAddManager()
	{
		instance = this;
	}

	protected override void OnUpdateManager(float aTimeElapsed)
	{
		if (m_bFpsCheckActive)
		{
			FpsUpdate();
		}
	}

	public void StartDeviceQualityTest()
	{
		StartFpsCheck();
	}

	//***************************************** Private Functions

	private void EvaluatePerformanceIndex(float _newPerformanceIdx, float _oldPerformanceIdx)
	{
		if (_newPerformanceIdx != _oldPerformanceIdx)
		{
			ChangeSceneEffectQuality(_oldPerformanceIdx, _newPerformanceIdx);
		}


	}
	public void AdjustTextureQuality()
	{

		string QualitySetting = "Full Res";

		// Low is tested first because any screen small enough for the low limits also passes the
		// middle ones. With neither, the Unity quality level is left unchanged and Full Res is
		// reported.
		if (CheckLowScreenResolution())
		{
			SetUnityQualityLevel("MobileFast");
			QualitySetting = "Quarter Res";
		}
		else if (CheckMiddleScreenResolution())
		{
			SetUnityQualityLevel("MobileSimple");
			QualitySetting = "Half Res";
		}

		if (CDevManager.Instance != null)
		{
			CDevManager.Instance.ShowOutputText(QualitySetting);
		}
		CDralaviaDebug.Log("Quality Setting: " + QualitySetting);
	}

	// resX, resY is landscape-based (so either iPad or iPhone6+)
	bool CheckScreenResolution(float _ResX, float _ResY)
	{
		float Height;
		float Width;

		bool isWide = true;

		Resolution CurRes = Screen.currentResolution;
		Height = (float)CurRes.height;
		Width = (float)Screen.currentResolution.width;

		if (Height > Width)
		{
			isWide = false; // we're in portrait mode
		}

		// The longer side is compared with _ResX and the shorter with _ResY whatever the
		// orientation, and either side at or below its limit counts. For example, 768x1024
		// portrait against 1400x1100 gives 768 <= 1100, so the result is true.
		if ((isWide && (Height <= _ResY || Width <= _ResX)) ||
			(!isWide && (Width <= _ResY || Height <= _ResX)))
		{
			return true;
		}
		return false;
	}

	bool CheckMiddleScreenResolution()
	{
		// middle res is supposed to be around ipad1 / htc evo. buyt we change it to iPad2 for safety
		if (CheckScreenResolution(1400, 1100))
		{
			return true;
		}
		return false;
	}

	bool CheckLowScreenResolution()
	{
		// low res is around iPhone4
		if (CheckScreenResolution(480, 320))
		{
			return true;
		}
		return false;

	}

	internal void SetUnityQualityLevel(string _level)
	{
		int levelCount = QualitySettings.names.Length;
		// Matches by name only, so an unknown name changes nothing; if names repeat, the last
		// match wins.
		for (int i = 0; i < levelCount; ++i)
		{
			if (QualitySettings.names[i] == _level)
			{
                QualitySettings.SetQualityLevel(i);
			}
		}
	}

	private void FpsUpdate()
	{
		if (m_bFpsCheckActive)
		{
			m_FpsTimer += Time.deltaTime;
			++m_FpsCount;

			// For example, 150 frames in 5.0 s gives 30 fps, which EvaluateFps turns into index
			// 1.0.
			if (m_FpsTimer >= 5.0f)
			{
				m_bFpsCheckActive = false;
				m_FpsLastTestValue = ((float)m_FpsCount / m_FpsTimer);
                
                EvaluateFps(m_FpsLastTestValue);
			}

		}


	}

	private void StartFpsCheck()
	{
		m_bFpsCheckActive = true;
		m_FpsTimer = 0;
		m_FpsCount = 0;
	}

	private void EvaluateFps(float _calcFps)
	{
		// 30 fps maps to 1.0 and 15 fps to 0.5; the CalcPerformanceIndex setter then clamps the
		// result.
		CalcPerformanceIndex = _calcFps / 30.0f;
	}

    /// <summary>
    /// Maps an index to an emission factor per priority. Above PerformanceIndexRef every level gets
    /// 1. At or below PerformanceIndexMin, low gets 0, normal 0.33 and high 0.5. Between the
    /// limits, each level follows a line that reaches 1 at index 1; for example, index 0.5 gives
    /// 0.5, 0.665 and 0.75. An unhandled level keeps 1.
    /// </summary>
    private float GetSceneEffectQualityValue(float _performanceIndex, ScenePrioLevel _prioLevel)
    {
        float res = 1.0f;
        switch (_prioLevel)
        {
            case ScenePrioLevel.Low:
				if (_performanceIndex <= CGameGlobals.PerformanceIndexMin)
				{
					res = 0.0f;
				}
				else if (_performanceIndex > CGameGlobals.PerformanceIndexRef)
                {
                    res = 1.0f;
                }
                else
                {
					res = (1.0f * _performanceIndex + 0.0f);
                }
                break;
            case ScenePrioLevel.Normal:
				if (_performanceIndex <= CGameGlobals.PerformanceIndexMin)
				{
					res = 0.33f;
				}
				else if (_performanceIndex > CGameGlobals.PerformanceIndexRef)
                {
                    res = 1.0f;
                }
                else
                {
					res = (0.67f * _performanceIndex + 0.33f);
                }
                break;
            case ScenePrioLevel.High:
				if (_performanceIndex <= CGameGlobals.PerformanceIndexMin)
				{
					res = 0.5f;
				}
				else if (_performanceIndex > CGameGlobals.PerformanceIndexRef)
                {
                    res = 1.0f;
                }
                else
                {
					res = (0.5f * _performanceIndex + 0.5f);
                }
                break;
        }

        CDralaviaDebug.Log(res + "");
        return res;
    }
	private void ChangeSceneEffectQuality(float _oldPerformanceIndex, float _newPerformanceIndex)
	{
		ResetSceneEffectQuality(_oldPerformanceIndex);
		SetSceneEffectQuality(_newPerformanceIndex);
	}
	private void SetSceneEffectQuality(float _PerformanceIndex)
	{
		// Index 1 is skipped because all three lines give factor 1 there, which changes nothing.
		// Reset skips the same value, so applying and undoing stay paired.
		if (SceneControl != null && _PerformanceIndex != 1)
		{
			float qualityValue = GetSceneEffectQualityValue(_PerformanceIndex, ScenePrioLevel.Low);
			SetScenePrioGroupEffectQuality(SceneControl.LowPrioEffects, qualityValue);

			qualityValue = GetSceneEffectQualityValue(_PerformanceIndex, ScenePrioLevel.Normal);
			SetScenePrioGroupEffectQuality(SceneControl.NormalPrioEffects, qualityValue);

			qualityValue = GetSceneEffectQualityValue(_PerformanceIndex, ScenePrioLevel.High);
			SetScenePrioGroupEffectQuality(SceneControl.HighPrioEffects, qualityValue);
		}
	}
	private void ResetSceneEffectQuality(float _oldPerformanceIndex)
	{
		if (SceneControl != null && _oldPerformanceIndex != 1)
		{
			// The reciprocal undoes the earlier multiply, so 0.665 is undone by about 1.504. A
			// zero factor stays zero, so the group's active state is toggled back.
			float unqualityValue = GetSceneEffectQualityValue(_oldPerformanceIndex, ScenePrioLevel.Low);
			if (unqualityValue <= 0)
			{
				unqualityValue = 0.0f;
			}
			else
			{
				unqualityValue = (1.0f / unqualityValue);
			}
			SetScenePrioGroupEffectQuality(SceneControl.LowPrioEffects, unqualityValue);

			unqualityValue = GetSceneEffectQualityValue(_oldPerformanceIndex, ScenePrioLevel.Normal);
			if (unqualityValue <= 0)
			{
				unqualityValue = 0.0f;
			}
			else
			{
				unqualityValue = (1.0f / unqualityValue);
			}
			SetScenePrioGroupEffectQuality(SceneControl.NormalPrioEffects, unqualityValue);

			unqualityValue = GetSceneEffectQualityValue(_oldPerformanceIndex, ScenePrioLevel.Normal);
			if (unqualityValue <= 0)
			{
				unqualityValue = 0.0f;
			}
			else
			{
				unqualityValue = (1.0f / unqualityValue);
			}
			unqualityValue = (1.0f / GetSceneEffectQualityValue(_oldPerformanceIndex, ScenePrioLevel.High));
			SetScenePrioGroupEffectQuality(SceneControl.HighPrioEffects, unqualityValue);
		}
	}

    /// <summary>
    /// Positive factors multiply emission, so repeated calls compound and must be undone with the
    /// reciprocal. A factor of zero or below flips each object's active state, so a second such
    /// call restores it. ParticleSystem and ParticleEmitter components on the same object are both
    /// handled.
    /// </summary>
    private void SetScenePrioGroupEffectQuality(GameObject[] _group, float _qualityValue)
    {
        for (int i = 0; i < _group.Length; i++)
        {
            ParticleSystem particleSys = _group[i].GetComponent<ParticleSystem>();
            if (particleSys != null)
            {
                if (_qualityValue > 0)
                {
                    particleSys.emissionRate *= _qualityValue;
                }
                else
                {
                    if (particleSys.gameObject.active)
                    {
                        particleSys.gameObject.active = false;
                    }
                    else
                    {
                        particleSys.gameObject.active = true;
                    }
                }
            }
            ParticleEmitter particleEm = _group[i].GetComponent<ParticleEmitter>();
            if (particleEm != null)
            {
                if (_qualityValue > 0)
                {
					particleEm.minEmission *= _qualityValue;
					particleEm.maxEmission *= _qualityValue;
                }
                else
                {
                    if (particleEm.gameObject.active)
                    {
                        particleEm.gameObject.active = false;
                    }
                    else
                    {
                        particleEm.gameObject.active = true;
                    }
				}
            }
        }
    }
}
