/*
 * Runs the captain room. On entry it picks at most one speech from the save state, and tapping the
 * chessboard starts a match against the captain. While the captain is locked, the speech plays as
 * a tutorial sequence, and when that sequence ends the player is switched to the lookout. Once the
 * captain is unlocked, the speech is chosen by game-won state, first sighting, a newly reached
 * level or a repeat visit. The level 1 and level 16 speeches play as a sequence, so when it
 * finishes OnDralaviaEvent can open the rating or outro dialog stored in
 * m_afterSpeechSequenceAction. Dialog answers come back through the same OnDralaviaEvent and are
 * filtered by that stored action.
 */
using SharpChess;
using System.Collections.Generic;
using UnityEngine;

namespace Schach_und_Matt
{
    internal class CCaptainRoomLogic : CRoomBaseLogic, IDralaviaEventListener
    {
        /// <summary>
        /// Looked up in OnStart, so null until then; it shows the outro text after the level 16
        /// speech has ended.
        /// </summary>
        private MelveLio.CSuMOkDialog m_okDialog;
        /// <summary>
        /// Looked up in OnStart; it asks the rating question after the level 1 speech has ended.
        /// </summary>
        private MelveLio.CSuMYesNoDialog m_yesNoDialog;

        /// <summary>
        /// Kept so OnDralaviaEvent can tell by reference which finished sequence was this one; a speech
        /// not started as a sequence never matches either list.
        /// </summary>
        private List<CTutorialAction> m_captKickOutSequence = null;
        private List<CTutorialAction> m_normalSpeechSequence = null;

        /// <summary>
        /// Chosen in PlayCaptainOnEnterSpeech before the speech starts and acted on by
        /// TriggerAfterSpeechSequenceAction when the normal sequence ends. It also gates the dialog
        /// handlers, so each dialog's answers are handled only in the matching case.
        /// </summary>
        private enum EAfterSpeechSequenceAction
        {
            NONE,
            SHOW_DIALOG_PLEASE_RATE,
            SHOW_DIALOG_OUTRO
        }

        /// <summary>
        /// Stays NONE unless the entry speech was the one for captain level 1 or 16.
        /// </summary>
        private EAfterSpeechSequenceAction m_afterSpeechSequenceAction = EAfterSpeechSequenceAction.NONE;

        public CCaptainRoomLogic()
        {
            // Only names the GUI scene; the dialogs and event listeners are wired up in OnStart.
            GuiScene = "Scn_Captain";
        }

        public override void OnStart()
        {
            base.OnStart();

            // A fresh entry into the ship plays the jingle, but returning from a chess game skips
            // it.
            if (!castleLogic.castleLogicParams.bComingBackFromChessGame)
            {
                PlayJingle("sfx_jingle_enter_ship");
            }

            PlayAtmo("sfx_ship_atmo_inside");

            m_okDialog = FindElement("DialogOK") as MelveLio.CSuMOkDialog;
            m_okDialog.AddDralaviaEventListener(this);

            m_yesNoDialog = FindElement("DialogYesNo") as MelveLio.CSuMYesNoDialog;
            m_yesNoDialog.AddDralaviaEventListener(this);

            // Needed so the end of a speech sequence comes back through OnDralaviaEvent; OnEnd removes
            // this listener again.
            castleLogic.tutorialLogic.AddDralaviaEventListener(this);

            // Must run before the flag below is cleared, because the speech choice leaves out
            // several speeches when the player is coming back from a chess game.
            PlayCaptainOnEnterSpeech();

            // Cleared here so the next entry into this room counts as a normal visit.
            castleLogic.castleLogicParams.bComingBackFromChessGame = false;
        }

        public override void OnEnd()
        {
            base.OnEnd();

            // The null checks keep OnEnd from throwing when castleLogic or its tutorialLogic is
            // missing.
            if (castleLogic != null && castleLogic.tutorialLogic != null)
            {
                castleLogic.tutorialLogic.RemoveDralaviaEventListener(this);
            }
        }

        /// <summary>
        /// Chooses one speech id and how to play it. lastSeenCaptainLevelDrago is compared with
        /// captainLevel so that each new level's speech is heard once, and the seen level is saved
        /// before the speech starts.
        /// </summary>
        private void PlayCaptainOnEnterSpeech()
        {
            CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
            if (persistence.saveGameData.captainUnlocked)
            {
                // -1 means no speech. It keeps that value when the player returns from a match in
                // the game-won or repeat-visit branch, and then nothing plays.
                int speechEventId = -1;
                bool doSequence = false;

                // After the game is won, level tracking is skipped and one of three speeches is
                // picked at random, except when returning from a match.
                if (persistence.saveGameData.gameWon)
                {
                    if (!castleLogic.castleLogicParams.bComingBackFromChessGame)
                    {
                        int[] speechIds = { 11006, 11007, 11008 };
                        speechEventId = speechIds[CRandom.instance.Next(speechIds.Length)];
                    }
                }
                else
                {
                    // -1 marks that the captain has not been seen since unlocking. This test must
                    // come before the level comparison, because -1 is lower than any level and
                    // would otherwise fall into the level-up branch.
                    if (persistence.saveGameData.lastSeenCaptainLevelDrago == -1)
                    {
                        // Recording the current level here means no level-up speech plays for the
                        // level the captain had when first met.
                        persistence.saveGameData.lastSeenCaptainLevelDrago = persistence.saveGameData.captainLevel;
                        persistence.SaveGame();

                        int[] speechIds = { 11004 };
                        speechEventId = speechIds[CRandom.instance.Next(speechIds.Length)];
                    }
                    else if (persistence.saveGameData.lastSeenCaptainLevelDrago < persistence.saveGameData.captainLevel)
                    {
                        // The level 1 speech goes through a sequence so the rating dialog can
                        // follow it.
                        if (persistence.saveGameData.captainLevel == 1)
                        {
                            doSequence = true;
                            SetAfterSpeechSequenceAction(EAfterSpeechSequenceAction.SHOW_DIALOG_PLEASE_RATE);
                        }

                        // Saved before the speech plays, so leaving mid-speech still counts the
                        // level as seen.
                        persistence.saveGameData.lastSeenCaptainLevelDrago = persistence.saveGameData.captainLevel;
                        persistence.SaveGame();

                        // Holds one entry per level and is indexed by captainLevel - 1, so levels
                        // 1 to 16 map to the sixteen entries; levels 5 to 7 reuse the ids of
                        // levels 1 to 3. Example: lastSeen 3 and captainLevel 8 give index 7,
                        // which is 11020, played directly because doSequence stays false.
                        int[] speechIds = {
                                             11016, // level 1
                                             11017, // 2
                                             11018, // 3
                                             11019, // 4
                                             11016, // 5
                                             11017, // 6
                                             11018, // 7
                                             11020, // 8
                                             11021, // 9
                                             11022, // 10
                                             11023, // 11
                                             11024, // 12
                                             11025, // 13
                                             11026, // 14
                                             11027, // 15
                                             11028  // 16
                                         };

                        speechEventId = speechIds[persistence.saveGameData.captainLevel - 1];

                        // The last level also plays as a sequence, and the outro dialog follows
                        // it.
                        if (persistence.saveGameData.captainLevel == 16)
                        {
                            doSequence = true;
                            SetAfterSpeechSequenceAction(EAfterSpeechSequenceAction.SHOW_DIALOG_OUTRO);
                        }
                    }
                    else
                    {
                        // A repeat visit with no new level plays one fixed speech, skipped when
                        // coming back from a match.
                        if (!castleLogic.castleLogicParams.bComingBackFromChessGame)
                        {
                            int[] speechIds = { 11005 };
                            speechEventId = speechIds[CRandom.instance.Next(speechIds.Length)];
                        }
                    }
                }

                if (speechEventId != -1)
                {
                    // Only the list stored in m_normalSpeechSequence is recognised when its
                    // finished event arrives. A direct PlaySpeech leads to no follow-up action.
                    if (doSequence)
                    {
                        m_normalSpeechSequence = new List<CTutorialAction>();
                        m_normalSpeechSequence.Add(CTutorialAction.SpeechAndWait(null, speechEventId));
                        castleLogic.tutorialLogic.PlayTutorialActionSequence(m_normalSpeechSequence);
                    }
                    else
                    {
                        castleLogic.tutorialLogic.PlaySpeech(null, speechEventId, false);
                    }
                }
            }
            else
            {
                // Locked captain: every entry plays a speech, and that speech always runs as the
                // kick-out sequence.
                int speechEventId = -1;

                // The first visit to the room gets its own speech; later visits pick one of two at
                // random.
                if (castleLogic.tutorialLogic.IsFirstVisitOfCurrentRoom())
                {
                    speechEventId = 11000;
                }
                else
                {
                    int[] speechIds = { 11001, 11003 };
                    speechEventId = speechIds[CRandom.instance.Next(speechIds.Length)];
                }

                // When this sequence ends, OnDralaviaEvent switches to the lookout, so a locked captain
                // never leaves the player here.
                m_captKickOutSequence = new List<CTutorialAction>();
                m_captKickOutSequence.Add(CTutorialAction.SpeechAndWait(null, speechEventId));
                castleLogic.tutorialLogic.PlayTutorialActionSequence(m_captKickOutSequence);
            }
        }

        /// <summary>
        /// Plays one of five speeches at random when the pirate is tapped. It touches neither
        /// sequence nor the follow-up action.
        /// </summary>
        private void PlayCaptainOnClickSpeech()
        {
            int[] speechIds = { 11009, 11010, 11011, 11012, 11013 };
            int speechEventId = speechIds[CRandom.instance.Next(speechIds.Length)];

            castleLogic.tutorialLogic.PlaySpeech(null, speechEventId, false);
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            // The chessboard starts a match only once the captain is unlocked; before that, a tap
            // is only tracked.
            if (_Button.name == "Knight")
            {
                CTrackingManager.Instance.OnButton("Chessboard");

                CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
                if (persistence.saveGameData.captainUnlocked)
                {
                    CCaptainMatchLogicParams param = new CCaptainMatchLogicParams();
                    // The human always plays White. Difficulty is the saved captainLevel, the same
                    // value that picks the entry speech.
                    param.humanColor = SharpChess.Model.Player.PlayerColourNames.White;
                    param.difficultyLevel = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.captainLevel;

                    CGameManager.Instance.SwitchGameState(EGameState.MATCH_CAPTAIN, param);
                }

            }
            else if (_Button.name == "Btn_Pirate")
            {
                CTrackingManager.Instance.OnButton("Pirate");

                PlayCaptainOnClickSpeech();
            }
        }

        /// <summary>
        /// Handles three sources: the tutorial logic's sequence-finished event, matched by list
        /// reference, and the answers from the two dialogs.
        /// </summary>
        public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
        {
            if (aSource == castleLogic.tutorialLogic)
            {
                if (aEventId == CTutorialLogic.EVENT_ACTION_SEQUENCE_FINISHED)
                {
                    List<CTutorialAction> tutSeq = aEventData as List<CTutorialAction>;

                    // The comparison is by reference, so only the exact list built in
                    // PlayCaptainOnEnterSpeech matches.
                    if (tutSeq == m_captKickOutSequence)
                    {
                        castleLogic.SwitchRoom(ERoom.LOOKOUT);
                    }
                    else if (tutSeq == m_normalSpeechSequence)
                    {
                        TriggerAfterSpeechSequenceAction();
                    }
                }
            }
            else if (aSource == m_yesNoDialog)
            {
                // Answers are acted on only while the rating dialog is the pending follow-up.
                if (m_afterSpeechSequenceAction == EAfterSpeechSequenceAction.SHOW_DIALOG_PLEASE_RATE)
                {
                    if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                    {
                        m_yesNoDialog.Hide();

                        // A yes answer is stored in playerScoreData and saved before the store
                        // page opens.
                        CDralaviaMasterManager.Instance.Get<CPersistenceManager>().playerScoreData.didRateInAppStore = true;
                        CDralaviaMasterManager.Instance.Get<CPersistenceManager>().SavePlayerScoreData();

                        Application.OpenURL(CSuMConstants.STORE_RATE_URL);
                    }
                    else if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_NO)
                    {
                        m_yesNoDialog.Hide();
                    }
                }
            }
            else if (aSource == m_okDialog)
            {
                // The OK answer leads to the credits only when the dialog was opened as the outro.
                if (m_afterSpeechSequenceAction == EAfterSpeechSequenceAction.SHOW_DIALOG_OUTRO)
                {
                    if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
                    {
                        m_okDialog.Hide();

                        // The credits are added as an exclusive logic in game-end mode.
                        CLogicManager.Instance.AddLogicExclusive<CMenuCredits>(new CMenuCreditsParams() { gameEndMode = true });
                    }
                }
            }
        }

        private void SetAfterSpeechSequenceAction(EAfterSpeechSequenceAction aAction)
        {
            m_afterSpeechSequenceAction = aAction;
        }

        /// <summary>
        /// Runs only after the normal speech sequence has ended. NONE matches no case, so nothing
        /// is shown.
        /// </summary>
        private void TriggerAfterSpeechSequenceAction()
        {
            switch (m_afterSpeechSequenceAction)
            {
                case EAfterSpeechSequenceAction.SHOW_DIALOG_PLEASE_RATE:
                    {
                        m_yesNoDialog.SetText(7243);
                        m_yesNoDialog.Show();
                    }
                    break;
                case EAfterSpeechSequenceAction.SHOW_DIALOG_OUTRO:
                    {
                        // The win sound starts before the outro text appears.
                        CAudioManager.Instance.Play("sfx_ingame_player_win");
                        m_okDialog.SetText(7332);
                        m_okDialog.Show();
                    }
                    break;
            }
        }
    }
}
