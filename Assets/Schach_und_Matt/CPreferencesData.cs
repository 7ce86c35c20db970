/*
 * Stores the subtitles flag and the cross-promo last-viewed value, and also carries
 * CAudioManager's serialized state as a Base64 string in the same JSON. Serialize reads the audio
 * state from the manager. Deserialize writes it back, then sets the music, SFX and speech volumes
 * to constant defaults. Unlike the other data classes, Deserialize does not call Reset first. It
 * overwrites the subtitles and cross-promo fields from the JSON.
 */
using System.IO;
using SimpleJSON;

namespace Schach_und_Matt
{
    public class CPreferencesData
    {
        public ulong CrossPromoManagerLastViewedDate
        {
            get
            {
                return m_CrossPromoManagerLastViewedDate;
            }
            set
            {
                m_CrossPromoManagerLastViewedDate = value;
            }
        }

        //////////////////////////////////////////////////////

        public bool SubtitlesEnabled
        {
            get
            {
                return m_bSubtitlesEnabled;
            }
            set
            {
                m_bSubtitlesEnabled = value;
            }
        }

        //////////////////////////////////////////////////////

        private bool m_bSubtitlesEnabled = true;
        private ulong m_CrossPromoManagerLastViewedDate = 0;

        //////////////////////////////////////////////////////

        public CPreferencesData()
        {
            Reset();
        }

        //////////////////////////////////////////////////////

        public void Reset()
        {
            m_CrossPromoManagerLastViewedDate = 0;
            m_bSubtitlesEnabled = true;
        }

        //////////////////////////////////////////////////////

        public void Deserialize(string aStringData)
        {
            JSONNode jsonData = JSON.Parse(aStringData);
            if (jsonData == null || jsonData == "{}")
            {
                return;
            }

            string audioManagerData = jsonData["AudioManager"];
            // The audio state is encoded as Base64 so it can be stored as a JSON string.
            byte[] audioManagerBytes = DralaviaConvert.FromBase64String(audioManagerData);
            MemoryStream stream = new MemoryStream(audioManagerBytes);
            CAudioManager.Instance.DeSerialize(stream);

            // These calls run after the restore, so the category volumes in the saved audio state
            // are replaced by the constants.
            CAudioManager.Instance.SetCategoryVolume(AudioCategory.MUSIC, CSuMConstants.DEFAULT_MUSIC_VOLUME);
            CAudioManager.Instance.SetCategoryVolume(AudioCategory.SFX, CSuMConstants.DEFAULT_SFX_VOLUME);
            CAudioManager.Instance.SetCategoryVolume(AudioCategory.SPEECH, CSuMConstants.DEFAULT_SPEECH_VOLUME);

            // bool.TryParse sets false on failure, so a missing or malformed Subtitles value turns
            // subtitles off instead of keeping the default true. It reads the "True"/"False" text
            // written by Serialize.
            bool.TryParse(jsonData["Subtitles"], out m_bSubtitlesEnabled);

            ulong crossPromoDate = 0;
            // A missing or unparsable value stores 0.
            ulong.TryParse(jsonData["CrossPromoDate"], out crossPromoDate);
            CrossPromoManagerLastViewedDate = crossPromoDate;
        }

        //////////////////////////////////////////////////////

        public string Serialize()
        {
            MemoryStream stream = new MemoryStream();
            CAudioManager.Instance.Serialize(stream);
            string audioManagerData = DralaviaConvert.ToBase64String(stream.GetBuffer());

            JSONClass jsonData = new JSONClass();
            jsonData["AudioManager"] = audioManagerData;
            jsonData["Subtitles"] = m_bSubtitlesEnabled.ToString();
            jsonData["CrossPromoDate"] = CrossPromoManagerLastViewedDate.ToString();

            return jsonData.ToString();
        }
    }
}
