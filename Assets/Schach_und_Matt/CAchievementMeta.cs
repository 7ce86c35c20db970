/*
 * Immutable description of an achievement: its identifier, its title and description localisation
 * ids, and the number of steps it needs.
 */
using UnityEngine;

namespace Schach_und_Matt {
	public class CAchievementMeta  {
		public string Identifier { get; private set; }
		public int TitleLocaId { get; private set; }
		public int DescriptionLocaId { get; private set; }
		public int NumberOfSteps { get; private set; }

		public CAchievementMeta(string aIdentifier, int aTitle, int aDesc, int aNumberOfSteps) {
			// Requiring at least one step keeps CAchievementData.GetProgress from dividing by
			// zero.
			CDralaviaDebug.Assert(aNumberOfSteps > 0, "aNumberOfSteps must be at least 1");

			// Init
			Identifier = aIdentifier;
			TitleLocaId = aTitle;
			DescriptionLocaId = aDesc;
			NumberOfSteps = aNumberOfSteps;
		}
	}
}
