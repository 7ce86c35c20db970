using UnityEngine;

// marks an element placed in the 4:3 (1024x768) layout; CGuiElement.Start moves it once to the real screen edge
public class CGuiPositionAdjComponent : MonoBehaviour
{
	public Vector3 Init(Vector3 _vPos)
	{
		if(CGuiManager.Instance != null)
		{
			return CGuiManager.Instance.GetTranslatedPosition(_vPos);
		}
		return _vPos;
	}
}
