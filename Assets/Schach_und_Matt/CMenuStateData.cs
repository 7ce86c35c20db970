/*
 * Declares an empty menu-state type with only a parameterless constructor.
 */
namespace Schach_und_Matt
{
	class CMenuStateData
	{
		public CMenuStateData()
		{
			
		}
	}
}
