// Stands in for the placeholder node of the JSON library that JSONArray.cs (Assets/SimpleJSON) belongs to.
namespace SimpleJSON
{
	/// <summary>
	/// Stands for an entry that does not exist: it equals null and reads as empty, and assigning into it
	/// (json["prog"][key] = v, json["list"][-1] = v) creates the object or array in its parent first.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
			m_Key = null;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		// Puts the created node into the parent (an array appends, an object sets the key).
		private void Set(JSONNode aVal)
		{
			m_Node.Add(m_Key, aVal);
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set
			{
				JSONArray tmp = new JSONArray();
				tmp.Add(null, value);
				Set(tmp);
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass tmp = new JSONClass();
				tmp.Add(aKey, value);
				Set(tmp);
			}
		}

		// Without a key the entry came from an index, so an array is created.
		public override void Add(string aKey, JSONNode aItem)
		{
			JSONNode tmp = (aKey == null) ? (JSONNode)new JSONArray() : new JSONClass();
			tmp.Add(aKey, aItem);
			Set(tmp);
		}
	}
}
