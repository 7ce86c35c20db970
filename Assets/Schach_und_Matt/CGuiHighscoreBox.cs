/*
 * Shows the player's rating, accumulated score and level title in a box, and closes it by playing
 * an exit animation before the logic removes itself. OnStart hides the name text and title light,
 * caches the box's Animation and writes the localized score texts. Leave starts the exit
 * animation, and OnUpdate polls it each frame, removing this logic once it stops. The leaderboard
 * button shows the default leaderboard, or starts authentication when the player is not signed in.
 */
using UnityEngine;

namespace Schach_und_Matt
{
    class CGuiHighscoreBox : CLogicGuiBase
    {
        
        Animation m_LeaveAnimation;
        /// <summary>
        /// Set by Leave; from then on OnUpdate checks each frame whether the exit animation has
        /// stopped.
        /// </summary>
        bool m_bLeaving = false;

        public CGuiHighscoreBox()
        {
            base.GuiScene = "Scn_HighscoreBox";
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        public override void OnStart()
        {
            base.OnStart();

            (FindElement("TextName") as CGuiTextBox).Enabled = false;
            (FindElement("TextName") as CGuiTextBox).RenderActive = false;
            FindElement("LightTitle").Enabled = false;
            FindElement("LightTitle").RenderActive = false;
            CGuiElement g = FindElement("HighscoreBox");
            // Cached here because OnUpdate polls this Animation every frame while leaving.
            m_LeaveAnimation = g.GetComponent<Animation>();

            CPersistenceManager p = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();

            int eloScore = p.playerScoreData.eloRating;
            int highScore = p.playerScoreData.accumulatedScore;

            (FindElement("TextEloScore") as CGuiTextBox).Text = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7302, eloScore.ToString());
            (FindElement("TextEloScore") as CGuiTextBox).renderer.material = CGameManager.WhiteTextMaterial;
            (FindElement("TextHighscore") as CGuiTextBox).Text = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7280, highScore.ToString());
            (FindElement("TextHighscore") as CGuiTextBox).renderer.material = CGameManager.WhiteTextMaterial;
            // The title text id is 7124 offset by the level, so level 3 reads entry 7127.
            int eloLevel = p.playerScoreData.eloLevel;
            (FindElement("TextName") as CGuiTextBox).Text = CSingleton<CDralaviaLocaManager>.GetInstance().Get(7124 + eloLevel);
            (FindElement("TextName") as CGuiTextBox).renderer.material = CGameManager.WhiteTextMaterial;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (m_bLeaving)
            {
                // Removal waits until the exit animation is no longer playing, so the box is not
                // torn down mid-animation.
                if (!m_LeaveAnimation.isPlaying)
                    CLogicManager.Instance.RemoveLogic(this);
            }
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);
            if (_Button.name == "Btn_CloseButton")
            {
                Leave();
            }
            else if (_Button.name == "Btn_Gamecenter")
            {
                if (CSocialGamingManager.Instance.IsAuthenticated)
                {
                    CSocialGamingManager.Instance.ShowLeaderboard(CSuMConstants.LEADERBOARD_DEFAULT_ID);
                }
                else
                {
                    // Authenticating does not open the leaderboard; a later press, once
                    // authenticated, does.
                    CSocialGamingManager.Instance.Authenticate();
                }
            }
        }
        public void Leave()
        {
            m_bLeaving = true;
            m_LeaveAnimation.Play("FiguresAnimOut");
        }
    }
}
