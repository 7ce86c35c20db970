using System;
using System.Text;

namespace Dralavia.Xml
{
	/// <summary> Represents an [attribute] in an Xml tag.
	/// 
	/// </summary>
	
	class XmlAttribute : XmlNode
	{
		public XmlAttribute(XmlNode _Parent)
			: base(_Parent, XmlNodeType.Attribute)
		{
		}

		public override void ToXmlString(string prefix, StringBuilder sb)
		{
			// Text is escaped so quotes, ampersands and angle brackets in the value stay valid in
			// the output.
			sb.Append(prefix + Name + "=\"" + Escape(Text) + "\"");
		}
	}
}
