/*
 * Runs the GUI logic for the match scene named in the constructor and exposes the scene's board
 * view, sidebar and dialogs as properties. Each property looks its element up by name on every
 * read and caches nothing. The dialogs are found as children of the DialogHolder element. OnStart
 * hides the yes/no, OK, give-up, unlocked-figure and score dialogs, and IsLoaded turns true once
 * OnUpdate runs.
 */
using SharpChess.Model;
using UnityEngine;

namespace Schach_und_Matt
{
	class CGuiCaptainMatch : CLogicGuiBase
	{	
		public CGuiCaptainMatch() : base()
		{
			GuiScene = "MatchCaptainScene";
		}
		
		public CGuiElement guiRoot
		{
			get { return FindElement("Layer01_GUI"); }
		}	
		
		public CSuMBoardGui boardGui
		{
			// Returns the CSuMBoardGui component on the BoardImage element. The same lookup
			// pattern serves the sidebar and every dialog below.
			get { return FindElement("BoardImage").gameObject.GetComponent<CSuMBoardGui>(); }
		}

		public MelveLio.CSuMGameSidebar gameSidebar
		{
			get { return FindElement("GameSidebar").gameObject.GetComponent<MelveLio.CSuMGameSidebar>(); }
		}
		
		public MelveLio.CSuMYesNoDialog yesNoDialog
		{
			get
			{
				Transform dlgTransform = FindElement("DialogHolder").transform.Find("DialogYesNo");
				return dlgTransform.GetComponent<MelveLio.CSuMYesNoDialog>();
			}
		}
		
		public MelveLio.CSuMOkDialog okDialog
		{
			get
			{
				Transform dlgTransform = FindElement("DialogHolder").transform.Find("DialogOK");
				return dlgTransform.GetComponent<MelveLio.CSuMOkDialog>();
			}
		}
		
		public MelveLio.CSuMGiveUpDialog giveUpDialog
		{
			get
			{
				Transform dlgTransform = FindElement("DialogHolder").transform.Find("DialogGiveUp");
				return dlgTransform.GetComponent<MelveLio.CSuMGiveUpDialog>();
			}
		}
		
		public MelveLio.CSuMPromotionDialog promotionDialog
		{
			get
			{
				Transform dlgTransform = FindElement("DialogHolder").transform.Find("DialogPromotion");
				return dlgTransform.GetComponent<MelveLio.CSuMPromotionDialog>();
			}
		}
		
		public MelveLio.CSuMScoreDialog scoreDialog
		{
			get
			{
				Transform dlgTransform = FindElement("DialogHolder").transform.Find("DialogPoints");
				return dlgTransform.GetComponent<MelveLio.CSuMScoreDialog>();
			}
		}
		
		public MelveLio.CSuMFigureUnlockedDialog figureUnlockedDialog
		{
			get
			{
				Transform dlgTransform = FindElement("DialogHolder").transform.Find("DialogFigures");
				return dlgTransform.GetComponent<MelveLio.CSuMFigureUnlockedDialog>();
			}
		}
		
		

		
		/// <summary>
		/// Stays false until OnUpdate has run once. After that it stays true, since nothing shown
		/// sets it back.
		/// </summary>
		public bool IsLoaded { get; private set; }
		
		/// <summary>
		/// Forwards to the sidebar, which marks the given colour as the side to move.
		/// </summary>
		public void SetActivePlayer( Player.PlayerColourNames aColor )
		{
			gameSidebar.ShowActivePlayerMarker( aColor );
		}
		
		public override void OnLoad()
		{
			base.OnLoad ();
			
			
		}
		public override void OnStart()
		{
			base.OnStart ();
		
			yesNoDialog.SetVisible( false );
			okDialog.SetVisible( false );
			giveUpDialog.SetVisible( false );
			figureUnlockedDialog.SetVisible( false );
			scoreDialog.SetVisible (false);
		}

		public override void OnUpdate()
		{
			base.OnUpdate ();
			
			IsLoaded = true;
		}
		

		
		public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
		{
			base.OnGuiButtonReleased( _Button, _EventIdentifier );
			
			
		}
		
	}
}
