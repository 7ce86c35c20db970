using System.Collections.Generic;
using UnityEngine;

// the component on the root of a GUI scene, beside the scene's orthographic camera: it updates the
// scene's CGuiElements for the logic that owns it and hands their callbacks on to that logic
public class CGuiScreen : CGuiCallbackReceiver
{
	// automatic 16:9 / 4:3 adjustment for this camera: the 1024 wide layout fills the screen's width
	public bool		DoCamAdjustment = false;

	private Camera	m_GuiCamera = null;

	public Camera GuiCamera
	{
		get
		{
			if(m_GuiCamera == null)
			{
				m_GuiCamera = GetComponent<Camera>();
			}
			return m_GuiCamera;
		}
	}

	// the layer that the camera renders; the screen's objects lie on it
	public int Layer
	{
		get { return gameObject.layer; }
	}

	// input on/off for the whole screen
	public void Enabled(bool _bEnabled)
	{
		foreach(CGuiElement lElement in GetTopElements())
		{
			lElement.Enabled = _bEnabled;
		}
	}

	// shows/hides the whole screen
	public void RenderActive(bool _bRenderActive)
	{
		foreach(CGuiElement lElement in GetTopElements())
		{
			lElement.RenderActive = _bRenderActive;
		}
	}

	// the elements update their children themselves
	public void ScreenUpdate()
	{
		foreach(CGuiElement lElement in GetTopElements())
		{
			lElement.ScreenUpdate();
		}
	}

	// commits the button states and passes the enable/render flags down
	public void ScreenPostUpdate()
	{
		foreach(CGuiElement lElement in GetTopElements())
		{
			lElement.ScreenPostUpdate(null);
		}
	}

	void Start()
	{
		if(DoCamAdjustment && GuiCamera != null)
		{
			float fAspect = (float)Screen.width / Screen.height;
			if(Mathf.Abs(fAspect - 1.3333f) > 0.01f)
			{
				GuiCamera.orthographicSize = 512 / fAspect;
			}
		}
		AttachToLogic();
	}

	// the owner is the logic that holds the screen already (one that built it in code) or the one whose
	// Scene is named like the screen; a screen of no logic goes to CScreenManager
	private void AttachToLogic()
	{
		CLogicGui lLogic = null;
		if(CLogicManager.Instance != null)
		{
			foreach(CLogicGui lLogicGui in CLogicManager.Instance.GetLogics<CLogicGui>())
			{
				if(lLogicGui.GuiScreens.Contains(this))
				{
					lLogic = lLogicGui;
					break;
				}
			}
			if(lLogic == null)
			{
				lLogic = CLogicManager.Instance.GetLogicBySceneName<CLogicGui>(gameObject.name);
				if(lLogic != null)
				{
					lLogic.AddScreen(this);
				}
			}
		}

		if(lLogic != null)
		{
			GuiCallbackReceiver = lLogic;
		}
		else if(CScreenManager.Instance != null)
		{
			CScreenManager.Instance.AddScreen(this);
		}
	}

	// the elements that have no element above them
	private List<CGuiElement> GetTopElements()
	{
		List<CGuiElement> lElements = new List<CGuiElement>();
		foreach(CGuiElement lElement in GetComponentsInChildren<CGuiElement>())
		{
			if(lElement.Parent == null)
			{
				lElements.Add(lElement);
			}
		}
		return lElements;
	}
}
