/*
 * Drives the castle hub screen, which has two view positions, up and down, and moves between them
 * with the Castle_Sprite animations. The static isScrolledUp outlives each room-logic instance, so
 * the next visit opens in the last position; entering a bought extra room sets it to false, so
 * returning lands on the down view. ScrollUp and ScrollDown only start an animation and hide the
 * controls. OnUpdate then polls that animation every frame and, once it stops, calls the matching
 * finished handler, which restores the controls and records the position. Button taps are ignored
 * while a scroll runs. OnStart marks each lesson room button by progress and locks unbought
 * extra-room buttons, and OnUpdate shows a ring for a bought but unplayed room while no tutorial
 * sequence plays.
 */
using System;
using UnityEngine;

namespace Schach_und_Matt
{
    internal class CCastleRoomLogic : CRoomBaseLogic, IDralaviaEventListener
    {
        /// <summary>
        /// A static constructor runs once before the type is first used, so the first visit starts
        /// in the up position.
        /// </summary>
        static CCastleRoomLogic()
        {
            isScrolledUp = true;
        }

        /// <summary>
        /// Being static, it is shared by all instances and kept between visits. It is written by
        /// the two scroll-finished handlers and by the extra-room buttons.
        /// </summary>
        public static bool isScrolledUp { get; set; }

        private MelveLio.CSuMOkDialog m_notPurchasedDialog = null;
        /// <summary>
        /// Non-null only while a down scroll started by ScrollDown is playing; OnUpdate sets it
        /// back to null when the animation stops.
        /// </summary>
        private Animation m_animScrollDown = null;
        /// <summary>
        /// Non-null only while an up scroll started by ScrollUp is playing; together with the field
        /// above it makes IsCurrentlyScrolling true.
        /// </summary>
        private Animation m_animScrollUp = null;
        private CGuiElement m_elemNewIAPRing = null;
        /// <summary>
        /// Holds the requested ring state. OnUpdate applies it to m_elemNewIAPRing each frame, so
        /// the show and hide helpers never touch the element themselves.
        /// </summary>
        private bool m_bShowNewIAPRing = false;

        public CCastleRoomLogic()
        {
            GuiScene = "Scn_Castle";
        }

        public override void OnStart()
        {
            base.OnStart();

            // The ring starts hidden and the request flag starts false, so the ring appears only
            // if the purchase check below asks for it.
            m_elemNewIAPRing = FindElement("Ring_NewIAP");
            m_bShowNewIAPRing = false;
            m_elemNewIAPRing.Enabled = false;
            m_elemNewIAPRing.RenderActive = false;

            // In the up position the up button is not needed, and only this branch checks for the
            // marker, because the down view is never given one.
            if (isScrolledUp)
            {
                FindElement("Button_Scn_Up").RenderActive = false;
                FindElement("Button_Scn_Up").Enabled = false;

                if (IsAnyRoomPurchasedButNotPlayed())
                {
                    ShowNewRoomIAPMarker();
                }

                CAudioManager.Instance.TryPlay("sfx_stable_atmo_outside", PlayType.Loop);
            }
            else
            {
                // In the down position, the animation clock is set to its end before playing, so
                // the sprite shows the final down frame at once and no scroll is seen. The
                // animation is not stored in m_animScrollDown, so no finished handler runs for it.
                Animation animation = FindElement("Castle_Sprite").GetComponent<Animation>();
                animation["CastleAnim_Down"].time = animation["CastleAnim_Down"].length;
                animation.Play("CastleAnim_Down");
                FindElement("Button_Scn_Down").RenderActive = false;
                FindElement("Button_Scn_Down").Enabled = false;

                CAudioManager.Instance.TryPlay("sfx_cellar_atmo_torches", PlayType.Loop);
            }

            PlayJingle("sfx_jingle_enter_castle");

            // Each button is paired with a lesson id so that its marker shows that lesson's
            // progress.
            SetupRoomButton("Button_Scn_Barn", "knight");
            SetupRoomButton("Button_Scn_Bedroom", "queen");
            SetupRoomButton("Button_Scn_Kitchen", "pawn");
            SetupRoomButton("Button_Scn_Saloon", "king");
            SetupRoomButton("Button_Scn_Tower", "rook");
            SetupRoomButton("Button_Scn_Weapons", "bishop");

            // Each extra-room button carries its product id and shows a lock until that product is
            // bought.
            SetupIAPRoomButton("Button_Scn_InApp_1", CSuMConstants.IAP_PRODUCT_ID_ROOM_1);
            SetupIAPRoomButton("Button_Scn_InApp_2", CSuMConstants.IAP_PRODUCT_ID_ROOM_2);
            SetupIAPRoomButton("Button_Scn_InApp_3", CSuMConstants.IAP_PRODUCT_ID_ROOM_3);

            // Found with GameObject.Find rather than FindElement. Its text is set once here, and
            // it starts hidden until a locked room is tapped.
            m_notPurchasedDialog = GameObject.Find("DialogOK").GetComponent<MelveLio.CSuMOkDialog>();
            m_notPurchasedDialog.SetText(7246);
            m_notPurchasedDialog.SetVisible(false);
            m_notPurchasedDialog.AddDralaviaEventListener(this);
        }

        public override void OnEnd()
        {
            base.OnEnd();

            // Both loops are faded out, because either one could have been started depending on
            // the position when the room opened.
            CAudioManager.Instance.FadeOutAndDestroyGameObjectAndPrefab("sfx_stable_atmo_outside", 0.33f);
            CAudioManager.Instance.FadeOutAndDestroyGameObjectAndPrefab("sfx_cellar_atmo_torches", 0.33f);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Each field is cleared before its handler runs, so a finished scroll is handled
            // exactly once.
            if (m_animScrollUp != null)
            {
                if (m_animScrollUp.isPlaying == false)
                {
                    m_animScrollUp = null;
                    OnScrollUpFinished();
                }
            }
            if (m_animScrollDown != null)
            {
                if (m_animScrollDown.isPlaying == false)
                {
                    m_animScrollDown = null;
                    OnScrollDownFinished();
                }
            }

            if (m_elemNewIAPRing != null)
            {
                bool tutorialPlaying = castleLogic.tutorialLogic.IsTutorialActionSequencePlaying();
                // The ring shows only when it is requested and no tutorial sequence is playing. A
                // tutorial that starts later hides it again until the tutorial ends.
                if (m_bShowNewIAPRing && !tutorialPlaying)
                {
                    // Checking Enabled means the looping animation is rewound and started only on
                    // the frame the ring becomes visible, not on every frame.
                    if (!m_elemNewIAPRing.Enabled)
                    {
                        CDralaviaDebug.Log("showing m_elemNewIAPRing");

                        m_elemNewIAPRing.RenderActive = true;
                        m_elemNewIAPRing.Enabled = true;

                        Animation ringAnimation = m_elemNewIAPRing.GetComponent<Animation>();
                        ringAnimation.wrapMode = WrapMode.Loop;
                        ringAnimation.Rewind("RingIdle");
                        ringAnimation.Play("RingIdle");
                    }
                }
                else
                {
                    m_elemNewIAPRing.RenderActive = false;
                    m_elemNewIAPRing.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Both scroll buttons and the back and help buttons are hidden so nothing can be tapped
        /// mid-scroll. The marker request is dropped because the down view has no marker.
        /// </summary>
        private void ScrollDown()
        {
            m_animScrollDown = FindElement("Castle_Sprite").GetComponent<Animation>();
            m_animScrollDown.Play("CastleAnim_Down");
            FindElement("Button_Scn_Down").RenderActive = false;
            FindElement("Button_Scn_Down").Enabled = false;
            FindElement("Button_Scn_Up").RenderActive = false;
            FindElement("Button_Scn_Up").Enabled = false;

            CGuiRoomBase.BackButtonVisible = false;
            CGuiRoomBase.HelpButtonVisible = false;

            HideNewRoomIAPMarker();
        }

        /// <summary>
        /// Works like ScrollDown with the up animation. The marker stays off until
        /// OnScrollUpFinished checks purchases again.
        /// </summary>
        private void ScrollUp()
        {
            m_animScrollUp = FindElement("Castle_Sprite").GetComponent<Animation>();
            m_animScrollUp.Play("CastleAnim_Up");
            FindElement("Button_Scn_Down").RenderActive = false;
            FindElement("Button_Scn_Down").Enabled = false;
            FindElement("Button_Scn_Up").RenderActive = false;
            FindElement("Button_Scn_Up").Enabled = false;

            CGuiRoomBase.BackButtonVisible = false;
            CGuiRoomBase.HelpButtonVisible = false;
        }

        /// <summary>
        /// Shows only the up button, since the view is now down, and records the position for later
        /// visits.
        /// </summary>
        private void OnScrollDownFinished()
        {
            CDralaviaDebug.Log("Scroll down finished.");
            FindElement("Button_Scn_Up").RenderActive = true;
            FindElement("Button_Scn_Up").Enabled = true;

            CGuiRoomBase.BackButtonVisible = true;
            CGuiRoomBase.HelpButtonVisible = true;

            isScrolledUp = false;
        }

        /// <summary>
        /// Shows only the down button and re-checks purchases for the marker, which ScrollDown had
        /// switched off.
        /// </summary>
        private void OnScrollUpFinished()
        {
            CDralaviaDebug.Log("Scroll up finished.");
            FindElement("Button_Scn_Down").RenderActive = true;
            FindElement("Button_Scn_Down").Enabled = true;

            CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
            if (IsAnyRoomPurchasedButNotPlayed())
            {
                ShowNewRoomIAPMarker();
            }

            CGuiRoomBase.BackButtonVisible = true;
            CGuiRoomBase.HelpButtonVisible = true;

            isScrolledUp = true;
        }

        /// <summary>
        /// True from the start of a scroll until OnUpdate sees its animation stop.
        /// </summary>
        private bool IsCurrentlyScrolling()
        {
            return m_animScrollDown != null || m_animScrollUp != null;
        }

        /// <summary>
        /// True when any of the three extra-room products is reported by purchaseData as bought but
        /// not yet played.
        /// </summary>
        private bool IsAnyRoomPurchasedButNotPlayed()
        {
            CPersistenceManager persistence = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();

            if (persistence.purchaseData.IsPurchasedButNotPlayed(CSuMConstants.IAP_PRODUCT_ID_ROOM_1)
                || persistence.purchaseData.IsPurchasedButNotPlayed(CSuMConstants.IAP_PRODUCT_ID_ROOM_2)
                || persistence.purchaseData.IsPurchasedButNotPlayed(CSuMConstants.IAP_PRODUCT_ID_ROOM_3))
            {
                return true;
            }

            return false;
        }

        private void HideNewRoomIAPMarker()
        {
            CDralaviaDebug.Log("HideNewRoomIAPMarker");
            m_bShowNewIAPRing = false;
        }

        private void ShowNewRoomIAPMarker()
        {
            CDralaviaDebug.Log("ShowNewRoomIAPMarker");
            m_bShowNewIAPRing = true;
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            // While a scroll animation runs, every tap is ignored, the scroll buttons included.
            if (IsCurrentlyScrolling())
            {
                return;
            }

            if (_Button.name == "Button_Scn_Barn")
            {
                CTrackingManager.Instance.OnButton("barn");

                castleLogic.SwitchRoom(ERoom.BARN);
            }
            else if (_Button.name == "Button_Scn_Bedroom")
            {
                CTrackingManager.Instance.OnButton("bedroom");

                castleLogic.SwitchRoom(ERoom.BEDROOM);
            }
            else if (_Button.name == "Button_Scn_Kitchen")
            {
                CTrackingManager.Instance.OnButton("kitchen");

                castleLogic.SwitchRoom(ERoom.KITCHEN);
            }
            else if (_Button.name == "Button_Scn_Library")
            {
                CTrackingManager.Instance.OnButton("library");

                castleLogic.SwitchRoom(ERoom.LIBRARY);
            }
            else if (_Button.name == "Button_Scn_Saloon")
            {
                CTrackingManager.Instance.OnButton("saloon");

                castleLogic.SwitchRoom(ERoom.SALOON);
            }
            else if (_Button.name == "Button_Scn_Tower")
            {
                CTrackingManager.Instance.OnButton("tower");

                castleLogic.SwitchRoom(ERoom.TOWER);
            }
            else if (_Button.name == "Button_Scn_Weapons")
            {
                CTrackingManager.Instance.OnButton("weapons");

                castleLogic.SwitchRoom(ERoom.WEAPONS);
            }
            else if (_Button.name == "Button_Scn_InApp_1")
            {
                CTrackingManager.Instance.OnButton("inapp1");

                // Only a bought room can be entered, and isScrolledUp is set to false first so
                // that leaving the room returns to the down view. Otherwise the not-purchased
                // dialog opens.
                if (CDralaviaMasterManager.Instance.Get<CPersistenceManager>().purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_1))
                {
                    CCastleRoomLogic.isScrolledUp = false;
                    castleLogic.SwitchRoom(ERoom.IAP_1_WINE_CELLAR);
                }
                else
                {
                    m_notPurchasedDialog.Show();
                }
            }
            else if (_Button.name == "Button_Scn_InApp_2")
            {
                CTrackingManager.Instance.OnButton("inapp2");

                if (CDralaviaMasterManager.Instance.Get<CPersistenceManager>().purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_2))
                {
                    CCastleRoomLogic.isScrolledUp = false;
                    castleLogic.SwitchRoom(ERoom.IAP_2_DUNGEON);
                }
                else
                {
                    m_notPurchasedDialog.Show();
                }
            }
            else if (_Button.name == "Button_Scn_InApp_3")
            {
                CTrackingManager.Instance.OnButton("inapp3");

                if (CDralaviaMasterManager.Instance.Get<CPersistenceManager>().purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_3))
                {
                    CCastleRoomLogic.isScrolledUp = false;
                    castleLogic.SwitchRoom(ERoom.IAP_3_TREASURE);
                }
                else
                {
                    m_notPurchasedDialog.Show();
                }
            }
            else if (_Button.name == "Button_Scn_Down")
            {
                CTrackingManager.Instance.OnButton("down");

                ScrollDown();
            }
            else if (_Button.name == "Button_Scn_Up")
            {
                CTrackingManager.Instance.OnButton("up");

                ScrollUp();
            }
        }

        /// <summary>
        /// Only the not-purchased dialog is listened to, and its OK answer hides it again.
        /// </summary>
        public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
        {
            if (aSource == m_notPurchasedDialog)
            {
                if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
                {
                    m_notPurchasedDialog.Hide();
                }
            }
        }

        /// <summary>
        /// Sets the button's EventIdentifier to the product id. The LockImage child is shown and
        /// enabled exactly when the product is not bought.
        /// </summary>
        private void SetupIAPRoomButton(string aButtonName, string aIAPProductId)
        {
            CGuiButton button = FindElement(aButtonName) as CGuiButton;
            button.EventIdentifier = aIAPProductId;

            bool IsPurchased = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().purchaseData.IsPurchased(aIAPProductId);

            GameObject lockImage = CUnityUtils.FindGameObject(button.gameObject, "LockImage");
            lockImage.GetComponent<CGuiElement>().RenderActive = !IsPurchased;
            lockImage.GetComponent<CGuiElement>().Enabled = !IsPurchased;
        }

        /// <summary>
        /// Picks one of three marker children by lesson progress: all sub-lessons completed gives
        /// "g_", at least one gives "s_", and none gives "b_". Example: with numSubLessons 6 and 2
        /// completed, the equality test fails, 2 &gt; 0 holds, and the result is "s_".
        /// </summary>
        private void SetupRoomButton(string aButtonName, string aLessonId)
        {
            CGuiButton button = FindElement(aButtonName) as CGuiButton;

            CRoomLessonData roomLessonData = CLessonManager.Instance.GetRoomLessonData(aLessonId);
            CLessonProgressData lessonProgressData = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.GetLessonProgress(aLessonId);

            String gradientCode = null;

            int subLessonsCompleted = lessonProgressData.CountCompletedSublessons();
            if (subLessonsCompleted == roomLessonData.numSubLessons)
            {
                gradientCode = "g_";
            }
            else if (subLessonsCompleted > 0)
            {
                gradientCode = "s_";
            }
            else
            {
                gradientCode = "b_";
            }
            // Every child of Normal and Pressed is hidden first, so only the chosen marker remains
            // visible afterward.
            GameObject normal = CUnityUtils.FindGameObject(button.gameObject, "Normal");
            foreach (Transform child in normal.transform)
            {
                child.GetComponent<CGuiElement>().RenderActive = false;
                child.GetComponent<CGuiElement>().Enabled = false;
            }
            GameObject pressed = CUnityUtils.FindGameObject(button.gameObject, "Pressed");
            foreach (Transform child in pressed.transform)
            {
                child.GetComponent<CGuiElement>().RenderActive = false;
                child.GetComponent<CGuiElement>().Enabled = false;
            }

            // The same marker name is turned on under both Normal and Pressed, so the button keeps
            // its marker while pressed. Both must have children named g_, s_ and b_.
            CGuiElement normalSublevelMarker = normal.transform.FindChild(gradientCode).GetComponent<CGuiElement>();
            normalSublevelMarker.RenderActive = true;
            normalSublevelMarker.Enabled = true;

            CGuiElement pressedSublevelMarker = pressed.transform.FindChild(gradientCode).GetComponent<CGuiElement>();
            pressedSublevelMarker.RenderActive = true;
            pressedSublevelMarker.Enabled = true;
        }
    }
}
