/*
 * A shared base for the castle room screens. It keeps a reference to the owning CCastleLogic and
 * the room's ERoom id. Through ITutorialScene, the tutorial can find marker positions by GUI
 * element name, identify the scene by room id, and disable this room's screen and the castle room
 * GUI during an action sequence. Sounds started through PlayAtmo and PlayJingle are recorded and
 * faded out when the room is removed. castleLogic must be set before the ghost speech or tutorial
 * hooks run, because they use it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Schach_und_Matt
{
    internal class CRoomBaseLogic : CLogicGuiBase, ITutorialScene
    {
        //////////////////////////////////////////////////////
        private CCastleLogic _castleLogic;
        public CCastleLogic castleLogic
        {
            get
            {
                return _castleLogic;
            }
            set
            {
                _castleLogic = value;
            }
        }
        //////////////////////////////////////////////////////
        private ERoom _roomId;
        public ERoom roomId
        {
            get
            {
                return _roomId;
            }
            set
            {
                _roomId = value;
            }
        }
        //////////////////////////////////////////////////////
        private List<string> m_AtmoSounds = new List<string>();
        private List<string> m_JingleSounds = new List<string>();
        //////////////////////////////////////////////////////
        public override void OnLoad()
        {
            base.OnLoad();
        }
        //////////////////////////////////////////////////////
        public override CLogicResult OnRemove()
        {
            // The sounds fade before base removal runs.
            FadeOutAllAtmos();
            FadeOutAllJingles();
            return base.OnRemove();
        }
        //////////////////////////////////////////////////////
        protected void PlayGhostOnClickSpeech()
        {
            int _GhostSpeechAssetId = -1;
            // Picks from one of three pools of speech asset ids: captain not unlocked, unlocked
            // below level 16, or level 16 and up. The index comes from CRandom.instance.Next with
            // the pool's length.
            if (CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainUnlocked)
            {
                if (CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel >= 16)
                {
                    int[] _ClickSpeech = { 7252, 7253, 7020 };
                    _GhostSpeechAssetId = _ClickSpeech[CRandom.instance.Next(_ClickSpeech.Length)];
                }
                else
                {
                    int[] _ClickSpeech = { 7249, 7250, 7251 };
                    _GhostSpeechAssetId = _ClickSpeech[CRandom.instance.Next(_ClickSpeech.Length)];
                }
            }
            else
            {
                int[] _ClickSpeech = { 7240, 7241, 7242, 7254, 7255 };
                _GhostSpeechAssetId = _ClickSpeech[CRandom.instance.Next(_ClickSpeech.Length)];
            }
            if (_GhostSpeechAssetId != -1)
            {
                // The speech plays through the castle's tutorial logic.
                castleLogic.tutorialLogic.PlaySpeech(null, _GhostSpeechAssetId, false);
            }
        }
        //////////////////////////////////////////////////////
        //////////////////////////////////////////////////////
        public Vector3 GetTutorialMarkerPosition(string aMarkerId)
        {
            CGuiElement aMarkerGuiElement = FindElement(aMarkerId);
            if (aMarkerGuiElement == null)
            {
                // A missing marker throws instead of returning a default position.
                throw new System.Exception("Tutorial Marker " + aMarkerId + "not found.");
            }
            return aMarkerGuiElement.transform.position;
        }
        //////////////////////////////////////////////////////
        public string GetTutorialSceneId()
        {
            // The scene id is the ERoom enum name as a string.
            return roomId.ToString();
        }
        //////////////////////////////////////////////////////
        public virtual void PreStartTutorialActionSequence(ETutorialState aTutorialState)
        {
            // Disables both this room's first screen and the castle room GUI's first screen;
            // PostTutorialActionSequence re-enables both, so the two calls must be paired.
            GuiScreens[0].Enabled(false);
            castleLogic.guiRoomBase.GuiScreens[0].Enabled(false);
        }
        //////////////////////////////////////////////////////
        public virtual void PostTutorialActionSequence(ETutorialState aTutorialState)
        {
            GuiScreens[0].Enabled(true);
            castleLogic.guiRoomBase.GuiScreens[0].Enabled(true);
        }

        public void PlayAtmo(string _AtmoName)
        {
            m_AtmoSounds.Add(_AtmoName);
            // Atmos loop until they are faded out; jingles play once but are still recorded for
            // fading.
            CAudioManager.Instance.Play(_AtmoName, PlayType.Loop);
        }
        public void PlayJingle(string _JingleName)
        {
            m_JingleSounds.Add(_JingleName);
            CAudioManager.Instance.Play(_JingleName, PlayType.Once);
        }
        public void FadeOutAllAtmos()
        {
            for (int i = 0; i < m_AtmoSounds.Count; i++)
            {
                CAudioManager.Instance.FadeOutAndDestroyGameObjectAndPrefab(m_AtmoSounds[i], 0.33f);
            }
        }
        public void FadeOutAllJingles()
        {
            for (int i = 0; i < m_JingleSounds.Count; i++)
            {
                CAudioManager.Instance.FadeOutAndDestroyGameObjectAndPrefab(m_JingleSounds[i], 0.33f);
            }
        }
    }
}
