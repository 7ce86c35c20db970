// Stands in for the text value node of the JSON library that JSONArray.cs (Assets/SimpleJSON) belongs to.
using System.IO;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON value kept as text (strings, and numbers, true/false read by the parser).
	/// </summary>
	public class JSONData : JSONNode
	{
		private string m_Data;

		public JSONData(string aData)
		{
			m_Data = aData ?? string.Empty;
		}

		public override string Value
		{
			get { return m_Data; }
		}

		public override string ToString()
		{
			return "\"" + Escape(m_Data) + "\"";
		}

		public override string ToString(string aPrefix)
		{
			return ToString();
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data);
		}
	}
}
