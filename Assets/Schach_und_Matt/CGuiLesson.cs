/*
 * Runs the lesson screen. It finds and caches its GUI elements once in OnStart, then exposes show
 * and hide methods that lesson logic calls to drive the text popup, the Next and yes/no buttons,
 * the promotion, multiple-choice and completion dialogs, and the sublesson page list. Button
 * releases and events from its child dialogs and sublesson pages are translated into the EVENT_
 * constants and dispatched to its own listeners. Spoken feedback goes through a sound queue that
 * is advanced every update. The update also keeps the page points bar and the active page's
 * buttons in step with the horizontal scroll position.
 */
using UnityEngine;
using SharpChess.Model;
using System;

namespace Schach_und_Matt
{
	/// <summary>
	/// GUI logic related to the C.L.A.S.H. lessons.
	/// </summary>
	public class CGuiLesson : CLogicGuiBase, IDralaviaEventListener
	{
		/// <summary>
		/// Event ids dispatched to listeners of this class. TEACH_SELECTED and TRAIN_SELECTED carry
		/// the sublesson index as int event data, and MULTIPLE_CHOICE_ANSWER carries the chosen
		/// answer.
		/// </summary>
		public const int EVENT_TEACH_SELECTED = 1;
		public const int EVENT_TRAIN_SELECTED = 2;
		public const int EVENT_NEXT_PRESSED = 3;
		public const int EVENT_YES_PRESSED = 4;
		public const int EVENT_NO_PRESSED = 5;
		public const int EVENT_BACK_PRESSED = 6;
		public const int EVENT_HELP_PRESSED = 7;
		public const int EVENT_SUBLESSON_COMPLETED_DIALOG_CONFIRMED = 8;
		public const int EVENT_MULTIPLE_CHOICE_ANSWER = 9;
		public const int EVENT_RESTORE_PRESSED = 10;

		// Element references
		private CGuiElement m_textDialog;
		/// <summary>
		/// These references are filled by name lookup in OnStart, so methods that use them must not
		/// be called before OnStart.
		/// </summary>
		private CGuiElement m_sublessonsDialog;
		private MelveLio.CCCGuiScrollAreaHorizontal m_scrollArea;
		private MelveLio.CSuMPagePointsBar m_pagePointsBar;
		/// <summary>
		/// One entry per sublesson, filled by ConfigureSublessonDialog; null until then.
		/// </summary>
		private MelveLio.CSuMSublessonPage[] m_sublessonPages;
		private CGuiButton m_nextButton;
		private MelveLio.CSuMOkDialog m_sublessonCompletedDialog;
		private MelveLio.CSuMMultipleChoiceDialog m_multipleChoiceDialog;
		private MelveLio.CSuMPromotionDialog m_promotionDialog;
		private CGuiElement m_yesNoHolder;
		private CGuiElement m_sidebarButtonsHolder;
		private CGuiButton m_yesButton;
		private CGuiButton m_noButton;
		private CGuiButton m_helpButton;
		private CGuiButton m_restoreButton;
		private CGuiElement m_playerMarkerHolder;
		private CGuiImage m_imagePlayerWhite;
		private CGuiImage m_imagePlayerBlack;

		/// <summary>
		/// While true, the Next button closes the help popup instead of dispatching
		/// EVENT_NEXT_PRESSED.
		/// </summary>
		private bool m_bHelpModeActive = false;
		/// <summary>
		/// Last value passed to SetHelpButtonEnabled, returned by GetHelpButtonEnabled.
		/// </summary>
		private bool m_bHelpButtonEnabled = false;

		// Sound queue for text + sound of virtual captain
		CSoundQueue m_soundQueue = new CSoundQueue();

		public CGuiLesson()
		{
			GuiScene = "LessonScene";
		}

		/// <summary>
		/// Chess board GUI.
		/// </summary>
		public CSuMBoardGui boardGui
		{
			// Looked up by name on each access rather than cached.
			get { return FindElement("BoardImage").gameObject.GetComponent<CSuMBoardGui>(); }
		}

		/// <summary>
		/// Gets the page points bar gui element.
		/// </summary>
		/// <value>The page points bar gui element.</value>
		public MelveLio.CSuMPagePointsBar pagePointsBar
		{
			get { return m_pagePointsBar; }
		}

		public MelveLio.CSuMPromotionDialog promotionDialog
		{
			get { return m_promotionDialog; }
		}

		/// <summary>
		/// The gui root
		/// </summary>
		public CGuiElement guiRoot
		{
			get { return FindElement("Layer01_GUI"); }
		}

		public override void OnLoad()
		{
			base.OnLoad();
		}

		public override void OnStart()
		{
			base.OnStart();

			CDralaviaDebug.Log("CGuiLesson.OnStart()");

			// Get references
			GameObject horizontalScrollArea = CUnityUtils.FindGameObject(GuiScreens[0].gameObject, "ScrollArea");
			// Assigned again in ConfigureSublessonDialog from the same ScrollArea object.
			m_scrollArea = horizontalScrollArea.GetComponent<MelveLio.CCCGuiScrollAreaHorizontal>();
			// THIS FIXES the HELP-/Next-Button in the LESSONS
			m_scrollArea.SetSnapDimensions(new Vector2(450, 200));

			m_textDialog = FindElement("TextDialog");
			m_sublessonsDialog = FindElement("SublessonsDialog2");
			m_sublessonCompletedDialog = FindElement("DialogSublessonCompleted") as MelveLio.CSuMOkDialog;
			m_multipleChoiceDialog = FindElement("DialogMultipleChoice") as MelveLio.CSuMMultipleChoiceDialog;
			m_promotionDialog = FindElement("DialogPromotion") as MelveLio.CSuMPromotionDialog;
			m_nextButton = FindElement("NextButton") as CGuiButton;
			m_helpButton = FindElement("HelpInGame") as CGuiButton;
			m_yesNoHolder = FindElement("YesNoHolder");
			m_sidebarButtonsHolder = FindElement("SidebarButtonsHolder");
			m_yesButton = FindElement("YesButton") as CGuiButton;
			m_noButton = FindElement("NoButton") as CGuiButton;
			m_restoreButton = FindElement("Btn_Restore") as CGuiButton;
			m_playerMarkerHolder = FindElement("PlayerMarkerHolder");
			m_imagePlayerWhite = FindElement("PlayerWhite") as CGuiImage;
			m_imagePlayerBlack = FindElement("PlayerBlack") as CGuiImage;
			
			m_pagePointsBar = FindElement("PagePointsBar") as MelveLio.CSuMPagePointsBar;

			// Set initial gui state
			m_textDialog.Enabled = false;
			m_textDialog.RenderActive = false;

			// Starting state: no help popup, help button disabled, and Next and restore hidden.
			// Hiding Next also shows the sidebar buttons.
			m_bHelpModeActive = false;
			SetHelpButtonEnabled(false);

			HideNextButton();
			HideRestoreButton();

			// Hide player markers
			HidePlayerMarkers();

			// This object listens to both dialogs so OnDralaviaEvent can turn their answers into
			// its own events.
			m_sublessonCompletedDialog.AddDralaviaEventListener(this);
			m_sublessonCompletedDialog.SetVisible(false);
			m_multipleChoiceDialog.AddDralaviaEventListener(this);
			m_multipleChoiceDialog.SetVisible(false);

			// Make sure all contents of the board are drawn on the same layer as the screen they belong to
			CUnityUtils.SetLayerRecursive(pagePointsBar.gameObject, GuiScreens[0].Layer);
						
			// Both axes of the subtitle scale use the x correction factor, so the text is resized
			// uniformly; for example, a factor of 0.8 turns scale (1, 1) into (0.8, 0.8).
			Vector3 newScale = GameObject.Find("SubtitleTextBox").GetComponent<tk2dTextMesh>().scale;
			newScale.x = newScale.x * CGuiManager.Instance.CorrectionFactor.x;
			newScale.y = newScale.y * CGuiManager.Instance.CorrectionFactor.x;
			GameObject.Find("SubtitleTextBox").GetComponent<tk2dTextMesh>().scale = newScale;

			// Only the x position of the fast-forward button is corrected; y and z keep their
			// authored values.
			Vector3 ffbPos = GameObject.Find("FastForward_Button").transform.localPosition;
			ffbPos.x = ffbPos.x * CGuiManager.Instance.CorrectionFactor.x;
			GameObject.Find("FastForward_Button").transform.localPosition = ffbPos;
		}

		public override void OnEnd()
		{
			base.OnEnd();
		}

		/// <summary>
		/// Plays a random positive feedback.
		/// </summary>
		public void PlayFeedbackPositive()
		{
			int[] feedbackIds = {7001, 7002, 7003, 7004, 7005};

			// Picks one of the five ids at random and builds the sound name from the speech
			// language and that id.
			int feedbackId = feedbackIds[CRandom.instance.Next(feedbackIds.Length)];

			string feedback = "sph_" + CGameManager.SpeechLanguage + "_" + feedbackId;

			// Feedback goes through PlayIfEmpty, whereas the completion dialog's speech uses
			// AddPlay.
			m_soundQueue.PlayIfEmpty(feedback);
		}

		/// <summary>
		/// Plays a random negative feedback.
		/// </summary>
		public void PlayFeedbackNegative()
		{
			int[] feedbackIds = { 7275, 7276, 7277, 7278, 7279 };

			int feedbackId = feedbackIds[CRandom.instance.Next(feedbackIds.Length)];

			string feedback = "sph_" + CGameManager.SpeechLanguage + "_" + feedbackId;

			m_soundQueue.PlayIfEmpty(feedback);
		}

		/// <summary>
		/// Plays a random "not yet completed" feedback.
		/// </summary>
		public void PlayFeedbackNotYetComplete()
		{
			int[] feedbackIds = { 7006, 7007, 7008, 7009 };
			int feedbackId = feedbackIds[CRandom.instance.Next(feedbackIds.Length)];

			string speech = "sph_" + CGameManager.SpeechLanguage + "_" + feedbackId;

			m_soundQueue.PlayIfEmpty(speech);
		}

		public void SetHelpButtonEnabled(bool aEnabled)
		{
			CDralaviaDebug.LogWarning( "SetHelpButtonEnabled: " + aEnabled );
			m_bHelpButtonEnabled = aEnabled;
			// The button's visual state follows the flag. When enabled, the animation on its
			// Normal child is rewound and replayed as a highlight.
			m_helpButton.NextState = aEnabled ? CStateObjects.EState.STATE_NORMAL : CStateObjects.EState.STATE_DISABLED;

			// Play highlight animation
			if (aEnabled)
			{
				Transform normalState = m_helpButton.transform.FindChild("Normal");
				Animation anim = normalState.GetComponent<Animation>();
				anim.Rewind();
				anim.Play();
			}
		}

		public bool GetHelpButtonEnabled()
		{
			return m_bHelpButtonEnabled;
		}

		public void ShowHelpPopup(int aLocaId)
		{
			// Help stays disabled and help mode is set while the popup is open. The Next press
			// handled in OnGuiButtonReleased hides the text, re-enables help and clears the flag.
			SetHelpButtonEnabled(false);
			m_bHelpModeActive = true;
			ShowTextDialog(aLocaId);
			ShowNextButton();
		}

		public void ShowSublessonCompletedDialog()
		{
			// The GUI root is disabled while this dialog is shown and re-enabled by the matching
			// Hide method; the promotion and text dialogs use the same pairing.
			guiRoot.Enabled = false;
			SetHelpButtonEnabled(false);

			// The same id 7169 serves as the dialog text and as the spoken sound name, so text and
			// speech match.
			m_sublessonCompletedDialog.SetText(7169);
			m_sublessonCompletedDialog.Show();

			string soundName = "sph_" + CGameManager.SpeechLanguage + "_7169";
			m_soundQueue.AddPlay(soundName);			
		}

		public void HideSublessonCompletedDialog()
		{
			guiRoot.Enabled = true;
			m_sublessonCompletedDialog.Hide();
		}

		public void ShowPromotionDialog()
		{
			guiRoot.Enabled = false;
			m_promotionDialog.Show();
		}

		public void HidePromotionDialog()	
		{
			guiRoot.Enabled = true;
			m_promotionDialog.Hide();
		}

		public void ShowTextDialog(int aLocaId)
		{
			guiRoot.Enabled = false;
			// Text is set through the loca id of the GuiTextBox child, not as a raw string.
			CGuiTextComponent textComponent = CUnityUtils.FindScript<CGuiTextComponent>(m_textDialog.gameObject, "GuiTextBox");
			textComponent.LocaId = aLocaId;
			m_textDialog.Enabled = true;
			m_textDialog.RenderActive = true;
		}

		public void HideTextDialog()
		{
			m_textDialog.Enabled = false;
			m_textDialog.RenderActive = false;
			guiRoot.Enabled = true;
		}

		/// <summary>
		/// Shows the next button and highlights it.
		/// </summary>
		public void ShowNextButton()
		{
			m_nextButton.Enabled = true;
			m_nextButton.RenderActive = true;

			// Play highlight animation
			Transform normalState = m_nextButton.transform.FindChild("Normal");
			Animation anim = normalState.GetComponent<Animation>();
			anim.Rewind();
			anim.Play();

			// The Next button and the sidebar buttons are shown alternately: showing Next hides
			// the sidebar buttons, and HideNextButton brings them back.
			m_sidebarButtonsHolder.Enabled = false;
			m_sidebarButtonsHolder.RenderActive = false;
		}

		public void HideNextButton()
		{
			m_nextButton.Enabled = false;
			m_nextButton.RenderActive = false;

			m_sidebarButtonsHolder.Enabled = true;
			m_sidebarButtonsHolder.RenderActive = true;
		}

		/// <summary>
		/// Shows the multiple choice dialog.
		/// </summary>
		/// <param name="aQuestionLocaId">Question text.</param>
		/// <param name="aAnswerLocaIds">Answer texts.</param>
		public void ShowMultipleChoiceDialog(int aQuestionLocaId, int[] aAnswerLocaIds)
		{
			m_multipleChoiceDialog.SetQuestionText(aQuestionLocaId);
			m_multipleChoiceDialog.SetAnswerTexts(aAnswerLocaIds);
			m_multipleChoiceDialog.Show();
		}

		/// <summary>
		/// Hides the multiple choice dialog.
		/// </summary>
		public void HideMultipleChoiceDialog()
		{
			m_multipleChoiceDialog.Hide();
		}

		/// <summary>
		/// Configures the sublesson dialog according to the given lesson parameters.
		/// </summary>
		/// <param name="aRoomLessonData">Lesson data.</param>
		public void ConfigureSublessonDialog(CRoomLessonData aRoomLessonData)
		{
			// The page array is sized from the lesson data, and each page is a clone of the
			// SublessonPage template element.
			m_sublessonPages = new MelveLio.CSuMSublessonPage[aRoomLessonData.numSubLessons];

			// Create pages
			GameObject horizontalScrollArea = CUnityUtils.FindGameObject(GuiScreens[0].gameObject, "ScrollArea");
			m_scrollArea = horizontalScrollArea.GetComponent<MelveLio.CCCGuiScrollAreaHorizontal>();
			GameObject sublessonPage = FindElement("SublessonPage").gameObject;
			// The template gets the screen's layer before cloning, so every clone is drawn on that
			// layer too.
			CUnityUtils.SetLayerRecursive(sublessonPage, GuiScreens[0].Layer);

			for (int i = 0; i < aRoomLessonData.numSubLessons; ++i)
			{
				GameObject page = (GameObject)GameObject.Instantiate(sublessonPage);
				MelveLio.CSuMSublessonPage pageScript = page.GetComponent<MelveLio.CSuMSublessonPage>();
				pageScript.SetHeadlineText(aRoomLessonData.titleLoca);
				pageScript.SetSublessonDescriptionText(aRoomLessonData.GetSubLesson(i).GetTitleLocaId());
				pageScript.SetSublessonIdx(i);
				pageScript.SetIcon(aRoomLessonData.icon);
				pageScript.SetParentScrollArea(m_scrollArea);
				// Only the first page starts with active buttons; OnUpdate later moves that to
				// whichever page the scroll area shows.
				pageScript.SetButtonsEnabled(i == 0);
				// The completed icon comes from the saved progress for this lesson id and
				// sublesson index.
				bool isCompleted = CDralaviaMasterManager.Instance.Get<CPersistenceManager>().saveGameData.GetLessonProgress(aRoomLessonData.id).IsSublessonCompleted(i);
				pageScript.SetCompletedIconVisible(isCompleted);
				pageScript.AddDralaviaEventListener(this);
				
				m_scrollArea.AppendElement(page);

				CDralaviaDebug.Log("HasTeachSection: " + aRoomLessonData.GetSubLesson(i).HasTeachSection());
				// Sublessons without a teach section get their teach button hidden.
				if (!aRoomLessonData.GetSubLesson(i).HasTeachSection())
				{
					pageScript.HideTeachButton();
				}

				m_sublessonPages[i] = pageScript;
			}

			m_scrollArea.ApplyClippingSettings();

			// Set page points bar for this number of pages
			pagePointsBar.SetNumPages(aRoomLessonData.numSubLessons);
		}

		/// <summary>
		/// Sets the completed icon visibility for a sublesson.
		/// </summary>
		/// <param name="aSublessonIdx">Sublesson index.</param>
		/// <param name="bCompleted">If set to <c>true</c> b completed.</param>
		public void SetCompletedIconVisible(int aSublessonIdx, bool bCompleted)
		{
			// The index must be below the lesson's sublesson count, and ConfigureSublessonDialog
			// must have run, or the array access fails.
			m_sublessonPages[aSublessonIdx].SetCompletedIconVisible(bCompleted);
		}

		public void ShowSublessonsDialog()
		{
			m_sublessonsDialog.Enabled = true;
			m_sublessonsDialog.RenderActive = true;
		}

		public void HideSublessonsDialog()
		{
			m_sublessonsDialog.Enabled = false;
			m_sublessonsDialog.RenderActive = false;
		}

		public void ShowYesNoButtons()
		{
			m_yesNoHolder.Enabled = true;
			m_yesNoHolder.RenderActive = true;

			m_yesButton.Enabled = true;
			m_yesButton.RenderActive = true;
			m_noButton.Enabled = true;
			m_noButton.RenderActive = true;
		}

		public void HideYesNoButtons()
		{
			// Only the holder is hidden; the yes and no buttons keep their own states until the
			// next Show call sets them.
			m_yesNoHolder.Enabled = false;
			m_yesNoHolder.RenderActive = false;
		}

		public void ShowYesButton()
		{
			// Shows the yes button alone and hides the no button.
			m_yesButton.Enabled = true;
			m_yesButton.RenderActive = true;
			m_noButton.Enabled = false;
			m_noButton.RenderActive = false;

			m_yesNoHolder.Enabled = true;
			m_yesNoHolder.RenderActive = true;
		}

		public void ShowRestoreButton()
		{
			m_restoreButton.Enabled = true;
			m_restoreButton.RenderActive = true;
		}

		public void HideRestoreButton()
		{
			m_restoreButton.Enabled = false;
			m_restoreButton.RenderActive = false;
		}

		/// <summary>
		/// Shows the player markers.
		/// </summary>
		public void ShowPlayerMarkers()
		{
			m_playerMarkerHolder.Enabled = true;
			m_playerMarkerHolder.RenderActive = true;
		}

		/// <summary>
		/// Hides the player markers.
		/// </summary>
		public void HidePlayerMarkers()
		{
			m_playerMarkerHolder.Enabled = false;
			m_playerMarkerHolder.RenderActive = false;
		}

		/// <summary>
		/// Shows a player marker for a certain player color.
		/// </summary>
		/// <param name="aColor">Player color.</param>
		public void ShowActivePlayerMarker(Player.PlayerColourNames aColor)
		{
			// Each marker is visible only when the given colour is its own.
			m_imagePlayerWhite.RenderActive = (aColor == Player.PlayerColourNames.White);
			m_imagePlayerBlack.RenderActive = (aColor == Player.PlayerColourNames.Black);
		}

		/// <summary>
		/// Called on game update.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();

			// The sound queue is advanced here on each update, so queued speech progresses only
			// while this GUI updates.
			m_soundQueue.Update();

			// Update active page marker
			if (m_sublessonsDialog.Enabled && m_scrollArea != null && m_scrollArea.FirstScrolledElement != null && m_pagePointsBar != null)
			{
				// The page index comes from how far the first element has scrolled, rounded to the
				// nearest page. For example, width 450 and position -700 give floor((700 + 225) /
				// 450) = 2.
				float pageWidth = m_scrollArea.FirstScrolledElement.GetComponent<CGuiElement>().Size.x;
				float scrollPosition = m_scrollArea.FirstScrolledElement.transform.localPosition.x;
				if (scrollPosition < 0)
					scrollPosition *= -1;
				int activePage = (int)Math.Floor((scrollPosition + (pageWidth / 2)) / pageWidth);

				// Clamped so that scrolling past the end still selects the last existing page.
				if (activePage >= m_pagePointsBar.numPages)
					activePage = m_pagePointsBar.numPages - 1;

				int pageBeforeChange = m_pagePointsBar.GetActivePage();
				// The buttons are switched only when SetPageActive returns true: the previous
				// page's buttons are disabled and the new page's enabled. Each step runs only if
				// its index lies inside the page array.
				if (m_pagePointsBar.SetPageActive(activePage))
				{
					if (0 <= pageBeforeChange && pageBeforeChange < m_sublessonPages.Length)
					{
						m_sublessonPages[pageBeforeChange].SetButtonsEnabled(false);
					}
					if (0 <= activePage && activePage < m_sublessonPages.Length)
					{
						m_sublessonPages[activePage].SetButtonsEnabled(true);
					}
				}
			}
		}

		/// <summary>
		/// Called when a gui button is pressed
		/// </summary>
		/// <param name="_Button"></param>
		/// <param name="_EventIdentifier"></param>
		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			base.OnGuiButtonReleased(_Button, _EventIdentifier);

			// Buttons are told apart by their GameObject name, so renaming one in the scene stops
			// its handling here.
			if (_Button.name == "NextButton")
			{
				CTrackingManager.Instance.OnButton("Next");
				HideNextButton();
				// In help mode Next only closes the help popup and re-enables help; otherwise
				// listeners receive EVENT_NEXT_PRESSED.
				if (m_bHelpModeActive)
				{
					HideTextDialog();
					SetHelpButtonEnabled(true);
					m_bHelpModeActive = false;
				}
				else
				{
					DispatchDralaviaEvent(EVENT_NEXT_PRESSED);
				}
			}
			else if (_Button.name == "YesButton")
			{
				CTrackingManager.Instance.OnButton("Yes");
				HideYesNoButtons();
				DispatchDralaviaEvent(EVENT_YES_PRESSED);
			}
			else if (_Button.name == "NoButton")
			{
				CTrackingManager.Instance.OnButton("No");
				HideYesNoButtons();
				DispatchDralaviaEvent(EVENT_NO_PRESSED);
			}
			else if (_Button.name == "BackInGame")
			{
				CTrackingManager.Instance.OnButton("BackInGame");
				DispatchDralaviaEvent(EVENT_BACK_PRESSED);
			}
			else if (_Button.name == "HelpInGame")
			{
				CTrackingManager.Instance.OnHelp();
				DispatchDralaviaEvent(EVENT_HELP_PRESSED);
			}
			else if (_Button.name == "Btn_Restore")
			{
				DispatchDralaviaEvent(EVENT_RESTORE_PRESSED);
			}
		}
				
		public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
		{
			if (aSource == m_sublessonCompletedDialog)
			{
				if (aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
				{
					HideSublessonCompletedDialog();
					DispatchDralaviaEvent(EVENT_SUBLESSON_COMPLETED_DIALOG_CONFIRMED);
				}
			}
			else if (aSource == m_multipleChoiceDialog)
			{
				if (aEventId == MelveLio.CSuMMultipleChoiceDialog.EVENT_ANSWER_BUTTON_PRESSED)
				{
					HideMultipleChoiceDialog();
					// The dialog's event data is unboxed as an int answer index and passed on
					// unchanged.
					int chosenAnswer = (int)aEventData;
					DispatchDralaviaEvent(EVENT_MULTIPLE_CHOICE_ANSWER, chosenAnswer);
				}
			}
			else
			{
				// Any other source is checked against the sublesson pages, and the matching page
				// index is sent with the teach or train event.
				for (int i = 0; i < m_sublessonPages.Length; ++i)
				{
					if (aSource == m_sublessonPages[i])
					{
						if (aEventId == MelveLio.CSuMSublessonPage.EVENT_TEACH_PRESSED)
						{
							DispatchDralaviaEvent(EVENT_TEACH_SELECTED, i);
						}
						else if (aEventId == MelveLio.CSuMSublessonPage.EVENT_TRAIN_PRESSED)
						{
							DispatchDralaviaEvent(EVENT_TRAIN_SELECTED, i);
						}
					}
				}
			}
		}

		internal void ResetHelpMode()
		{
			// Clears help mode so the next Next press dispatches EVENT_NEXT_PRESSED again; the
			// text dialog and help button are left as they are.
			m_bHelpModeActive = false;
		}
	}

}
