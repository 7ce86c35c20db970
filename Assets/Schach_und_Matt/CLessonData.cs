/*
 * Wraps a room's lesson XML. CRoomLessonData reads the root's id, icon and title id, then builds
 * one CSubLessonData per sublesson element. Each CSubLessonData keeps its element and reads its
 * teach section and train tasks from the XML on demand; only the level count is cached at
 * construction. Callers go by index: numSubLessons, GetSubLesson, then GetNumTrainLevels and
 * GetTrainTaskActionLists per level.
 */
using Dralavia.Xml;

using System.Collections.Generic;

namespace Schach_und_Matt
{
	/// <summary>
	/// this represents a all lessons in a room with their sub-lessons
	/// </summary>
	public class CRoomLessonData
	{
		private XmlDocument m_xml;
		private CSubLessonData[] m_sublessons;
		public string id {get; private set;}
		public string icon {get; private set;}
		public int titleLoca {get; private set;}

		public int numSubLessons
		{
			get
			{
				return m_sublessons.Length;
			}
		}

		public CRoomLessonData(XmlDocument aXml)
		{
			m_xml = aXml;
			Parse();
		}

		/// <summary>
		/// Read from the root at call time rather than in Parse; int.Parse throws if aboutLoca is
		/// not an integer.
		/// </summary>
		public int GetLessonAboutLocaId()
		{
			string aboutLocaId = m_xml.DocumentElement.GetAttribute("aboutLoca");
			return int.Parse(aboutLocaId);
		}

		public CSubLessonData GetSubLesson(int aIdx)
		{
			return m_sublessons[aIdx];
		}

		private void Parse()
		{
			id = m_xml.DocumentElement.GetAttributeSafe("id");
			icon = m_xml.DocumentElement.GetAttributeSafe("icon");

			string titleLocaString = m_xml.DocumentElement.GetAttribute("titleLoca");
			titleLoca = int.Parse(titleLocaString);
			
			XmlNodeList subLessonElements = m_xml.DocumentElement.GetElementsByTagNameSafe("sublesson");
			// Sub-lessons keep the order their elements are returned in; valid GetSubLesson
			// indexes run from 0 to numSubLessons - 1.
			m_sublessons = new CSubLessonData[subLessonElements.Count];
			int idx = 0;
			foreach(XmlNode subLessonNode in subLessonElements)
			{
				m_sublessons[idx] = new CSubLessonData(subLessonNode as XmlElement);
				++idx;
			}
		}
	}

	/// <summary>
	/// this represents a sub lessons and contains a Teach-Section and a Train-Section
	/// </summary>
	public class CSubLessonData
	{
		private XmlElement m_rootElement;
		private int m_numTrainLevels;

		public CSubLessonData(XmlElement aRootElement)
		{
			m_rootElement = aRootElement;

			// Only the first train element is counted; a sub-lesson needs one.
			XmlElement trainElement = m_rootElement.GetElementsByTagNameSafe("train")[0] as XmlElement;
			XmlNodeList levelElements = trainElement.GetElementsByTagNameSafe("level");
			m_numTrainLevels = levelElements.Count;
		}

		public int GetTitleLocaId()
		{
			string titleLocaId = m_rootElement.GetAttribute("titleLoca");
			return int.Parse(titleLocaId);
		}

		public bool HasTeachSection()
		{
			return m_rootElement.GetElementsByTagName("teach").Count > 0;
		}

		public XmlNodeList GetTeachActionList()
		{
			return m_rootElement.GetElementsByTagNameSafe("teach")[0].ChildNodes;
		}

		public int GetNumTrainLevels()
		{
			return m_numTrainLevels;
		}

		/// <summary>
		/// aLevel ranges from 0 to GetNumTrainLevels() - 1. Each task's child nodes become one list
		/// entry, in document order.
		/// </summary>
		public List<XmlNodeList> GetTrainTaskActionLists(int aLevel)
		{
			List<XmlNodeList> result = new List<XmlNodeList>();
			XmlElement trainElement = m_rootElement.GetElementsByTagNameSafe("train")[0] as XmlElement;
			XmlNodeList levelElements = trainElement.GetElementsByTagNameSafe("level");
			XmlElement levelElement = levelElements[aLevel] as XmlElement;
			XmlNodeList taskElements = levelElement.GetElementsByTagName("task");
			foreach(XmlNode taskElement in taskElements)
			{
				result.Add(taskElement.ChildNodes);
			}
			return result;
		}
	}
}
