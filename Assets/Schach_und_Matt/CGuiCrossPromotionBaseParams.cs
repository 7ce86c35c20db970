/*
 * A parameter type with no members beyond those of CLogicParams.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	public class CGuiCrossPromotionBaseParams : CLogicParams
	{
		public CGuiCrossPromotionBaseParams() :  base()
		{
		
		}
	}
}
