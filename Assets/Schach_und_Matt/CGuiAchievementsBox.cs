/*
 * Shows a scrollable list of achievements that slides in and out with animations. OnStart builds
 * the list once: Configure clones a template entry for each enabled achievement id. It then calls
 * Hide so the box starts hidden. Show and Hide only start an animation and set the transition
 * flags; OnUpdate polls the animations to finish each transition. After a show it turns scroll
 * rendering back on, and after a hide it clears visibility and disables the focus catchers.
 * IsVisible is true from the start of Show until the hide animation has finished.
 */
using UnityEngine;
using MelveLio;

namespace Schach_und_Matt
{
    internal class CGuiAchievementsBox : CLogicGuiBase
    {
        private Animation m_animation;
        private bool m_bVisible = false;
        private CCCGuiScrollAreaVertical m_scrollArea;
        /// <summary>
        /// Indexed by position in ACHIEVEMENT_IDS; slots for ids skipped as disabled stay null.
        /// </summary>
        private CSuMAchievementBoxEntry[] m_achievementBoxEntries;
        /// <summary>
        /// m_bShowing and m_bHiding are never both true; each is cleared by OnUpdate when its
        /// animation stops playing.
        /// </summary>
        private bool m_bShowing = false;
        private bool m_bHiding = false;

        public CGuiAchievementsBox()
        {
            GuiScene = "Scn_AchievementBox";
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        public override void OnStart()
        {
            base.OnStart();

            // Requires at least one GUI screen containing an object named ScrollArea.
            GameObject scrollAreaGO = CUnityUtils.FindGameObject(GuiScreens[0].gameObject, "ScrollArea");
            m_scrollArea = scrollAreaGO.GetComponent<CCCGuiScrollAreaVertical>();

            CGuiElement achievementBoxScreen = FindElement("AchievementBox");
            m_animation = achievementBoxScreen.GetComponent<Animation>();

            // The focus catchers are enabled only from Show until the hide animation ends.
            FindElement("BtnDummy_FocusCatcher").Enabled = false;
            FindElement("BtnDummy_FocusCatcher2").Enabled = false;

            Configure();

            // Sets the out clip's time to its length before the first Hide call below plays it.
            m_animation["FiguresAnimOut"].time = m_animation["FiguresAnimOut"].length;
            Hide();
        }

        public bool IsVisible()
        {
            return m_bVisible;
        }

        public void Show()
        {
            // Scroll rendering stays off for the whole transition; OnUpdate turns it back on once
            // FiguresAnimIn has finished.
            m_scrollArea.RenderActive = false;
            m_scrollArea.MoveToTop(); // but don't show
            m_animation.Stop("FiguresAnimOut");
            m_animation.Play("FiguresAnimIn");

            m_bVisible  = true;
            m_bShowing  = true;
            m_bHiding   = false;

            FindElement("BtnDummy_FocusCatcher").Enabled = true;
            FindElement("BtnDummy_FocusCatcher2").Enabled = true;
        }

        public void Hide()
        {
            // m_bVisible is not cleared here; OnUpdate clears it after FiguresAnimOut ends, so
            // IsVisible stays true while the box animates out.
            m_scrollArea.RenderActive = false;
            m_animation.Stop("FiguresAnimIn");
            m_animation.Play("FiguresAnimOut");

            m_bShowing = false;
            m_bHiding = true;
        }

        private void Configure()
        {
            CPersistenceManager pMgr = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
            m_achievementBoxEntries = new CSuMAchievementBoxEntry[CSuMConstants.ACHIEVEMENT_IDS.Length];

            // The AchievementEntry element acts as a template; each entry is a clone of it.
            GameObject achievementPrefab = FindElement("AchievementEntry").gameObject;
            // The layer is set on the template before cloning, so every clone gets the GUI
            // screen's layer.
            CUnityUtils.SetLayerRecursive(achievementPrefab, GuiScreens[0].Layer);

            CPlayerScoreData aPlayerScoreData = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData;

            for (int i = 0; i < CSuMConstants.ACHIEVEMENT_IDS.Length; i++)
            {
                // Ids missing from ACHIEVEMENT_ENABLED get no entry. For example, with five ids
                // and three enabled, three clones are appended and two array slots remain null.
                if (CSuMConstants.ACHIEVEMENT_ENABLED.IndexOf(CSuMConstants.ACHIEVEMENT_IDS[i]) == -1)
                {
                    // hide achievement, because its not ready yet
                    continue;
                }

                // CPlayerScoreData.Reset creates an entry for every id in ACHIEVEMENT_IDS, so
                // these lookups find data.
                CAchievementData achievementData = aPlayerScoreData.GetAchievementData(CSuMConstants.ACHIEVEMENT_IDS[i]);

                GameObject achievementObject = (GameObject)Object.Instantiate(achievementPrefab);

                CSuMAchievementBoxEntry achievementBoxEntry = achievementObject.GetComponent<CSuMAchievementBoxEntry>();
                achievementBoxEntry.SetAchievementTitle(achievementData.meta.TitleLocaId);
                achievementBoxEntry.SetAchievementDesc(achievementData.meta.DescriptionLocaId);
                achievementBoxEntry.SetAchievementCompleted(achievementData.IsCompleted());

                m_scrollArea.AppendElement(achievementObject);
                m_achievementBoxEntries[i] = achievementBoxEntry;
            }

            // Clipping is applied once, after all entries are in place.
            m_scrollArea.ApplyClippingSettings();
            m_scrollArea.MoveToTop();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (m_bShowing || m_bHiding)
            {
                // The scroll area is recalculated every frame while the box animates.
                m_scrollArea.RecalculateScrollArea();

                if (m_bShowing)
                {
                    if (!m_animation.IsPlaying("FiguresAnimIn"))
                    {
                        // show animation finished
                        CDralaviaDebug.Log("show complete");
                        m_bShowing = false;
                        m_scrollArea.RenderActive = true;
                    }
                }
                else if (m_bHiding)
                {
                    if (!m_animation.IsPlaying("FiguresAnimOut"))
                    {
                        // hide animation finished
                        CDralaviaDebug.Log("hide complete");
                        m_bHiding = false;
                        m_bVisible = false;

                        FindElement("BtnDummy_FocusCatcher").Enabled = false;
                        FindElement("BtnDummy_FocusCatcher2").Enabled = false;
                    }
                }
            }
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);
            if (_Button.name == "Btn_CloseButton")
            {
                Hide();
            }
            else if (_Button.name == "Btn_Gamecenter")
            {
                // When not authenticated, this press only starts authentication; the native
                // achievement view needs another press.
                if (CSocialGamingManager.Instance.IsAuthenticated)
                {
                    CSocialGamingManager.Instance.ShowAchievements();
                }
                else
                {
                    CSocialGamingManager.Instance.Authenticate();
                }
            }
        }
    }
}
