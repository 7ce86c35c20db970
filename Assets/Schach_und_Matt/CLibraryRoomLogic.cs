/*
 * Runs the library room. It owns an achievements box logic for its lifetime and routes button taps
 * to the chess book, a training match, the achievement, ranking and figure boxes, and the ghost.
 * It also plays a ghost speech on entry. Taps are ignored while any of the three overlay boxes is
 * open. On the first visit after the captain is unlocked, the entry speech is a three-step
 * tutorial sequence, and m_pirateUnlockedSequenceAction then walks a chain:
 * PostTutorialActionSequence opens the OK dialog, its OK answer opens the rating question, and
 * either rating answer ends the chain.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Schach_und_Matt
{
    internal partial class CLibraryRoomLogic : CRoomBaseLogic, IDralaviaEventListener
    {
        /// <summary>
        /// Looked up in OnStart; it shows the pirate-unlocked text in the chain.
        /// </summary>
        private MelveLio.CSuMOkDialog m_okDialog;
        /// <summary>
        /// Looked up in OnStart; it asks the rating question in the chain.
        /// </summary>
        private MelveLio.CSuMYesNoDialog m_yesNoDialog;

        /// <summary>
        /// Defines the chain's order. SCHEDULE_START and END only store a state, the two
        /// SHOW_DIALOG values show their dialog, and NONE means no chain has started.
        /// </summary>
        private enum EPirateUnlockedSequenceAction
        {
            NONE,
            SCHEDULE_START,
            SHOW_DIALOG_PIRATE_UNLOCKED,
            SHOW_DIALOG_PLEASE_RATE,
            END
        }
        private EPirateUnlockedSequenceAction m_pirateUnlockedSequenceAction = EPirateUnlockedSequenceAction.NONE;

        /// <summary>
        /// Added in OnLoad and removed in OnRemove, so it exists across every start and end of this
        /// room.
        /// </summary>
        private CGuiAchievementsBox m_guiAchievementsBox;

        public CLibraryRoomLogic()
        {
            GuiScene = "Scn_Library";
        }

        public override void OnLoad()
        {
            base.OnLoad();

            m_guiAchievementsBox = CLogicManager.Instance.AddLogic<CGuiAchievementsBox>();
        }

        public override void OnStart()
        {
            base.OnStart();

            PlayAtmo("sfx_library_atmo_torches");
            PlayJingle("sfx_jingle_enter_library");

            // Runs before the dialogs are looked up below. That order works because starting the
            // chain only stores a state, and the dialogs are shown later.
            PlayGhostOnEnterSpeech();

            castleLogic.castleLogicParams.bComingBackFromChessGame = false;

            m_okDialog = FindElement("DialogOK") as MelveLio.CSuMOkDialog;
            m_okDialog.AddDralaviaEventListener(this);

            m_yesNoDialog = FindElement("DialogYesNo") as MelveLio.CSuMYesNoDialog;
            m_yesNoDialog.AddDralaviaEventListener(this);
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override CLogicResult OnRemove()
        {
            CLogicManager.Instance.RemoveLogic(m_guiAchievementsBox);

            return base.OnRemove();
        }

        /// <summary>
        /// Returns false before OnLoad has created the box.
        /// </summary>
        public bool IsAchievementsBoxVisible()
        {
            return m_guiAchievementsBox != null && m_guiAchievementsBox.IsVisible();
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            // An open chess box, an open highscore box or a visible achievements box blocks every
            // tap, so buttons behind the overlay do not react.
            if (CLogicManager.Instance.GetLogic<CGuiChessBox>() != null
                || CLogicManager.Instance.GetLogic<CGuiHighscoreBox>() != null
                || m_guiAchievementsBox.IsVisible())
            {
                return;
            }

            if (_Button.name == "Btn_Book")
            {
                CTrackingManager.Instance.OnButton("Book");

                castleLogic.SwitchRoom(ERoom.CHESSBOOK);
            }
            else if (_Button.name == "Knight")
            {
                CTrackingManager.Instance.OnButton("Chessboard");

                // The training match starts with no parameters.
                CGameManager.Instance.SwitchGameState(EGameState.MATCH_TRAINING, null);
            }
            else if (_Button.name == "Btn_Achievements")
            {
                CTrackingManager.Instance.OnButton("Achievement");

                m_guiAchievementsBox.Show();
            }
            else if (_Button.name == "Btn_Ranking")
            {
                CTrackingManager.Instance.OnButton("Ranking");

                CLogicManager.Instance.AddLogic<CGuiHighscoreBox>();
            }
            else if (_Button.name == "Btn_Figures")
            {
                CTrackingManager.Instance.OnButton("Figures");

                CLogicManager.Instance.AddLogic<CGuiChessBox>();
            }
            else if (_Button.name == "Btn_Ghost")
            {
                CTrackingManager.Instance.OnButton("Ghost");

                PlayGhostOnClickSpeech();
            }
        }

        /// <summary>
        /// Plays only when the captain is unlocked. A captain level higher than the last seen one
        /// plays that level's speech once. When the levels are equal and the game is won, one of
        /// four speeches is picked at random. Otherwise nothing plays.
        /// </summary>
        private void PlayGhostOnEnterSpeech()
        {
            CSaveGameData saveGameData = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData;
            if (saveGameData.captainUnlocked == true)
            {
                if (saveGameData.lastSeenCaptainLevelGhost < saveGameData.captainLevel)
                {
                    // -1 marks the first visit since unlocking. Three speeches play as one
                    // sequence, and the chain is scheduled to begin when that sequence ends.
                    if (saveGameData.lastSeenCaptainLevelGhost == -1)
                    {
                        List<CTutorialAction> tutSeq = new List<CTutorialAction>();
                        tutSeq.Add(CTutorialAction.SpeechAndWait(null, 7149));
                        tutSeq.Add(CTutorialAction.SpeechAndWait(null, 7150));
                        tutSeq.Add(CTutorialAction.SpeechAndWait(null, 7151));
                        castleLogic.tutorialLogic.PlayTutorialActionSequence(tutSeq);

                        TriggerPirateUnlockedSequenceAction(EPirateUnlockedSequenceAction.SCHEDULE_START);
                    }
                    else
                    {
                        // Speech ids follow the level in order; for example, level 3 gives 7153 +
                        // 2 = 7155.
                        int speechEventId = 7153 + (saveGameData.captainLevel - 1);
                        castleLogic.tutorialLogic.PlaySpeech(null, speechEventId, false);
                    }

                    // Saving the seen level keeps the same level's speech from playing on the next
                    // visit.
                    saveGameData.lastSeenCaptainLevelGhost = saveGameData.captainLevel;
                    CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SaveGame();
                }
                else
                {
                    if (saveGameData.gameWon == true)
                    {
                        int[] speechEventIds = { 
                                                7252,
                                                7253,
                                                7020,
                                                7169,
                                              };

                        int speechEventId = speechEventIds[CRandom.instance.Next(speechEventIds.Length)];
                        castleLogic.tutorialLogic.PlaySpeech(null, speechEventId, false);
                    }
                }
            }
        }

        public override void PostTutorialActionSequence(ETutorialState aTutorialState)
        {
            base.PostTutorialActionSequence(aTutorialState);

            // The tutorial step takes priority: it disables the first GUI screen and highlights
            // tut_05 instead of advancing the chain.
            if (aTutorialState == ETutorialState.STEP_01_LIBRARY)
            {
                GuiScreens[0].Enabled(false);
                castleLogic.tutorialLogic.ShowHighlight("tut_05", true, false);
            }
            else if (m_pirateUnlockedSequenceAction == EPirateUnlockedSequenceAction.SCHEDULE_START)
            {
                // Only a scheduled chain advances here. The check depends on the stored state, not
                // on which sequence ended.
                TriggerPirateUnlockedSequenceAction(EPirateUnlockedSequenceAction.SHOW_DIALOG_PIRATE_UNLOCKED);
            }
        }

        /// <summary>
        /// Stores the new state first, then shows the dialog for the two dialog states; any other
        /// state only changes the stored value.
        /// </summary>
        private void TriggerPirateUnlockedSequenceAction(EPirateUnlockedSequenceAction aAction)
        {
            m_pirateUnlockedSequenceAction = aAction;

            switch (m_pirateUnlockedSequenceAction)
            {
                case EPirateUnlockedSequenceAction.SHOW_DIALOG_PIRATE_UNLOCKED:
                    {
                        m_okDialog.SetText(7152);
                        m_okDialog.Show();
                    }
                    break;
                case EPirateUnlockedSequenceAction.SHOW_DIALOG_PLEASE_RATE:
                    {
                        m_yesNoDialog.SetText(7243);
                        m_yesNoDialog.Show();
                    }
                    break;
            }
        }

        public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
        {
            if (aSource == m_okDialog)
            {
                // OK always hides the dialog, but it leads on to the rating question only while
                // the pirate-unlocked step is current.
                if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
                {
                    m_okDialog.Hide();

                    if (m_pirateUnlockedSequenceAction == EPirateUnlockedSequenceAction.SHOW_DIALOG_PIRATE_UNLOCKED)
                    {
                        TriggerPirateUnlockedSequenceAction(EPirateUnlockedSequenceAction.SHOW_DIALOG_PLEASE_RATE);
                    }
                }
            }
            else if (aSource == m_yesNoDialog)
            {
                // Rating answers count only in this state. Yes also records and saves the rating
                // flag and opens the store page, and either answer ends the chain.
                if (m_pirateUnlockedSequenceAction == EPirateUnlockedSequenceAction.SHOW_DIALOG_PLEASE_RATE)
                {
                    if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                    {
                        m_yesNoDialog.Hide();

                        CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.didRateInAppStore = true;
                        CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SavePlayerScoreData();

                        Application.OpenURL(CSuMConstants.STORE_RATE_URL);

                        TriggerPirateUnlockedSequenceAction(EPirateUnlockedSequenceAction.END);
                    }
                    else if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_NO)
                    {
                        m_yesNoDialog.Hide();

                        TriggerPirateUnlockedSequenceAction(EPirateUnlockedSequenceAction.END);
                    }
                }
            }
        }
    }
}
