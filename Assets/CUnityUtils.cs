using UnityEngine;

/// <summary>
/// Helpers for GameObjects, layers, sprites, cameras and input.
/// </summary>
public static class CUnityUtils
{
	/// <summary>
	/// The object of that name: aRoot itself or one below it, at any depth (depth first); null if
	/// there is none.
	/// </summary>
	public static GameObject FindGameObject(GameObject aRoot, string aName)
	{
		if (aRoot == null)
		{
			return null;
		}
		if (aRoot.name == aName)
		{
			return aRoot;
		}
		foreach (Transform child in aRoot.transform)
		{
			GameObject found = FindGameObject(child.gameObject, aName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// As FindGameObject, but a name that only starts with aName matches too (e.g. a copy named
	/// "PromoPlane(Clone)").
	/// </summary>
	public static GameObject FindGameObjectRelaxed(GameObject aRoot, string aName)
	{
		GameObject found = FindGameObject(aRoot, aName);
		if (found != null || aRoot == null)
		{
			return found;
		}
		if (aRoot.name.StartsWith(aName))
		{
			return aRoot;
		}
		foreach (Transform child in aRoot.transform)
		{
			found = FindGameObjectRelaxed(child.gameObject, aName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// the component T on the object of that name below aRoot; null if either is missing
	public static T FindScript<T>(this GameObject aRoot, string aName) where T : Component
	{
		GameObject found = FindGameObject(aRoot, aName);
		if (found == null)
		{
			return null;
		}
		return found.GetComponent<T>();
	}

	public static void SetLayerRecursive(GameObject aObject, int aLayer)
	{
		aObject.layer = aLayer;
		foreach (Transform child in aObject.transform)
		{
			SetLayerRecursive(child.gameObject, aLayer);
		}
	}

	// tints every sprite of the object and below
	public static void SetGameObjectSpritesColor(GameObject aObject, Color aColor)
	{
		foreach (tk2dBaseSprite sprite in aObject.GetComponentsInChildren<tk2dBaseSprite>())
		{
			sprite.color = aColor;
		}
	}

	// switches the sprite to the one of that name in its collection; false if there is none
	public static bool ChangeSpriteSameCollection(tk2dBaseSprite aSprite, string aSpriteName)
	{
		if (aSprite == null)
		{
			return false;
		}
		return aSprite.SetSprite(aSpriteName);
	}

	/// <summary>
	/// Makes the main camera: an orthographic camera tagged MainCamera at z = aPositionZ.
	/// </summary>
	public static Camera CreateOrthoMainCamera(string aName, float aOrthoSize, float aPositionZ)
	{
		GameObject cameraObject = new GameObject(aName);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0.0f, 0.0f, aPositionZ);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = aOrthoSize;
		return camera;
	}

	// a screen position in the world of the main camera
	public static Vector3 GetInputPosInWorldspace(Vector2 aScreenPos)
	{
		return GetInputPosInWorldspace(aScreenPos, Camera.mainCamera);
	}

	public static Vector3 GetInputPosInWorldspace(Vector2 aScreenPos, Camera aCamera)
	{
		return aCamera.ScreenToWorldPoint(new Vector3(aScreenPos.x, aScreenPos.y, 0.0f));
	}

	// the mouse position divided by the screen height: the height is 1, whatever the resolution
	public static Vector3 GetMousePosNormalized()
	{
		return Input.mousePosition / Screen.height;
	}

	/// <summary>
	/// Whether the screen position, seen through aCamera, lies on the box collider of aTransform
	/// (x and y; a 2D test).
	/// </summary>
	public static bool HitTest(Transform aTransform, Vector2 aScreenPos, Camera aCamera)
	{
		BoxCollider box = aTransform.GetComponent<BoxCollider>();
		if (box == null || aCamera == null)
		{
			return false;
		}
		Vector3 local = aTransform.InverseTransformPoint(GetInputPosInWorldspace(aScreenPos, aCamera)) - box.center;
		return Mathf.Abs(local.x) <= box.extents.x && Mathf.Abs(local.y) <= box.extents.y;
	}

	// the longest time a particle system of the object or below runs: its duration and the life of its last particles
	public static float ParticleGetTotalLifeTime(GameObject aObject)
	{
		float lifeTime = 0.0f;
		foreach (ParticleSystem particles in aObject.GetComponentsInChildren<ParticleSystem>())
		{
			lifeTime = Mathf.Max(lifeTime, particles.duration + particles.startLifetime);
		}
		return lifeTime;
	}

	public static void ApplicationQuit()
	{
		Application.Quit();
	}
}
