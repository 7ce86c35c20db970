using UnityEngine;

// builds GUI objects in code, for screens that no scene holds (error box, frame-rate text)
public static class CGuiCreator
{
	// layer of the screens built here
	private const int GUI_LAYER = 31;

	// a screen root with its orthographic camera (384 = half of the 768 high layout) and the root element "GuiNull"
	public static GameObject CreateGuiScreen(GameObject _Parent)
	{
		GameObject lScreen = CreateObject("GuiScreen", _Parent);
		lScreen.layer = GUI_LAYER;
		// in front of the elements, which lie at z = 0
		lScreen.transform.position = new Vector3(0.0f, 0.0f, -10.0f);

		Camera lCamera = lScreen.AddComponent<Camera>();
		lCamera.orthographic = true;
		lCamera.orthographicSize = 384;
		lCamera.cullingMask = 1 << GUI_LAYER;
		lCamera.clearFlags = CameraClearFlags.Depth;
		lScreen.AddComponent<CGuiScreen>();

		CreateObject("GuiNull", lScreen).AddComponent<CGuiElement>();
		return lScreen;
	}

	// a text box drawn by a text mesh; the caller sets its font
	public static GameObject CreateGuiTextBox(GameObject _Parent)
	{
		GameObject lTextBox = CreateObject("GuiTextBox", _Parent);
		lTextBox.AddComponent<tk2dTextMesh>();
		lTextBox.AddComponent<CGuiTextBox>();
		return lTextBox;
	}

	private static GameObject CreateObject(string _Name, GameObject _Parent)
	{
		GameObject lObject = new GameObject(_Name);
		if(_Parent != null)
		{
			lObject.transform.parent = _Parent.transform;
			lObject.layer = _Parent.layer;
		}
		return lObject;
	}
}
