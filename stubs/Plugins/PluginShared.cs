// Stands in for the shared code of the mobile plug-in suite that the Facebook, analytics, billing and
// game-services stand-ins sit beside: manager base, Facebook Graph client, JSON writer for log text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Base of the plug-ins' event managers.
	/// </summary>
	public class AbstractManager : MonoBehaviour
	{
	}

	public enum HTTPVerb
	{
		GET,
		POST,
		PUT
	}

	/// <summary>
	/// Facebook Graph API client. Nobody is signed in, so every request ends with an error (from the frame loop).
	/// </summary>
	public class Facebook
	{
		private static Facebook s_Instance;

		public static Facebook instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new Facebook();
				return s_Instance;
			}
		}

		/// <summary>
		/// completionHandler(error, result).
		/// </summary>
		public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			Debug.Log("Facebook graph request " + verb + " " + path + ": not signed in");
			if (completionHandler != null)
				CPluginCallbacks.Post(() => completionHandler("not signed in", null));
		}
	}

	/// <summary>
	/// Writes objects as JSON text (for logs): null, strings, numbers, bools, dictionaries, lists, and other
	/// objects by their public properties.
	/// </summary>
	public static class Json
	{
		public static string encode(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		private static void Write(StringBuilder sb, object obj)
		{
			if (obj == null)
			{
				sb.Append("null");
			}
			else if (obj is string || obj is char || obj is Enum)
			{
				sb.Append('"');
				foreach (char c in obj.ToString())
				{
					if (c == '"' || c == '\\')
						sb.Append('\\').Append(c);
					else if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
				}
				sb.Append('"');
			}
			else if (obj is bool)
			{
				sb.Append((bool)obj ? "true" : "false");
			}
			else if (obj is IConvertible)
			{
				sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
			}
			else if (obj is IDictionary)
			{
				string sep = string.Empty;
				sb.Append('{');
				foreach (DictionaryEntry e in (IDictionary)obj)
				{
					sb.Append(sep);
					Write(sb, e.Key.ToString());
					sb.Append(':');
					Write(sb, e.Value);
					sep = ",";
				}
				sb.Append('}');
			}
			else if (obj is IEnumerable)
			{
				string sep = string.Empty;
				sb.Append('[');
				foreach (object o in (IEnumerable)obj)
				{
					sb.Append(sep);
					Write(sb, o);
					sep = ",";
				}
				sb.Append(']');
			}
			else
			{
				string sep = string.Empty;
				sb.Append('{');
				foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (p.GetIndexParameters().Length > 0)
						continue;
					sb.Append(sep);
					Write(sb, p.Name);
					sb.Append(':');
					Write(sb, p.GetValue(obj, null));
					sep = ",";
				}
				sb.Append('}');
			}
		}
	}

	public static class JsonExtensions
	{
		public static string toJson(this IDictionary obj)
		{
			return Json.encode(obj);
		}
	}
}
