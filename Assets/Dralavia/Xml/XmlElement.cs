using System;
using System.Text;

namespace Dralavia.Xml
{
	/// <summary> An Xml element with its attributes and child nodes.
	/// 
	/// </summary>
	
	public class XmlElement : XmlNode
	{
		public XmlElement(XmlNode _Parent)
			: base(_Parent, XmlNodeType.Element)
		{
		}

		public bool HasAttribute(string _Name)
		{
			return m_Attributes.GetNamedItem(_Name) != null;
		}

		/// <summary> The value of the attribute, or an empty string when the element has none
		/// of that name.
		/// </summary>
		
		public string GetAttribute(string _Name)
		{
			XmlNode Attribute = m_Attributes.GetNamedItem(_Name);
			if (Attribute == null)
			{
				return string.Empty;
			}
			return Attribute.Text;
		}

		/// <summary> The value of the attribute; throws, naming element and attribute, when it
		/// is missing.
		/// </summary>
		
		public string GetAttributeSafe(string _Name)
		{
			XmlNode Attribute = m_Attributes.GetNamedItem(_Name);
			if (Attribute == null)
			{
				throw new Exception("Xml: element <" + Name + "> has no attribute '" + _Name + "'");
			}
			return Attribute.Text;
		}

		/// <summary> All elements of that name below this one, at any depth, in document order.
		/// 
		/// </summary>
		
		public XmlNodeList GetElementsByTagName(string _Name)
		{
			XmlNodeList Result = new XmlNodeList();
			AddElementsByTagName(this, _Name, Result);
			return Result;
		}

		/// <summary> As GetElementsByTagName, but throws, naming both elements, when none is
		/// found.
		/// </summary>
		
		public XmlNodeList GetElementsByTagNameSafe(string _Name)
		{
			XmlNodeList Result = GetElementsByTagName(_Name);
			if (Result.Count == 0)
			{
				throw new Exception("Xml: element <" + Name + "> has no element <" + _Name + ">");
			}
			return Result;
		}

		public override void ToXmlString(string prefix, StringBuilder sb)
		{
			sb.Append(prefix + "<" + Name);
			foreach (XmlNode Attribute in m_Attributes)
			{
				Attribute.ToXmlString(" ", sb);
			}

			if (ChildNodes.Count == 0)
			{
				sb.Append("/>");
				return;
			}

			sb.Append(">");
			base.ToXmlString(string.Empty, sb);
			sb.Append("</" + Name + ">");
		}

		internal void AddAttribute(string _Name, string _Value)
		{
			XmlAttribute Attribute	= new XmlAttribute(this);
			Attribute.Name			= _Name;
			Attribute.Text			= _Value;
			m_Attributes.Add(Attribute);
		}

		private static void AddElementsByTagName(XmlNode _Node, string _Name, XmlNodeList _Result)
		{
			foreach (XmlNode Child in _Node.ChildNodes)
			{
				if (Child is XmlElement)
				{
					if (Child.Name == _Name)
					{
						_Result.Add(Child);
					}
					AddElementsByTagName(Child, _Name, _Result);
				}
			}
		}

		private XmlNodeList m_Attributes = new XmlNodeList();
	}
}
