/*
 * Turns Xml text into a tree under this document, with one cursor, m_Pos, that every private
 * helper reads at and moves forward over m_Xml. LoadXml skips the markup around the root and calls
 * ParseElement, which reads the name and the decoded attribute values, then calls itself for
 * nested elements and gathers text and CDATA into text nodes. A malformed input throws an
 * exception that Error builds with the line of the cursor. The parse state lives only while
 * LoadXml runs.
 */
using System;
using System.IO;
using System.Text;

namespace Dralavia.Xml
{
	/// <summary> An Xml document and its parser. The parser keeps elements, attributes and
	/// texts; comments, processing instructions, the doctype and texts of white space only are
	/// dropped, so the child nodes of an element that holds elements are elements only.
	/// </summary>
	
	public class XmlDocument : XmlNode
	{
		public XmlDocument()
			: base(null, XmlNodeType.Document)
		{
		}

		public XmlElement DocumentElement
		{
			get
			{
				return m_DocumentElement;
			}
		}

		/// <summary> Reads and parses the Xml file at the path.
		/// 
		/// </summary>
		
		public void Load(string _Path)
		{
			LoadXml(File.ReadAllText(_Path));
		}

		/// <summary> Parses Xml text; throws, naming the position, when it is not well formed.
		/// 
		/// </summary>
		
		public void LoadXml(string _Xml)
		{
			// A second load starts from an empty document, so earlier children and the old root
			// are dropped.
			ChildNodes.Clear();
			m_DocumentElement	= null;
			m_Xml				= _Xml;
			m_Pos				= 0;

			while (true)
			{
				SkipMisc();
				if (m_Pos >= m_Xml.Length)
				{
					break;
				}
				// Text outside markup, or a second element once the root is parsed, throws here,
				// so the document keeps exactly one element child.
				if (m_Xml[m_Pos] != '<' || m_DocumentElement != null)
				{
					throw Error("content after the root element");
				}
				m_DocumentElement = ParseElement(this);
				ChildNodes.Add(m_DocumentElement);
			}

			if (m_DocumentElement == null)
			{
				throw Error("no root element");
			}
			// The text is released after the parse, so the private helpers only work while LoadXml
			// runs.
			m_Xml = null;
		}

		// white space, <?...?>, <!--...--> and <!DOCTYPE ...> outside the root element
		private void SkipMisc()
		{
			while (m_Pos < m_Xml.Length)
			{
				if (char.IsWhiteSpace(m_Xml[m_Pos]))
				{
					m_Pos++;
				}
				else if (!SkipMarkup())
				{
					return;
				}
			}
		}

		// skips a comment, processing instruction or doctype at the position; false if there is none
		private bool SkipMarkup()
		{
			if (At("<!--"))
			{
				SkipPast("-->");
			}
			else if (At("<?"))
			{
				SkipPast("?>");
			}
			else if (At("<!DOCTYPE"))
			{
				SkipPast(">");
			}
			else
			{
				return false;
			}
			return true;
		}

		private XmlElement ParseElement(XmlNode _Parent)
		{
			// The caller stands on '<'; stepping past it puts the cursor on the name.
			m_Pos++;
			XmlElement Element	= new XmlElement(_Parent);
			Element.Name		= ParseName();

			// attributes
			while (true)
			{
				SkipWhiteSpace();
				// "/>" ends an empty element at once: it gets no child nodes and has no closing
				// tag.
				if (At("/>"))
				{
					m_Pos += 2;
					return Element;
				}
				if (At(">"))
				{
					m_Pos++;
					break;
				}

				string AttributeName = ParseName();
				SkipWhiteSpace();
				Expect("=");
				SkipWhiteSpace();
				if (m_Pos >= m_Xml.Length || (m_Xml[m_Pos] != '"' && m_Xml[m_Pos] != '\''))
				{
					throw Error("attribute value without quotes");
				}
				char Quote	= m_Xml[m_Pos];
				// The value runs to the next quote of the same kind, so a value in single quotes
				// may hold '"' and the other way round.
				int End		= m_Xml.IndexOf(Quote, m_Pos + 1);
				if (End < 0)
				{
					throw Error("attribute value not closed");
				}
				Element.AddAttribute(AttributeName, Decode(m_Xml.Substring(m_Pos + 1, End - m_Pos - 1)));
				m_Pos = End + 1;
			}

			// content
			StringBuilder Text = new StringBuilder();
			while (true)
			{
				if (m_Pos >= m_Xml.Length)
				{
					throw Error("element <" + Element.Name + "> not closed");
				}

				if (At("</"))
				{
					// Pending text is flushed first, so it becomes the element's last child.
					AddText(Element, Text);
					m_Pos += 2;
					string EndName = ParseName();
					if (EndName != Element.Name)
					{
						throw Error("</" + EndName + "> closes <" + Element.Name + ">");
					}
					SkipWhiteSpace();
					Expect(">");
					return Element;
				}
				else if (At("<![CDATA["))
				{
					// 9 is the length of "<![CDATA["; SkipPast leaves m_Pos past "]]>", so
					// subtracting 3 ends the copy before it. CDATA is appended without decoding
					// and joins the text around it into one node.
					int Start = m_Pos + 9;
					SkipPast("]]>");
					Text.Append(m_Xml, Start, m_Pos - 3 - Start);
				}
				else if (SkipMarkup())
				{
					// a comment or processing instruction is dropped
				}
				else if (m_Xml[m_Pos] == '<')
				{
					// Flushing the text before a child element keeps texts and elements as
					// separate children in document order.
					AddText(Element, Text);
					Element.ChildNodes.Add(ParseElement(Element));
				}
				else
				{
					// Plain text runs up to the next '<' or to the end; at the end the loop's
					// first check then throws, because the element is not closed.
					int End = m_Xml.IndexOf('<', m_Pos);
					if (End < 0)
					{
						End = m_Xml.Length;
					}
					Text.Append(Decode(m_Xml.Substring(m_Pos, End - m_Pos)));
					m_Pos = End;
				}
			}
		}

		// a text of white space only is dropped
		private static void AddText(XmlElement _Element, StringBuilder _Text)
		{
			// The check runs on a trimmed copy, but the node keeps the text as read, spaces
			// included.
			if (_Text.ToString().Trim().Length > 0)
			{
				XmlNode TextNode	= new XmlNode(_Element, XmlNodeType.Text);
				TextNode.Text		= _Text.ToString();
				_Element.ChildNodes.Add(TextNode);
			}
			_Text.Length = 0;
		}

		private string ParseName()
		{
			int Start = m_Pos;
			// A name ends at white space or at any of / > = < " ', so in a="1" the name is "a".
			while (m_Pos < m_Xml.Length && !char.IsWhiteSpace(m_Xml[m_Pos]) && "/>=<\"'".IndexOf(m_Xml[m_Pos]) < 0)
			{
				m_Pos++;
			}
			if (m_Pos == Start)
			{
				throw Error("name expected");
			}
			return m_Xml.Substring(Start, m_Pos - Start);
		}

		// replaces the entities &lt; &gt; &amp; &quot; &apos; &#n; and &#xh;
		private string Decode(string _Text)
		{
			// Text without '&' is returned unchanged.
			if (_Text.IndexOf('&') < 0)
			{
				return _Text;
			}

			StringBuilder sb = new StringBuilder();
			int I = 0;
			while (I < _Text.Length)
			{
				int Amp = _Text.IndexOf('&', I);
				if (Amp < 0)
				{
					sb.Append(_Text, I, _Text.Length - I);
					break;
				}
				sb.Append(_Text, I, Amp - I);
				int Semi = _Text.IndexOf(';', Amp);
				if (Semi < 0)
				{
					throw Error("entity without ';'");
				}
				string Entity = _Text.Substring(Amp + 1, Semi - Amp - 1);
				switch (Entity)
				{
					case "lt":		sb.Append('<');		break;
					case "gt":		sb.Append('>');		break;
					case "amp":		sb.Append('&');		break;
					case "quot":	sb.Append('"');		break;
					case "apos":	sb.Append('\'');	break;
					default:
						// The hex form "#x41" and the decimal form "#65" both give "A".
						if (Entity.StartsWith("#x"))
						{
							sb.Append(char.ConvertFromUtf32(Convert.ToInt32(Entity.Substring(2), 16)));
						}
						else if (Entity.StartsWith("#"))
						{
							sb.Append(char.ConvertFromUtf32(int.Parse(Entity.Substring(1))));
						}
						else
						{
							throw Error("unknown entity &" + Entity + ";");
						}
						break;
				}
				I = Semi + 1;
			}
			return sb.ToString();
		}

		private bool At(string _Text)
		{
			// Compares the next characters ordinally, without culture rules.
			return string.CompareOrdinal(m_Xml, m_Pos, _Text, 0, _Text.Length) == 0;
		}

		private void Expect(string _Text)
		{
			if (!At(_Text))
			{
				throw Error("'" + _Text + "' expected");
			}
			m_Pos += _Text.Length;
		}

		private void SkipPast(string _Text)
		{
			int End = m_Xml.IndexOf(_Text, m_Pos, StringComparison.Ordinal);
			if (End < 0)
			{
				throw Error("'" + _Text + "' missing");
			}
			m_Pos = End + _Text.Length;
		}

		private void SkipWhiteSpace()
		{
			while (m_Pos < m_Xml.Length && char.IsWhiteSpace(m_Xml[m_Pos]))
			{
				m_Pos++;
			}
		}

		private Exception Error(string _Message)
		{
			int Line = 1;
			for (int I = 0; I < m_Pos && I < m_Xml.Length; I++)
			{
				if (m_Xml[I] == '\n')
				{
					Line++;
				}
			}
			return new Exception("Xml: " + _Message + " (line " + Line + ")");
		}

		/// <summary>
		/// The root is also kept in ChildNodes; m_Xml and m_Pos are the cursor that all parsing
		/// helpers share.
		/// </summary>
		private XmlElement	m_DocumentElement	= null;
		private string		m_Xml;
		private int			m_Pos;
	}
}
