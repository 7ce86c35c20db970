/*
 * Provides the GUI layer for the hotseat match scene, where both colours share the same screen.
 * Its properties look up the board, the sidebar and the per-colour dialogs by element name on
 * every access instead of caching them. Each dialog is found as a named child of the white or the
 * black dialog holder. OnStart registers all eight dialogs with a dialog manager rooted at the GUI
 * root and marks White as the side to move. IsLoaded becomes true on the first update.
 */
using UnityEngine;
using SharpChess.Model;

namespace Schach_und_Matt
{
	/// <summary>
	/// Gui logic for the game match scene.
	/// </summary>
	internal class CGuiHotseatMatch : CLogicGuiBase
	{
		/// <summary>
		/// Created in OnStart; holds the registered dialogs for both colours.
		/// </summary>
		private CDialogManager m_dialogManager;
		
		private bool m_bIsLoaded;
		/// <summary>
		/// False until OnUpdate has run at least once; the setter is private, so only this class
		/// can change it.
		/// </summary>
		public bool IsLoaded
		{
			get => m_bIsLoaded;
			private set => m_bIsLoaded = value;
		}

		public CGuiHotseatMatch()
		{
			GuiScene = "MatchHotseatScene";
		}

		public CGuiElement guiRoot
		{
			get { return FindElement("Layer01_GUI"); }
		}

		public CSuMBoardGui boardGui
		{
			get { return FindElement("BoardImage").GetComponent<CSuMBoardGui>(); }
		}

		public MelveLio.CSuMGameSidebar whiteGameSidebar
		{
			get { return FindElement("GameSidebarWhite").GetComponent<MelveLio.CSuMGameSidebar>(); }
		}

		public MelveLio.CSuMYesNoDialog blackYesNoDialog
		{
			// Black dialogs live under DialogBlackHolder and white ones under DialogWhiteHolder,
			// so each player has its own copy of every dialog type. The child names must match
			// these strings for Find to locate them.
			get { var dialog = FindElement("DialogBlackHolder").transform.Find("DialogYesNo"); return dialog.GetComponent<MelveLio.CSuMYesNoDialog>(); }
		}

		public MelveLio.CSuMOkDialog blackOkDialog
		{
			get { var dialog = FindElement("DialogBlackHolder").transform.Find("DialogOK"); return dialog.GetComponent<MelveLio.CSuMOkDialog>(); }
		}

		public MelveLio.CSuMGiveUpDialog blackGiveUpDialog
		{
			get { var dialog = FindElement("DialogBlackHolder").transform.Find("DialogGiveUp"); return dialog.GetComponent<MelveLio.CSuMGiveUpDialog>(); }
		}

		public MelveLio.CSuMPromotionDialog blackPromotionDialog
		{
			get { var dialog = FindElement("DialogBlackHolder").transform.Find("DialogPromotion"); return dialog.GetComponent<MelveLio.CSuMPromotionDialog>(); }
		}

		public MelveLio.CSuMYesNoDialog whiteYesNoDialog
		{
			get { var dialog = FindElement("DialogWhiteHolder").transform.Find("DialogYesNo"); return dialog.GetComponent<MelveLio.CSuMYesNoDialog>(); }
		}

		public MelveLio.CSuMOkDialog whiteOkDialog
		{
			get { var dialog = FindElement("DialogWhiteHolder").transform.Find("DialogOK"); return dialog.GetComponent<MelveLio.CSuMOkDialog>(); }
		}

		public MelveLio.CSuMGiveUpDialog whiteGiveUpDialog
		{
			get { var dialog = FindElement("DialogWhiteHolder").transform.Find("DialogGiveUp"); return dialog.GetComponent<MelveLio.CSuMGiveUpDialog>(); }
		}

		public MelveLio.CSuMPromotionDialog whitePromotionDialog
		{
			get { var dialog = FindElement("DialogWhiteHolder").transform.Find("DialogPromotion"); return dialog.GetComponent<MelveLio.CSuMPromotionDialog>(); }
		}

		/// <summary>
		/// Hides the player indicators both in the white and the black game sidebar.
		/// </summary>
		public void HideActivePlayer()
		{
			// Both indicator lookups go through the white sidebar's "Right" child, which holds the
			// markers for both colours.
			whiteGameSidebar.HideActivePlayerMarker();

			GameObject sidebarContent = CUnityUtils.FindGameObject(whiteGameSidebar.gameObject, "Right");
			CGuiElement indicatorBlack = CUnityUtils.FindScript<CGuiElement>(sidebarContent, "PlayerBlack");
			CGuiElement indicatorWhite = CUnityUtils.FindScript<CGuiElement>(sidebarContent, "PlayerWhite");
			indicatorWhite.RenderActive = false;
			indicatorBlack.RenderActive = false;
		}

		/// <summary>
		/// Sets the currently handheld player display to white or black color.
		/// </summary>
		/// <param name="aColor">player color.</param>
		public void SetActivePlayer(Player.PlayerColourNames aColor)
		{
			whiteGameSidebar.ShowActivePlayerMarker( aColor );

			GameObject sidebarContent = CUnityUtils.FindGameObject(whiteGameSidebar.gameObject, "Right");
			CGuiElement indicatorBlack = CUnityUtils.FindScript<CGuiElement>(sidebarContent, "PlayerBlack");
			CGuiElement indicatorWhite = CUnityUtils.FindScript<CGuiElement>(sidebarContent, "PlayerWhite");
			// Exactly one indicator stays visible: White shows the white marker, and any other
			// colour value shows the black one.
			indicatorWhite.RenderActive = (aColor == Player.PlayerColourNames.White);
			indicatorBlack.RenderActive = (aColor != Player.PlayerColourNames.White);
		}

		public override void OnLoad()
		{
			base.OnLoad();
		}

		public override void OnStart()
		{
			base.OnStart();

			// Registers all eight dialogs, four per colour, with a single manager built on the GUI
			// root.
			m_dialogManager = new CDialogManager(guiRoot);
			m_dialogManager.RegisterDialog(whiteYesNoDialog);
			m_dialogManager.RegisterDialog(whiteOkDialog);
			m_dialogManager.RegisterDialog(blackYesNoDialog);
			m_dialogManager.RegisterDialog(blackOkDialog);
			m_dialogManager.RegisterDialog(blackPromotionDialog);
			m_dialogManager.RegisterDialog(whitePromotionDialog);
			m_dialogManager.RegisterDialog(whiteGiveUpDialog);
			m_dialogManager.RegisterDialog(blackGiveUpDialog);

			// Initial color: White
			SetActivePlayer( Player.PlayerColourNames.White );
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			// Assigned on every update; only the first one changes the value.
			IsLoaded = true;
		}

		/// <summary>
		/// Called when a gui button is pressed
		/// </summary>
		/// <param name="_Button"></param>
		/// <param name="_EventIdentifier"></param>
		public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
		{
			// Adds no handling of its own, so button presses reach only the base class.
			base.OnGuiButtonReleased(_Button, _EventIdentifier);
		}
	}
}
