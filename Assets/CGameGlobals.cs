using UnityEngine;

/// <summary>
/// Globals of the project.
/// </summary>
public class CGameGlobals : CGlobalsBase
{
	// performance index of a device that reaches the full frame rate: full quality
	public const float PerformanceIndexRef = 1.0f;
	// at or below this index the low priority effects are off
	public const float PerformanceIndexMin = 0.5f;
	// scroll speed per unit of device tilt
	public static float InputAccelerationScrollCalcFaktor = 10.0f;

	public static float screenAspectRatio
	{
		get
		{
			return (float)Screen.width / Screen.height;
		}
	}
}
