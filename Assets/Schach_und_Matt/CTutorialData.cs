/*
 * Holds tutorial progress: the current ETutorialState, a visited flag per scene id, and an enabled
 * flag. It saves and loads the state and the visited flags as JSON. tutorialEnabled is neither
 * reset nor serialized, so it keeps its value in memory (true at first) across Reset and
 * Deserialize.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace Schach_und_Matt
{
    public class CTutorialData
    {
        private Dictionary<string, bool> m_logicsVisited;
        private ETutorialState m_tutorialState;
        private bool m_tutorialEnabled = true;

        //////////////////////////////////////////////////////

        public CTutorialData()
        {
            Reset();
        }

        //////////////////////////////////////////////////////

        public void Reset()
        {
            // Reset puts the state back to PRE_START and empties the visited flags;
            // m_tutorialEnabled is left as it is.
            tutorialState = ETutorialState.PRE_START;
            m_logicsVisited = new Dictionary<string, bool>();
        }

        //////////////////////////////////////////////////////

        public ETutorialState tutorialState
        {
            get
            {
                return m_tutorialState;
            }
            set
            {
                m_tutorialState = value;
            }
        }

        //////////////////////////////////////////////////////

        public bool tutorialEnabled
        {
            get
            {
                return m_tutorialEnabled;
            }
            set
            {
                m_tutorialEnabled = value;
            }
        }

        //////////////////////////////////////////////////////

        public bool GetTutorialSceneVisited(string aSceneId)
        {
            // An unknown scene id reads as not visited, the same as a stored false.
            if (m_logicsVisited.ContainsKey(aSceneId))
            {
                return m_logicsVisited[aSceneId];
            }
            return false;
        }

        //////////////////////////////////////////////////////

        public void SetTutorialSceneVisited(string aSceneId, bool bVisited)
        {
            m_logicsVisited[aSceneId] = bVisited;
        }

        //////////////////////////////////////////////////////

        public void Deserialize(string aStringData)
        {
            Reset();

            JSONNode jsonData = JSON.Parse(aStringData);
            // Unparsable data or an empty object leaves the state at PRE_START with no visited
            // scenes.
            if (jsonData == null || jsonData == "{}")
            {
                return;
            }

            // The state is saved as its int value; the cast does not check that the number is a
            // defined enum member.
            m_tutorialState = (ETutorialState)jsonData["state"].AsInt;

            if (jsonData["visited"] != null)
            {
                foreach (string sceneId in jsonData["visited"].Keys)
                {
                    m_logicsVisited[sceneId] = jsonData["visited"][sceneId].AsBool;
                }
            }
        }

        //////////////////////////////////////////////////////

        public string Serialize()
        {
            JSONNode jsonData = new JSONClass();
            jsonData["state"] = ((int)m_tutorialState).ToString();

            foreach (string sceneId in m_logicsVisited.Keys)
            {
                // Flags are written as "True"/"False" strings and read back with AsBool.
                jsonData["visited"][sceneId] = m_logicsVisited[sceneId].ToString();
            }

            return jsonData.ToString();
        }
    }
}
