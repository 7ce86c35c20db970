// Stands in for the object node of the JSON library that JSONArray.cs (Assets/SimpleJSON) belongs to.
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
	/// <summary>
	/// JSON object: keys in the order they were first set. Reading a missing key gives a lazy node
	/// that creates the entry only when something is assigned into it.
	/// </summary>
	public class JSONClass : JSONNode
	{
		private List<string> m_Keys = new List<string>();
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				if (aKey != null && m_Dict.TryGetValue(aKey, out node))
					return node;
				return new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override int Count
		{
			get { return m_Keys.Count; }
		}

		public override IEnumerable<string> Keys
		{
			get { return m_Keys.ToArray(); }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (!m_Dict.ContainsKey(aKey))
				m_Keys.Add(aKey);
			m_Dict[aKey] = aItem;
		}

		public override string ToString()
		{
			string tmp = "{";
			foreach (string key in m_Keys)
			{
				if (tmp.Length > 1)
					tmp += ", ";
				tmp += "\"" + Escape(key) + "\":" + m_Dict[key].ToString();
			}
			tmp += "}";
			return tmp;
		}

		public override string ToString(string aPrefix)
		{
			string tmp = "{";
			foreach (string key in m_Keys)
			{
				if (tmp.Length > 1)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += "\"" + Escape(key) + "\" : " + m_Dict[key].ToString(aPrefix + "   ");
			}
			tmp += "\n" + aPrefix + "}";
			return tmp;
		}

		// Layout: the class tag, an Int32 entry count, then each key and its value.
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Keys.Count);
			foreach (string key in m_Keys)
			{
				aWriter.Write(key);
				m_Dict[key].Serialize(aWriter);
			}
		}
	}
}
