// Stands in for the Unity engine: UnityEngine.GameObject, a named, layered, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_Active = true;
		[NonSerialized] internal bool m_DontDestroyOnLoad;
		[NonSerialized] internal bool m_IsTemplate;
		[NonSerialized] internal long m_Serial;
		[NonSerialized] Transform m_Transform;

		/// <summary>
		/// Any int is kept here. Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is kept here. Unity rejects a tag that is not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_IsTemplate = Runtime.s_TemplateDepth > 0;
			m_Transform = (Transform)AddComponentRaw(typeof(Transform));
			Runtime.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.gameObject.m_Active)
						return false;
				return true;
			}
		}

		// Unity 3 style: reads whether the object is active in the scene, sets this object only
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			bool wasActive = activeInHierarchy;
			m_Active = value;
			Runtime.ActiveChanged(this, wasActive);
		}

		public void SetActiveRecursively(bool state)
		{
			bool wasActive = activeInHierarchy;
			SetFlagRecursively(m_Transform, state);
			Runtime.ActiveChanged(this, wasActive);
		}

		static void SetFlagRecursively(Transform t, bool state)
		{
			t.gameObject.m_Active = state;
			foreach (Transform child in t.m_Children)
				SetFlagRecursively(child, state);
		}

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			string path = name.TrimStart('/');
			string first = path;
			string rest = null;
			int slash = path.IndexOf('/');
			if (slash >= 0)
			{
				first = path.Substring(0, slash);
				rest = path.Substring(slash + 1);
			}
			foreach (GameObject go in Runtime.SceneObjects())
			{
				if (go.name != first || !go.activeInHierarchy)
					continue;
				if (rest == null)
				{
					if (name.StartsWith("/") && (object)go.m_Transform.m_Parent != null)
						continue;
					return go;
				}
				Transform found = go.m_Transform.Find(rest);
				if ((object)found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}


		internal Component AddComponentRaw(Type type)
		{
			GameObject previous = Component.s_Adding;
			Component.s_Adding = this;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				Component.s_Adding = previous;
			}
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) && (object)m_Transform != null)
				return null;
			Component c = AddComponentRaw(componentType);
			Runtime.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed)
					continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type)
						return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(m_Transform, typeof(T), includeInactive, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = (T)(object)list[i];
			return result;
		}

		internal static void CollectInChildren(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			foreach (Transform child in t.m_Children.ToArray())
				CollectInChildren(child, type, includeInactive, list);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Runtime.SendMessage(this, methodName, value, options); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
