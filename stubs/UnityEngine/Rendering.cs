// Stands in for the Unity engine: cameras (with working orthographic screen/world mapping), renderers, materials, textures, GUI text, GL and gizmos as plain state.

namespace UnityEngine
{
	/// <summary>
	/// Holds camera, renderer, material, texture and GUI state as plain fields; only the camera's
	/// screen and world mapping computes anything, from rect, Screen size and orthographicSize.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		Matrix4x4 m_Projection = Matrix4x4.identity;

		// the enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Object o in Runtime.FindObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		// set only while a camera renders, which the stand-in never does
		public static Camera current { get { return null; } }

		Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		float aspect { get { return pixelRect.height == 0f ? 1f : pixelRect.width / pixelRect.height; } }


		public Matrix4x4 projectionMatrix
		{
			get { return m_Projection; }
			set { m_Projection = value; }
		}

		public void ResetProjectionMatrix() { m_Projection = Matrix4x4.identity; }
		public void ResetWorldToCameraMatrix() { }

		// screen pixels (origin bottom left, z = distance in front of the camera) to world space, as an orthographic camera sees it
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float nx = p.width == 0f ? 0f : (position.x - p.x) / p.width * 2f - 1f;
			float ny = p.height == 0f ? 0f : (position.y - p.y) / p.height * 2f - 1f;
			Vector3 local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect p = pixelRect;
			float nx = orthographicSize == 0f ? 0f : local.x / (orthographicSize * aspect);
			float ny = orthographicSize == 0f ? 0f : local.y / orthographicSize;
			return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, local.z);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;

		public Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}

		public Material(string contents)
		{
			name = contents;
		}
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		public TextureFormat format;
		byte[] m_Data;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			this.format = format;
		}

		// keeps the file; a PNG gives its size from its header
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
				return false;
			m_Data = data;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		public void Compress(bool highQuality) { }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public sealed class GUIText : Behaviour
	{
		public string text = "";
		public TextAnchor anchor;
		public Material material;
		public Color color = Color.white;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public Vector3 extents
		{
			get { return size * 0.5f; }
			set { size = value * 2f; }
		}
	}
}
