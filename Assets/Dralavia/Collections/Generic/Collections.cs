/*
 * Keeps a set of unique items as the keys of a dictionary whose values stay null, and exposes it
 * and the standard linked list under prefixed subclass names.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace Dralavia.Collections.Generic
{
	public class HashSet<T> : IEnumerable
	{
		private Dictionary<T, Object> m_Dictionary = new Dictionary<T, Object>();

		public IEnumerator GetEnumerator()
		{
			return m_Dictionary.Keys.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return m_Dictionary.Count;
			}
		}

		public bool Contains(T _Item)
		{
			return m_Dictionary.ContainsKey(_Item);
		}

		/// <summary>
		/// A duplicate makes Dictionary.Add throw; any exception, including one from a null item,
		/// is caught and reported as false.
		/// </summary>
		public bool Add(T _Item)
		{
			try
			{
				m_Dictionary.Add(_Item, null);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}


		public bool Remove(T _Item)
		{
			return m_Dictionary.Remove(_Item);
		}
	}
}

/// <summary>
/// Custom implementations of System.Collections.Generic.HashSet<T> 
/// </summary>
/// <typeparam name="T"></typeparam>
public class CDralaviaHashSet<T> : Dralavia.Collections.Generic.HashSet<T>
{
}

public class CDralaviaLinkedList<T> : System.Collections.Generic.LinkedList<T>
{
}
