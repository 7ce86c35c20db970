/*
 * Tracks in-app purchases with three stores: an amount per product id, the ids the player already
 * knows about, and the ids already played. A product counts as purchased only when its amount is
 * above 0. The known list is compared with IAP_PRODUCT_IDS to count unknown products. Serialize
 * writes the amounts as a JSON object and the known and played ids as arrays; Deserialize reads
 * the same layout.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace Schach_und_Matt
{
    public class CPurchaseData
    {
        private Dictionary<string, int> m_purchases = new Dictionary<string, int>();
        private List<string> m_knownPurchases = new List<string>();
        /// <summary>
        /// Reset does not touch this list, so played ids survive Reset.
        /// </summary>
        private List<string> m_playedPurchases = new List<string>();

        //////////////////////////////////////////////////////

        public CPurchaseData()
        {
            Reset();
        }

        //////////////////////////////////////////////////////

        public void Reset()
        {
            m_purchases = new Dictionary<string, int>();
            m_knownPurchases = new List<string>();
        }

        //////////////////////////////////////////////////////

        public void SetPurchasePlayed(string aPurchaseId)
        {
            // Ids are added only once, checked by a linear IndexOf.
            if (m_playedPurchases.IndexOf(aPurchaseId) == -1)
            {
                m_playedPurchases.Add(aPurchaseId);
            }
        }

        //////////////////////////////////////////////////////

        public bool IsPurchasedButNotPlayed(string aPurchaseId)
        {
            // True only when the stored amount is above 0 and the id was never marked played.
            if (IsPurchased(aPurchaseId) && !IsPurchasePlayed(aPurchaseId))
            {
                return true;
            }
            return false;
        }

        //////////////////////////////////////////////////////

        private bool IsPurchasePlayed(string aPurchaseId)
        {
            return m_playedPurchases.IndexOf(aPurchaseId) != -1;
        }

        //////////////////////////////////////////////////////

        public void SetPurchaseKnown(string aPurchaseId)
        {
            if (m_knownPurchases.IndexOf(aPurchaseId) == -1)
            {
                m_knownPurchases.Add(aPurchaseId);
            }
        }

        //////////////////////////////////////////////////////

        public bool IsPurchaseKnown(string aPurchaseId)
        {
            return m_knownPurchases.IndexOf(aPurchaseId) != -1;
        }

        //////////////////////////////////////////////////////

        public int GetNumUnknownPurchases()
        {
            int numUnknown = 0;
            // Only ids in IAP_PRODUCT_IDS are counted. For example, three products with one known
            // gives 2; known ids outside that list do not lower the count.
            for (int i = 0; i < CSuMConstants.IAP_PRODUCT_IDS.Length; i++)
            {
                if (!IsPurchaseKnown(CSuMConstants.IAP_PRODUCT_IDS[i]))
                {
                    numUnknown++;
                }
            }
            return numUnknown;
        }

        //////////////////////////////////////////////////////

        public int GetPurchasedAmount(string aPurchaseId)
        {
            // Unlike IsPurchased, this throws KeyNotFoundException for an id that was never set.
            return m_purchases[aPurchaseId];
        }

        //////////////////////////////////////////////////////

        public void SetPurchase(string aPurchaseId, int aAmount)
        {
            // Any amount is stored, but 0 or less still counts as not purchased.
            m_purchases[aPurchaseId] = aAmount;
        }

        //////////////////////////////////////////////////////

        public bool IsPurchased(string aPurchaseId)
        {
            return m_purchases.ContainsKey(aPurchaseId) && m_purchases[aPurchaseId] > 0;
        }

        //////////////////////////////////////////////////////

        public void Deserialize(string aStringData)
        {
            // Reset clears the amounts and known ids but not the played list, so the loaded played
            // ids are appended to whatever it already holds.
            Reset();

            JSONNode jsonData = JSON.Parse(aStringData);
            if (jsonData == null || jsonData == "{}")
            {
                return;
            }

            if (jsonData["purchased"] != null)
            {
                foreach (string purchaseId in jsonData["purchased"].Keys)
                {
                    m_purchases[purchaseId] = jsonData["purchased"][purchaseId].AsInt;
                }
            }

            if (jsonData["known"] != null)
            {
                for (int i = 0; i < jsonData["known"].Count; i++)
                {
                    // Added without a duplicate check, unlike SetPurchaseKnown.
                    m_knownPurchases.Add(jsonData["known"][i]);
                }
            }

            if (jsonData["played"] != null)
            {
                for (int i = 0; i < jsonData["played"].Count; i++)
                {
                    m_playedPurchases.Add(jsonData["played"][i]);
                }
            }
        }

        //////////////////////////////////////////////////////

        public string Serialize()
        {
            JSONClass jsonData = new JSONClass();

            jsonData["purchased"] = new JSONClass();
            foreach (string purchaseId in m_purchases.Keys)
            {
                // Amounts are written as strings and read back with AsInt.
                jsonData["purchased"][purchaseId] = m_purchases[purchaseId].ToString();
            }

            jsonData["known"] = new JSONArray();
            for (int i = 0; i < m_knownPurchases.Count; i++)
            {
                jsonData["known"][i] = m_knownPurchases[i];
            }

            jsonData["played"] = new JSONArray();
            for (int i = 0; i < m_playedPurchases.Count; i++)
            {
                jsonData["played"][i] = m_playedPurchases[i];
            }

            return jsonData.ToString();
        }
    }
}
