using System;
using System.Text;

namespace Dralavia.Xml
{
	/// <summary> The kind of a node in an Xml document.
	/// 
	/// </summary>
	
	public enum XmlNodeType
	{
		Document,
		Element,
		Attribute,
		Text
	}

	/// <summary> A node of an Xml document: the document, an element, an attribute or a text.
	/// 
	/// </summary>
	
	public class XmlNode
	{
		public XmlNode(XmlNode _Parent, XmlNodeType _NodeType)
		{
			m_Parent	= _Parent;
			m_NodeType	= _NodeType;
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}

		/// <summary> The value of an attribute or a text; for an element or the document, the
		/// texts of all nodes below it, joined.
		/// </summary>
		
		public string Text
		{
			get
			{
				if (m_Text != null)
				{
					return m_Text;
				}

				StringBuilder sb = new StringBuilder();
				foreach (XmlNode Child in m_ChildNodes)
				{
					sb.Append(Child.Text);
				}
				return sb.ToString();
			}
			set
			{
				m_Text = value;
			}
		}

		public XmlNodeList ChildNodes
		{
			get
			{
				return m_ChildNodes;
			}
		}

		/// <summary> Appends the node as Xml to sb; prefix goes before it.
		/// 
		/// </summary>
		
		public virtual void ToXmlString(string prefix, StringBuilder sb)
		{
			if (m_NodeType == XmlNodeType.Text)
			{
				sb.Append(prefix + Escape(Text));
				return;
			}

			foreach (XmlNode Child in m_ChildNodes)
			{
				Child.ToXmlString(prefix, sb);
			}
		}

		/// <summary> Writes &amp;, &lt;, &gt; and &quot; as entities.
		/// 
		/// </summary>
		
		protected static string Escape(string _Text)
		{
			return _Text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
		}

		protected XmlNode		m_Parent;
		protected XmlNodeType	m_NodeType;
		private string			m_Name			= string.Empty;
		private string			m_Text			= null;
		private XmlNodeList		m_ChildNodes	= new XmlNodeList();
	}
}
