/*
 * Holds the player's Elo rating, accumulated score, store-rating flag and per-achievement data,
 * and saves and loads them as JSON. The rank level comes from the rating and ELO_RANKING_LIMITS
 * and is cached until the rating changes; the rank group comes from that level. Setting eloRating
 * through its property reports rank-achievement progress to CSocialGamingManager. Reset and
 * Deserialize write the field directly, so loading a save reports nothing. Reset creates an entry
 * for every ACHIEVEMENT_IDS id, and Deserialize resets first and then lays the saved data over
 * those entries.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace Schach_und_Matt
{
    public class CPlayerScoreData
    {
        private Dictionary<string, CAchievementData> m_achievementData;
        /// <summary>
        /// int.MinValue marks the level as not yet computed; eloLevel recomputes it on the next
        /// read.
        /// </summary>
        private int m_cacheLevel = int.MinValue;
        private int m_eloRating = CSuMConstants.PLAYER_BEGINNING_ELO_RATING;
        private int m_accumulatedScore = 0;
        private bool m_bDidRateInAppStore = false;

        //////////////////////////////////////////////////////

        public CPlayerScoreData()
        {
            Reset();
        }

        //////////////////////////////////////////////////////

        public bool didRateInAppStore
        {
            get
            {
                return m_bDidRateInAppStore;
            }
            set
            {
                m_bDidRateInAppStore = value;
            }
        }

        //////////////////////////////////////////////////////

        public int eloRating
        {
            get
            {
                return m_eloRating;
            }
            set
            {
                m_eloRating = value;
                // The cache is cleared before eloLevel and eloGroup are read below, so the new
                // rating sets the level.
                m_cacheLevel = int.MinValue;

                // Adds progress to at most one rank achievement: the top level comes first, then
                // group PROFI, then ADVANCED. BEGINNER adds nothing. Progress is added on every
                // assignment, even when the rating is the same.
                if (eloLevel == CSuMConstants.ELO_RANKING_LIMITS.Length - 1)
                {
                    CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_RANK_GRANDMASTER, 1);
                }
                else if (eloGroup == EEloRankingGroup.PROFI)
                {
                    CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_RANK_PROFI, 1);
                }
                else if (eloGroup == EEloRankingGroup.ADVANCED)
                {
                    CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_RANK_ADVANCED, 1);
                }
            }
        }

        //////////////////////////////////////////////////////

        public int eloLevel
        {
            get
            {
                if (m_cacheLevel == int.MinValue)
                {
                    m_cacheLevel = 0;
                    // The level is the number of leading limits at or below the rating, so the
                    // limits must be ascending. Example: limits {1000, 1200, 1400} and rating 1250
                    // give level 2. The range is 0 (below the first limit) to Length (at or above
                    // all of them).
                    while (m_cacheLevel < CSuMConstants.ELO_RANKING_LIMITS.Length && CSuMConstants.ELO_RANKING_LIMITS[m_cacheLevel] <= eloRating)
                    {
                        m_cacheLevel++;
                    }
                }
                return m_cacheLevel;
            }
        }

        //////////////////////////////////////////////////////

        public EEloRankingGroup eloGroup
        {
            get
            {
                int level = eloLevel;
                // The group thresholds are compared against the level index, not the raw rating.
                if (level < CSuMConstants.ELO_RANKING_BEGINNER_LIMIT)
                {
                    return EEloRankingGroup.BEGINNER;
                }
                else if (level < CSuMConstants.ELO_RANKING_ADVANCED_LIMIT)
                {
                    return EEloRankingGroup.ADVANCED;
                }
                else
                {
                    return EEloRankingGroup.PROFI;
                }
            }
        }

        //////////////////////////////////////////////////////

        public int accumulatedScore
        {
            get
            {
                return m_accumulatedScore;
            }
            set
            {
                m_accumulatedScore = value;
            }
        }

        //////////////////////////////////////////////////////

        public CAchievementData GetAchievementData(string achievementId)
        {
            // Returns null for an id that has no entry.
            return m_achievementData.ContainsKey(achievementId) ? m_achievementData[achievementId] : null;
        }

        //////////////////////////////////////////////////////

        public void SetAchievementData(CAchievementData aAchData)
        {
            // Replaces the entry with the same Identifier, or adds one if there is none.
            m_achievementData[aAchData.Identifier] = aAchData;
        }

        //////////////////////////////////////////////////////

        public void Reset()
        {
            m_eloRating = CSuMConstants.PLAYER_BEGINNING_ELO_RATING;
            m_cacheLevel = int.MinValue;
            m_accumulatedScore = 0;
            m_bDidRateInAppStore = false;
            // Builds a new dictionary instead of clearing, so a dictionary handed out earlier
            // keeps its old contents.
            m_achievementData = new Dictionary<string, CAchievementData>();

            for (int i = 0; i < CSuMConstants.ACHIEVEMENT_IDS.Length; i++)
            {
                string achievementId = CSuMConstants.ACHIEVEMENT_IDS[i];
                CAchievementData achievementData = new CAchievementData(achievementId);
                m_achievementData[achievementData.Identifier] = achievementData;
            }
        }

        //////////////////////////////////////////////////////

        public void Deserialize(string aStringData)
        {
            Reset();

            JSONNode jsonData = JSON.Parse(aStringData);
            // Unparsable data or an empty object leaves the values set by Reset.
            if (jsonData == null || jsonData == "{}")
            {
                return;
            }

            // Writes the field directly rather than through eloRating, so loading does not add
            // achievement progress; the cache is then cleared.
            m_eloRating = jsonData["elo"].AsInt;
            m_cacheLevel = int.MinValue;
            m_accumulatedScore = jsonData["score"].AsInt;
            m_bDidRateInAppStore = jsonData["rated"].AsBool;

            // Saved achievements replace the default entries by Identifier; ids absent from the
            // save keep their fresh defaults.
            if (jsonData["achievements"] != null)
            {
                for (int i = 0; i < jsonData["achievements"].Count; i++)
                {
                    CAchievementData achievementData = CAchievementData.FromJSON(jsonData["achievements"][i]);
                    m_achievementData[achievementData.Identifier] = achievementData;
                }
            }
        }

        //////////////////////////////////////////////////////

        public string Serialize()
        {
            JSONNode jsonData = new JSONClass();
            // Values are stored as strings; Deserialize reads them back with AsInt and AsBool.
            jsonData["elo"] = m_eloRating.ToString();
            jsonData["score"] = m_accumulatedScore.ToString();
            jsonData["rated"] = m_bDidRateInAppStore.ToString();

            foreach (string achievementId in m_achievementData.Keys)
            {
                // In SimpleJSON, assigning at index -1 appends to the array.
                jsonData["achievements"][-1] = m_achievementData[achievementId].ToJSON();
            }

            return jsonData.ToString();
        }
    }
}
