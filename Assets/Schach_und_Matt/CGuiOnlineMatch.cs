/*
 * Gives other code access to the parts of the online match scene: the board, the sidebar, both
 * player name texts and five dialogs kept as children of one holder element. Every accessor
 * searches by name on each call and caches nothing, so callers always get the current object but
 * repeat the lookup. OnStart hides four of the dialogs and clears both player names. IsLoaded
 * turns true on the first update after the scene has started.
 */
using UnityEngine;
using MelveLio;

namespace Schach_und_Matt
{
    class CGuiOnlineMatch : CLogicGuiBase
    {
        /// <summary>
        /// Set on every OnUpdate, so it first reads true once the logic has been updated at least
        /// once after loading.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public CGuiOnlineMatch()
        {
            base.GuiScene = "MatchOnlineScene";
        }

        public CGuiElement guiRoot
        {
            get
            {
                return this.FindElement("Layer01_GUI");
            }
        }

        public CSuMBoardGui boardGui
        {
            get
            {
                // Fetches the board component from the element named BoardImage, searching again
                // on each access.
                return this.FindElement("BoardImage").gameObject.GetComponent<CSuMBoardGui>();
            }
        }

        public void SetWhitePlayerName(string aName)
        {
            CGuiTextBox t = this.FindElement("PlayerWhiteText") as CGuiTextBox;
            t.Text = aName;
        }

        public void SetBlackPlayerName(string aName)
        {
            CGuiTextBox t = this.FindElement("PlayerBlackText") as CGuiTextBox;
            t.Text = aName;
        }

        public CSuMGameSidebar gameSidebar
        {
            get
            {
                return this.FindElement("GameSidebar").gameObject.GetComponent<CSuMGameSidebar>();
            }
        }

        public CSuMYesNoDialog yesNoDialog
        {
            get
            {
                // Each dialog is found as a direct child of DialogHolder by its object name, so
                // the child names must match these strings exactly.
                Transform t = this.FindElement("DialogHolder").transform.Find("DialogYesNo");
                return t.GetComponent<CSuMYesNoDialog>();
            }
        }

        public CSuMOkDialog okDialog
        {
            get
            {
                Transform t = this.FindElement("DialogHolder").transform.Find("DialogOK");
                return t.GetComponent<CSuMOkDialog>();
            }
        }

        public CSuMGiveUpDialog giveUpDialog
        {
            get
            {
                Transform t = this.FindElement("DialogHolder").transform.Find("DialogGiveUp");
                return t.GetComponent<CSuMGiveUpDialog>();
            }
        }

        public CSuMPromotionDialog promotionDialog
        {
            get
            {
                Transform t = this.FindElement("DialogHolder").transform.Find("DialogPromotion");
                return t.GetComponent<CSuMPromotionDialog>();
            }
        }


        public CSuMLoadingDialog loadingDialog
        {
            get
            {
                Transform t = this.FindElement("DialogHolder").transform.Find("DialogLoading");
                return t.GetComponent<CSuMLoadingDialog>();
            }
        }


        public void ShowActivePlayer(SharpChess.Model.Player.PlayerColourNames aColor)
        {
            // Delegates to the sidebar, which is looked up again for this call.
            gameSidebar.ShowActivePlayerMarker(aColor);
        }

        public void HideActivePlayer()
        {
            gameSidebar.HideActivePlayerMarker();
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        //-------------------------------------------------------------------------
        // OnStart
        // -------------------------------------------------------------------------
        public override void OnStart()
        {
            base.OnStart();
            
            this.yesNoDialog.SetVisible(false);
            this.okDialog.SetVisible(false);
            this.giveUpDialog.SetVisible(false);
            this.loadingDialog.SetVisible(false);

            CGuiTextBox textBoxName = this.FindElement("PlayerWhiteText") as CGuiTextBox;
            // Only the white player's text receives the white text material here.
            textBoxName.renderer.material = CGameManager.WhiteTextMaterial;
            // Both names start empty until the match code sets them.
            this.SetWhitePlayerName("");
            this.SetBlackPlayerName("");
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            IsLoaded                            = true;
        }

        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            // This scene's buttons get no handling beyond the base class.
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            
        }
    }
}
