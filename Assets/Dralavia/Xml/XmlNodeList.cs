using System.Collections.Generic;

namespace Dralavia.Xml
{
	/// <summary>
	/// Used as a stack: the end of the list is the top.
	/// </summary>
	public class XmlNodeList : List<XmlNode>
	{
		/// <summary> Pops a node off the stack.
		/// 
		/// </summary>
		
		public XmlNode Pop()
		{
			// An empty list yields null rather than throwing.
			if (Count > 0)
			{
				XmlNode Node = this[Count - 1];
				RemoveAt(Count - 1);
				return Node;
			}

			return null;
		}
		
		/// <summary> Pushes a node onto the list.
		/// 
		/// </summary>
		
		public void Push(XmlNode _Node)
		{
			Add(_Node);
		}

		/// <summary>  Returns a node with the name of _Name.
		/// 
		/// </summary>
		
		public XmlNode GetNamedItem(string _Name)
		{
			for (int I = 0; I < Count; I++)
			{
				// Returns the first match in list order; names compare exactly, case-sensitive.
				if (this[I].Name == _Name)
				{
					return this[I];
				}
			}

			return null;
		}
	}
}
