/*
 * Saved progress of one achievement. The identifier and step counter round-trip through JSON.
 * meta, which holds the step total and localisation ids, is attached separately and is required by
 * GetProgress and IsCompleted.
 */
using UnityEngine;
using SimpleJSON;

namespace Schach_und_Matt {
	public class CAchievementData {

		private string m_identifier;
		public CAchievementMeta meta { get; set; }


		private int m_completedSteps = 0;

		#region Constructor

		public CAchievementData(string _identifier) { 
			meta = null;
			m_identifier = _identifier;
		}
		#endregion
		#region properties
		public string Identifier { 
			get { return m_identifier; } 
		} 

		public int CompletedSteps {
			get { return m_completedSteps; }
			set { m_completedSteps = value; }
		}
		#endregion

		#region methods



		public float GetProgress() {
			CDralaviaDebug.Assert(meta != null);
			// Float division clamped to 0..1: 3 of 4 steps gives 0.75, and 6 of 4 gives 1.
			float progress = (float)(m_completedSteps)/(float)(meta.NumberOfSteps);
			if(progress < 0) progress = 0;
			else if(progress > 1) progress = 1;
			return progress;
		}
		
		public bool IsCompleted() {
			CDralaviaDebug.Assert(meta != null);
			return (m_completedSteps >= meta.NumberOfSteps);
		}
		#endregion

		#region JSON
		public static CAchievementData FromJSON(JSONNode json) {
			CAchievementData data = new CAchievementData(json["identifier"]);
            // Only identifier and counter are read; meta remains null until a caller assigns it.
            data.m_completedSteps = json["counter"].AsInt;
			return data;
		}
		
		public JSONNode ToJSON() {
			JSONNode json = new JSONClass();
			json["identifier"] = Identifier;
			json["counter"] = m_completedSteps.ToString();

			return json;
		}
		#endregion
	}
}
