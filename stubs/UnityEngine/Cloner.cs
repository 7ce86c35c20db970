// Stands in for the Unity engine: Instantiate's copy of a GameObject hierarchy with its components' serialized fields.
#pragma warning disable SYSLIB0050 // field and type serialization flags are what Instantiate copies by
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object s_Skip = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if ((object)go == null && (object)component == null)
				return CloneAsset(original);
			GameObject source = (object)go != null ? go : component.gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			int building = Runtime.s_BuildDepth;
			Runtime.s_BuildDepth = building + 1;
			GameObject copy;
			try
			{
				copy = CopyObjects(source.transform, null, map).gameObject;
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component from = pair.Key as Component;
					if ((object)from != null)
						CopyState(from, (Component)pair.Value, map);
				}
			}
			finally
			{
				Runtime.s_BuildDepth = building;
			}
			Transform t = copy.transform;
			t.localPosition = position.HasValue ? position.Value : source.transform.position;
			t.localRotation = rotation.HasValue ? rotation.Value : source.transform.rotation;
			t.localScale = source.transform.localScale;
			if (Runtime.s_BuildDepth == 0 && !copy.m_IsTemplate)
				Runtime.WakeHierarchy(t);
			return (object)go != null ? (Object)copy : map[component];
		}

		/// <summary>
		/// Assets other than Material and TextAsset are made with their parameterless constructor,
		/// so none of the original's fields reach the copy, unlike Unity, whose Instantiate copies
		/// an asset's serialized data, such as a ScriptableObject's fields.
		/// </summary>
		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, AssetArguments(original), null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static object[] AssetArguments(Object original)
		{
			if (original is Material)
				return new object[] { original };
			if (original is TextAsset)
				return new object[] { ((TextAsset)original).bytes };
			return null;
		}

		static Transform CopyObjects(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject to = new GameObject(from.name);
			to.layer = from.layer;
			to.tag = from.tag;
			to.m_Active = from.m_Active;
			map[from] = to;
			map[source] = to.transform;
			if ((object)parent != null)
			{
				to.transform.m_Parent = parent;
				parent.m_Children.Add(to.transform);
				to.transform.localPosition = source.localPosition;
				to.transform.localRotation = source.localRotation;
				to.transform.localScale = source.localScale;
			}
			foreach (Component c in from.m_Components)
				if (!(c is Transform) && !c.m_Destroyed)
					map[c] = to.AddComponentRaw(c.GetType());
			foreach (Transform child in source.m_Children)
				if (!child.m_Destroyed)
					CopyObjects(child, to.transform, map);
			return to.transform;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyState(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform)
				return;
			Behaviour b = from as Behaviour;
			if ((object)b != null)
				((Behaviour)to).EnabledRaw = b.EnabledRaw;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyFields(t, from, to, map, 0);
		}

		static void CopyFields(Type t, object from, object to, Dictionary<Object, Object> map, int depth)
		{
			bool engine = IsEngineType(t);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
					continue;
				if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
					continue;
				object value = CopyValue(f.GetValue(from), f.FieldType, map, depth);
				if (value != s_Skip)
					f.SetValue(to, value);
			}
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return typeof(Object).IsAssignableFrom(type) || type.IsArray || type == typeof(string) ? null : s_Skip;
			Object unityObject = value as Object;
			if ((object)unityObject != null)
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType)
				return value;
			if (depth > 7)
				return s_Skip;
			if (vt.IsArray && vt.GetArrayRank() == 1)
			{
				Array source = (Array)value;
				Type element = vt.GetElementType();
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item = CopyValue(source.GetValue(i), element, map, depth + 1);
					if (item == s_Skip)
						return s_Skip;
					copy.SetValue(item, i);
				}
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = vt.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
				{
					object itemCopy = CopyValue(item, element, map, depth + 1);
					if (itemCopy == s_Skip)
						return s_Skip;
					copy.Add(itemCopy);
				}
				return copy;
			}
			if (IsPlainSerializable(vt))
			{
				object copy = Activator.CreateInstance(vt, true);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
					CopyFields(t, value, copy, map, depth + 1);
				return copy;
			}
			return s_Skip;
		}

		// a [Serializable] class of the project's own (not the base library's, not a delegate)
		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
	}
}
