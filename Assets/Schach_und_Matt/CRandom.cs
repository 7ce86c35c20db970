/*
 * Exposes one shared System.Random through a static field.
 */
using System;

namespace Schach_und_Matt
{
	class CRandom 
	{
		public CRandom () 
		{
		}

		public static System.Random instance = new System.Random ();
	}
}
