/*
 * Progress through one lesson, kept as a map from sublesson index to stars earned and saved as
 * JSON under the lesson id, with the index as key in prog. Completion is judged against the
 * lesson's train level count looked up through CLessonManager, so lessonId must be set first.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace Schach_und_Matt {
	public class CLessonProgressData  {
		private string m_lessonId;
		
		public string lessonId {
			get { return m_lessonId; }
			set { m_lessonId = value; }
		}
		
		private Dictionary<int, int> m_sublessonProgress = new Dictionary<int, int>();
		
		public CLessonProgressData() {
		}
		
		public void SetSublessonProgress(int aSublessonIdx, int aNumStars) {
			m_sublessonProgress[aSublessonIdx] = aNumStars;
		}
		
		public int GetSublessonProgress(int aSublessonIdx) {
			// A sublesson with no entry counts as 0 stars.
			int numStars = 0;
			if(m_sublessonProgress.ContainsKey(aSublessonIdx)) {
				numStars = m_sublessonProgress[aSublessonIdx];
			}
			return numStars;
		}
		
		public bool IsSublessonCompleted(int aSublessonIdx) {
			CSubLessonData subLessonData = CLessonManager.Instance.GetRoomLessonData(m_lessonId).GetSubLesson(aSublessonIdx);
			// For example, 3 stars against 3 train levels counts as completed, and 2 does not.
			return GetSublessonProgress(aSublessonIdx) >= subLessonData.GetNumTrainLevels();
		}
			
		public int CountCompletedSublessons() {
			int completedCount = 0;
			// Only sublessons with a stored entry can be counted.
			foreach(int keyInt in m_sublessonProgress.Keys) {
				if(IsSublessonCompleted(keyInt)) {
					completedCount++;
				}
			}
			return completedCount;
		}
		 
		public static CLessonProgressData FromJSON(JSONNode aJSON) {
			CLessonProgressData data = new CLessonProgressData();
			data.lessonId = aJSON["id"];
			if(aJSON["prog"] != null) {
				foreach(string keyStr in aJSON["prog"].Keys) {
					int val = aJSON["prog"][keyStr].AsInt;
					// Keys are parsed with Int32.Parse, so a non-numeric key throws
					// FormatException.
					data.SetSublessonProgress(System.Int32.Parse(keyStr), val);
				}
			}
			return data;
		}
		 
		public JSONNode ToJSON() {
			JSONNode json = new JSONClass();
			json["id"] = m_lessonId;
			
			foreach(int keyInt in m_sublessonProgress.Keys) {
				json["prog"][keyInt.ToString()] = m_sublessonProgress[keyInt].ToString();
			}
			return json;
		}
	}
}
