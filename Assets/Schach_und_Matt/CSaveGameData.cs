/*
 * Holds a player's save state (captain level, three last-seen captain levels, unlock and win
 * flags, and per-lesson progress) and converts it to and from a JSON string with SimpleJSON. Reset
 * fills every field with defaults and creates one CLessonProgressData per entry in
 * CSuMConstants.LESSON_IDS. The constructor and Deserialize both call Reset first, so lessons
 * missing from a save keep their fresh entries. Serialize writes each scalar as a string and
 * appends each lesson's ToJSON output under "lessons", and Deserialize reads these back with
 * AsInt/AsBool and replaces lessons by lessonId.
 */
namespace Schach_und_Matt
{
    public class CSaveGameData
    {
        //--- Constants ----------------------------------------
        public const string SAVEGAME_ID = "CHESS_AND_MATE";
        public const int SAVEGAME_VERSION = 1;

        /// <summary>
        /// These strings are the JSON keys, so renaming one stops existing saves from loading that
        /// value.
        /// </summary>
        private const string ID_TAG = "id";
        private const string VERSION_TAG = "version";
        private const string CAPTAIN_LEVEL_TAG = "cptlevel";
        private const string LAST_SEEN_CAPTAIN_LEVEL_GHOST_TAG = "cptlevelGh";
        private const string LAST_SEEN_CAPTAIN_LEVEL_DRAGO_TAG = "cptlevelDr";
        private const string LAST_SEEN_CAPTAIN_LEVEL_CHESSBOX_TAG = "cptlevelCb";
        private const string CAPTAIN_UNLOCKED_TAG = "cptunlock";
        private const string GAME_WON_TAG = "won";
        private const string LESSONS_TAG = "lessons";

        //--- Attributes ----------------------------------------
        System.Collections.Generic.Dictionary<string, CLessonProgressData> m_lessonProgress;

        //--- Variables ----------------------------------------
        private string m_savegameId;
        private int m_savegameVersion;
        private bool m_bCaptainUnlocked;
        private int m_captainLevel;
        private int m_lastSeenCaptainLevelGhost;
        private int m_lastSeenCaptainLevelDrago;
        private int m_lastSeenCaptainLevelChessBox;
        bool m_bGameWon;

        //--- Properties ----------------------------------------
        public CSaveGameData()
        {
            Reset();
        }
        public string savegameId
        {
            get { return m_savegameId; }
        }
        public int savegameVersion
        {
            get { return m_savegameVersion; }
        }
        public int captainLevel
        {
            get { return m_captainLevel; }
            set { m_captainLevel = value; }
        }
        public int lastSeenCaptainLevelGhost
        {
            get { return m_lastSeenCaptainLevelGhost; }
            set { m_lastSeenCaptainLevelGhost = value; }
        }
        public int lastSeenCaptainLevelChessBox
        {
            get { return m_lastSeenCaptainLevelChessBox; }
            set { m_lastSeenCaptainLevelChessBox = value; }
        }
        public int lastSeenCaptainLevelDrago
        {
            get { return m_lastSeenCaptainLevelDrago; }
            set { m_lastSeenCaptainLevelDrago = value; }
        }
        public bool captainUnlocked
        {
            get { return m_bCaptainUnlocked; }
            set { m_bCaptainUnlocked = value; }
        }

        public bool gameWon
        {
            get { return m_bGameWon; }
            set { m_bGameWon = value; }
        }
        //--- Methods (public) ------------------------------------------
        public CLessonProgressData GetLessonProgress(string aLessonId)
        {
            // The keys are the LESSON_IDS entries plus any lesson ids read from a save; any other
            // id makes the Dictionary indexer throw KeyNotFoundException.
            return m_lessonProgress[aLessonId];
        }
        public void Reset()
        {
            m_savegameId = SAVEGAME_ID;
            m_savegameVersion = SAVEGAME_VERSION;
            m_captainLevel = 0;
            m_lastSeenCaptainLevelGhost = 0;
            m_lastSeenCaptainLevelDrago = 0;
            m_lastSeenCaptainLevelChessBox = 0;
            m_bCaptainUnlocked = false;
            m_bGameWon = false;
            // Reset builds a new dictionary, so lesson objects from before the reset are no longer
            // reachable through this instance.
            m_lessonProgress = new System.Collections.Generic.Dictionary<string, CLessonProgressData>();
            for (int i = 0; i < CSuMConstants.LESSON_IDS.Length; i++) 
            {
                var lessonProgressData = new CLessonProgressData();
                lessonProgressData.lessonId = CSuMConstants.LESSON_IDS[i];
                // The indexer is used rather than Add, so if an id appears twice in LESSON_IDS,
                // the later entry replaces the earlier one and nothing throws.
                m_lessonProgress[lessonProgressData.lessonId] = lessonProgressData;
            }
        }

        public void Deserialize(string aStringData)
        {
            Reset();
            SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(aStringData);
            // If parsing yields nothing or an empty object, the method returns and every value
            // stays as Reset left it.
            if (jsonNode == null || jsonNode == "{}")
                return;
            m_savegameId = (string)jsonNode[ID_TAG];
            m_savegameVersion = jsonNode[VERSION_TAG].AsInt;            
            m_captainLevel = jsonNode[CAPTAIN_LEVEL_TAG].AsInt;
            m_lastSeenCaptainLevelGhost = jsonNode[LAST_SEEN_CAPTAIN_LEVEL_GHOST_TAG].AsInt;
            m_lastSeenCaptainLevelDrago = jsonNode[LAST_SEEN_CAPTAIN_LEVEL_DRAGO_TAG].AsInt;
            m_lastSeenCaptainLevelChessBox = jsonNode[LAST_SEEN_CAPTAIN_LEVEL_CHESSBOX_TAG].AsInt;
            m_bCaptainUnlocked = jsonNode[CAPTAIN_UNLOCKED_TAG].AsBool;
            m_bGameWon = jsonNode[GAME_WON_TAG].AsBool;
            if (jsonNode[LESSONS_TAG] != null)
            {
                // Each array element replaces the default entry with the same lessonId, and ids
                // not in LESSON_IDS are added as new entries.
                for (int i = 0; i < jsonNode[LESSONS_TAG].Count; i++)
                {
                    CLessonProgressData lessonProgressData = CLessonProgressData.FromJSON(jsonNode[LESSONS_TAG][i]);
                    m_lessonProgress[lessonProgressData.lessonId] = lessonProgressData;
                }
            }
        }        

        public string Serialize()
        {
            SimpleJSON.JSONNode jsonNode = new SimpleJSON.JSONClass();
            jsonNode[ID_TAG] = m_savegameId;
            // Numbers and bools are stored as JSON strings, and Deserialize turns them back with
            // AsInt and AsBool. For example, a captain level of 3 is written as "3" and read back
            // as 3.
            jsonNode[VERSION_TAG] = m_savegameVersion.ToString();            
            jsonNode[CAPTAIN_LEVEL_TAG] = m_captainLevel.ToString();
            jsonNode[LAST_SEEN_CAPTAIN_LEVEL_GHOST_TAG] = m_lastSeenCaptainLevelGhost.ToString();
            jsonNode[LAST_SEEN_CAPTAIN_LEVEL_DRAGO_TAG] = m_lastSeenCaptainLevelDrago.ToString();
            jsonNode[LAST_SEEN_CAPTAIN_LEVEL_CHESSBOX_TAG] = m_lastSeenCaptainLevelChessBox.ToString();
            jsonNode[CAPTAIN_UNLOCKED_TAG] = m_bCaptainUnlocked.ToString();
            jsonNode[GAME_WON_TAG] = m_bGameWon.ToString();
            foreach (string lessonId in m_lessonProgress.Keys)
            {
                // In SimpleJSON, assigning to index -1 appends, so the "lessons" array gets one
                // element per dictionary key, in dictionary enumeration order.
                jsonNode[LESSONS_TAG][-1] = m_lessonProgress[lessonId].ToJSON();
            }
            return jsonNode.ToString();
        }
    }
}
