// Stands in for the Unity engine: the player loop behind the stand-in (objects, life cycle messages, scenes, destroys, delayed calls, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the engine loop: each Frame applies pending scene loads (loading scene 0 additively
	/// when none has loaded), advances Time and Input, sends Start then Update to running
	/// behaviours, fires due Invoke calls, steps coroutines, ticks Animations, sends LateUpdate and
	/// ends with deferred destroys. Objects live in one registry; Awake and OnEnable go out when a
	/// live, active component appears or its hierarchy activates, while scene building and prefab
	/// templates hold them back through the depth counters. Reset tears everything down and clears
	/// every cache.
	/// </summary>
	internal static class Runtime
	{
		internal const float c_Step = 1f / 30f;

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static long s_Serial;
		internal static int s_TemplateDepth;
		internal static int s_BuildDepth;

		class SceneEntry
		{
			public int m_Index;
			public string m_Name;
			public Action m_Build;
		}

		class LoadRequest
		{
			public SceneEntry m_Scene;
			public bool m_Additive;
		}

		class InvokeEntry
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Time;
		}

		static List<SceneEntry> s_Scenes = new List<SceneEntry>();
		static List<LoadRequest> s_Loads = new List<LoadRequest>();
		static List<Object> s_Destroys = new List<Object>();
		static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static bool s_AnyLevelLoaded;
		static bool s_Loading;
		// an unload of unused assets runs until the next frame, and counts as loading as a level load does
		internal static bool s_Unloading;
		internal static int s_LoadedLevel;

		// --- objects ---

		internal static void Register(GameObject go)
		{
			go.m_Serial = ++s_Serial;
			s_Objects.Add(go);
		}

		internal static GameObject[] SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && !go.m_IsTemplate)
					list.Add(go);
			return list.ToArray();
		}

		internal static List<Object> FindObjects(Type type, bool all)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || (!all && (go.m_IsTemplate || !go.activeInHierarchy)))
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						result.Add(c);
			}
			return result;
		}

		static bool Live(GameObject go)
		{
			return !go.m_IsTemplate && s_BuildDepth == 0;
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.m_GameObject;
			if (Live(go) && go.activeInHierarchy)
				Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.m_Awoken && !c.m_Destroyed)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour)
					SendToBehaviour((MonoBehaviour)c, "Awake", null);
				else
					Guard(c.EngineAwake);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.m_Destroyed && mb.enabled && !mb.m_EnableSent && mb.gameObject.activeInHierarchy)
			{
				mb.m_EnableSent = true;
				SendToBehaviour(mb, "OnEnable", null);
			}
		}

		internal static void WakeHierarchy(Transform t)
		{
			if (!t.gameObject.activeInHierarchy || t.m_Destroyed)
				return;
			foreach (Component c in t.gameObject.m_Components.ToArray())
				Wake(c);
			foreach (Transform child in t.m_Children.ToArray())
				WakeHierarchy(child);
		}

		static void DisableHierarchy(Transform t)
		{
			foreach (Component c in t.gameObject.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_EnableSent)
				{
					mb.m_EnableSent = false;
					SendToBehaviour(mb, "OnDisable", null);
				}
			}
			foreach (Transform child in t.m_Children.ToArray())
				DisableHierarchy(child);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!Live(go) || go.m_Destroyed)
				return;
			bool isActive = go.activeInHierarchy;
			if (isActive && !wasActive)
				WakeHierarchy(go.transform);
			else if (!isActive && wasActive)
				DisableHierarchy(go.transform);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || !Live(mb.gameObject) || !mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled && !mb.m_EnableSent)
			{
				mb.m_EnableSent = true;
				SendToBehaviour(mb, "OnEnable", null);
			}
			else if (!mb.enabled && mb.m_EnableSent)
			{
				mb.m_EnableSent = false;
				SendToBehaviour(mb, "OnDisable", null);
			}
		}

		// --- messages ---

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			MethodInfo noArgument = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int count = m.GetParameters().Length;
					if (count == 1 && withArgument && found == null)
						found = m;
					else if (count == 0 && noArgument == null)
						noArgument = m;
				}
				if (found != null)
					break;
			}
			if (found == null)
				found = noArgument;
			s_Methods[key] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object value)
		{
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new object[] { value == null && p.IsValueType ? Activator.CreateInstance(p) : value };
			}
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static bool SendToBehaviour(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value != null);
			if (m == null)
				return false;
			IEnumerator routine = Call(mb, m, value) as IEnumerator;
			if (routine != null)
				StartCoroutine(mb, routine);
			return true;
		}

		internal static object CallMethod(MonoBehaviour mb, string name, object value, bool logMissing)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value != null);
			if (m == null)
			{
				if (logMissing)
					Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist.");
				return null;
			}
			return Call(mb, m, value);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
					received |= SendToBehaviour(mb, name, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || go.m_IsTemplate)
					continue;
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour && !c.m_Destroyed)
						list.Add((MonoBehaviour)c);
			}
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void SendToAll(string name, object value)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.m_Destroyed && mb.m_Awoken)
					SendToBehaviour(mb, name, value);
		}

		// --- destroy ---

		// at the end of the frame
		internal static void Destroy(Object obj)
		{
			if (!Object.IsNull(obj))
				s_Destroys.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if ((object)go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go.transform, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						BeforeDestroy(c);
				Transform parent = go.transform.m_Parent;
				if ((object)parent != null)
					parent.m_Children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
			}
			else if ((object)component != null)
			{
				// Destroying a Transform is silently ignored here, where Unity logs an error
				// instead.
				if (component is Transform)
					return;
				BeforeDestroy(component);
				component.m_Destroyed = true;
				component.m_GameObject.m_Components.Remove(component);
			}
			else
				obj.m_Destroyed = true;
		}

		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform child in t.m_Children)
				Collect(child, all);
		}

		static void BeforeDestroy(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || !mb.m_Awoken)
				return;
			if (mb.m_EnableSent)
			{
				mb.m_EnableSent = false;
				SendToBehaviour(mb, "OnDisable", null);
			}
			SendToBehaviour(mb, "OnDestroy", null);
		}

		static void ProcessDestroys()
		{
			Object[] due = s_Destroys.ToArray();
			s_Destroys.Clear();
			foreach (Object obj in due)
				DestroyNow(obj);
		}

		// --- scenes ---

		internal static void RegisterScene(int index, string name, Action build)
		{
			SceneEntry e = new SceneEntry();
			e.m_Index = index;
			e.m_Name = name;
			e.m_Build = build;
			s_Scenes.RemoveAll(s => index >= 0 ? s.m_Index == index : (s.m_Index < 0 && s.m_Name == name));
			s_Scenes.Add(e);
		}

		static SceneEntry FindScene(int index, string name)
		{
			foreach (SceneEntry e in s_Scenes)
				if (name == null ? e.m_Index == index && index >= 0 : e.m_Name == name)
					return e;
			return null;
		}

		internal static void RequestLoad(int index, string name, bool additive)
		{
			SceneEntry e = FindScene(index, name);
			if (e == null)
			{
				Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			LoadRequest r = new LoadRequest();
			r.m_Scene = e;
			r.m_Additive = additive;
			s_Loads.Add(r);
		}

		internal static bool IsLoading { get { return s_Loads.Count > 0 || s_Loading || s_Unloading; } }

		static void ProcessLoads()
		{
			s_Unloading = false;
			if (!s_AnyLevelLoaded && s_Loads.Count == 0)
			{
				SceneEntry first = FindScene(0, null);
				if (first != null)
				{
					LoadRequest r = new LoadRequest();
					r.m_Scene = first;
					r.m_Additive = true;
					s_Loads.Add(r);
				}
			}
			while (s_Loads.Count > 0)
			{
				LoadRequest r = s_Loads[0];
				s_Loads.RemoveAt(0);
				s_Loading = true;
				if (!r.m_Additive)
				{
					foreach (GameObject go in SceneObjects())
						if ((object)go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
							DestroyNow(go);
				}
				if (!r.m_Additive || !s_AnyLevelLoaded)
					s_LoadedLevel = r.m_Scene.m_Index;
				s_AnyLevelLoaded = true;
				s_BuildDepth++;
				try
				{
					r.m_Scene.m_Build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				finally
				{
					s_BuildDepth--;
				}
				foreach (GameObject go in SceneObjects())
					if ((object)go.transform.m_Parent == null)
						WakeHierarchy(go.transform);
				s_Loading = false;
				SendToAll("OnLevelWasLoaded", s_LoadedLevel);
			}
		}

		// --- prefabs ---

		internal static GameObject LoadPrefab(string path)
		{
			GameObject template;
			if (s_Prefabs.TryGetValue(path, out template) && !template.m_Destroyed)
				return template;
			Func<GameObject> build;
			if (!s_PrefabBuilders.TryGetValue(path, out build))
				return null;
			s_TemplateDepth++;
			try
			{
				template = build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				template = null;
			}
			finally
			{
				s_TemplateDepth--;
			}
			if ((object)template != null)
				s_Prefabs[path] = template;
			return template;
		}

		// --- delayed calls and coroutines ---

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			InvokeEntry e = new InvokeEntry();
			e.m_Owner = owner;
			e.m_Method = method;
			e.m_Time = Time.s_Time + delay;
			s_Invokes.Add(e);
		}

		static void ProcessInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.m_Owner.m_Destroyed)
				{
					s_Invokes.Remove(e);
					continue;
				}
				if (e.m_Time > Time.s_Time + 1e-4f || !e.m_Owner.gameObject.activeInHierarchy)
					continue;
				s_Invokes.Remove(e);
				CallMethod(e.m_Owner, e.m_Method, null, true);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				c.m_Done = true;
				s_Coroutines.Remove(c);
				return;
			}
			c.m_Wait = c.m_Routine.Current;
			c.m_WaitFrame = Time.s_FrameCount;
			WaitForSeconds w = c.m_Wait as WaitForSeconds;
			if (w != null)
				c.m_WaitUntil = Time.s_Time + w.m_Seconds;
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_Wait is WaitForSeconds)
				return Time.s_Time + 1e-4f >= c.m_WaitUntil;
			if (c.m_Wait is Coroutine)
				return ((Coroutine)c.m_Wait).m_Done;
			if (c.m_Wait is WWW)
				return ((WWW)c.m_Wait).isDone;
			// Any other yielded value, such as an AsyncOperation, resumes on the next frame, where
			// Unity waits until the operation is done.
			return Time.s_FrameCount > c.m_WaitFrame;
		}

		static void ProcessCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy)
				{
					c.m_Done = true;
					s_Coroutines.Remove(c);
					continue;
				}
				if (Ready(c))
					Step(c);
			}
		}

		// --- the frame ---

		internal static void Frame()
		{
			ProcessLoads();
			Time.Advance();
			Input.NextFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (Runs(mb) && !mb.m_Started)
				{
					mb.m_Started = true;
					SendToBehaviour(mb, "Start", null);
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && mb.m_Started)
					SendToBehaviour(mb, "Update", null);
			ProcessInvokes();
			ProcessCoroutines();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Animation a in go.GetComponents<Animation>())
						if (a.enabled)
							a.Tick(Time.deltaTime);
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && mb.m_Started)
					SendToBehaviour(mb, "LateUpdate", null);
			ProcessDestroys();
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null)
					DestroyNow(go);
			s_Objects.Clear();
			s_Scenes.Clear();
			s_Loads.Clear();
			s_Unloading = false;
			s_Destroys.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_PrefabBuilders.Clear();
			s_Prefabs.Clear();
			s_AnyLevelLoaded = false;
			s_Loading = false;
			s_LoadedLevel = 0;
			s_TemplateDepth = 0;
			s_BuildDepth = 0;
			Resources.ClearCache();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}
	}
}
