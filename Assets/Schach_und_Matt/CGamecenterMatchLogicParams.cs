/*
 * Logic parameters carrying one flag, set only through the constructor.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	public class CGamecenterMatchLogicParams : CLogicParams
	{
		public bool IsExpertMatch;
		
		public CGamecenterMatchLogicParams(bool expert)
		{
			IsExpertMatch = expert;
		}
	}
}
