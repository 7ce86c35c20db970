/*
 * Builds and runs the in-app purchase shop: it fills a sliding panel with one entry per payment
 * product, then handles the buy, restore and back buttons. OnStart picks either dummy products or
 * the payment manager's product list. It clones one template element per product, gives each buy
 * button an event identifier ending in its index, and disables buttons for products already stored
 * as purchased. Button presses start purchases or a restore through the payment manager. Outside
 * code reports results back through the static SetExtern and ExternShowMessageDialog methods,
 * which reach the running shop through the logic manager or, with no shop running, write purchase
 * data directly. Closing plays the slide-out animation, and OnUpdate removes the logic once that
 * animation has stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Schach_und_Matt
{
    class CMenuShop : CMenuBaseLogic, IDralaviaEventListener
    {
        public CMenuShop()
        {
            // OnStart looks for a screen in GuiScreens whose name matches this scene name.
            GuiScene = "Scn_InApp";
        }

        #region start/update/end

        public override void OnStart()
        {
            base.OnStart();
            CDralaviaDebug.Log("CMenuShop:: OnStart()");

            // If several screens match, the last one is kept; one must match, because the next
            // step dereferences m_GuiScreen.
            foreach (CGuiScreen screen in GuiScreens)
            {
                if (screen.name.Equals("Scn_InApp"))
                {
                    m_GuiScreen = screen;
                }
            }

            GameObject inApp = CUnityUtils.FindGameObject(m_GuiScreen.gameObject, "InApp");

            m_SlideAnimation = inApp.animation;
            // Moving the out-animation to its end before playing it puts the panel in its hidden
            // pose at once, with no visible slide.
            m_SlideAnimation["OptionsOut"].time = m_SlideAnimation["OptionsOut"].length;
            m_SlideAnimation.Play("OptionsOut");
            // While this is false, CloseShop removes the logic immediately instead of waiting for
            // a slide-out animation.
            m_bShopFlewIn = false;

            GameObject inAppElement = CUnityUtils.FindGameObject(m_GuiScreen.gameObject, "InApp_Element");
            if (inAppElement == null)
            {
                CDralaviaDebug.LogError("InApp Element object not found", CDralaviaLogType.Payment);
            }
            else
            {
                // Without a network the template entry is removed and the connection-problems
                // dialog is shown; confirming that dialog closes the shop in OnDralaviaEvent.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    CDralaviaDebug.Log("CMenuShop: no internet!");
                    GameObject.Destroy(inAppElement);
                    ShowMessageDialog(7344, DIALOG_ID_CONNECTION_PROBLEMS);
                }
                else
                {
                    // Dummy mode makes one product per entry in IAP_PRODUCT_IDS, all with the same
                    // price text and titles numbered from 1, so the second id is titled "InApp
                    // Room 2".
                    if (CSuMConstants.IAP_USE_DUMMY)
                    {
                        CDralaviaDebug.Log("filling with dummy products", CDralaviaLogType.Payment);
                        m_PaymentProducts = new List<CPaymentProduct>();
                        for (int i = 0; i < CSuMConstants.IAP_PRODUCT_IDS.Length; ++i)
                        {
                            CPaymentProduct product = new CPaymentProduct();
                            product.Description = "(Dummy Product)";
                            product.FormattedPrice = "5.00";
                            product.Title = "InApp Room " + (i+1);
                            product.Identifier = CSuMConstants.IAP_PRODUCT_IDS[i];
                            m_PaymentProducts.Add(product);
                        }
                        
                    }
                    else
                    {
                        m_PaymentProducts = CPaymentManager.Instance.GetProducts();
                    }
                    
                    // With no products the template is removed, the payment manager is asked to
                    // request them again, and the connection-problems dialog leads to closing the
                    // shop.
                    if (m_PaymentProducts == null || m_PaymentProducts.Count == 0)
                    {
                        CDralaviaDebug.Log("no payment products", CDralaviaLogType.Payment);
                        GameObject.Destroy(inAppElement);
                        if (CPaymentManager.Instance != null)
                        {
                            CPaymentManager.Instance.RequestProducts();
                        }
                        ShowMessageDialog(7291, DIALOG_ID_CONNECTION_PROBLEMS);
                    }
                    else
                    {

                        // The panel slides in only when there are products to list, and the flag
                        // makes CloseShop animate it out again.
                        m_SlideAnimation.Play("OptionsIn");
                        m_bShopFlewIn = true;

                        CPersistenceManager pm = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();

                        for (int i = 0; i < m_PaymentProducts.Count; i++)
                        {
                            GameObject productElement;
                            // Index 0 reuses the template itself, and later entries are clones
                            // under the same parent, shifted down 92 local units per index, so
                            // index 3 sits 276 units below the template.
                            if (i == 0)
                            {
                                productElement = inAppElement;
                            }
                            else
                            {
                                productElement = (GameObject)GameObject.Instantiate(inAppElement);
                                productElement.transform.parent = inAppElement.transform.parent;
                                productElement.transform.localPosition = inAppElement.transform.localPosition -new Vector3(0, 92*i, 0);
                                productElement.transform.localScale = inAppElement.transform.localScale;
                            }

                            // m_PackageElements is later indexed by product index, so every
                            // element needs a Btn_Buy for the two lists to stay aligned.
                            GameObject buy = CUnityUtils.FindGameObject(productElement, "Btn_Buy");
                            if (buy != null)
                            {
                                CGuiButton button = buy.GetComponent<CGuiButton>();
                                m_PackageElements.Add(button);
                                // The identifier is the prefix plus the index, e.g.
                                // "paymentpackage_2"; OnGuiButtonReleased splits it on '_' and
                                // parses "2" back into the index.
                                button.EventIdentifier = m_paymentProductButtonIdentifierPrefix + i;
                                CGuiTextBox[] texts = button.GetComponentsInChildren<CGuiTextBox>();
                                foreach(CGuiTextBox text in texts)
                                {
                                    text.Text = m_PaymentProducts[i].FormattedPrice;
                                    text.renderer.material = CGameManager.WhiteTextMaterial;
                                }

                                // Products already stored as purchased are disabled with
                                // _alreadyPurchased true, so no success dialog appears on opening.
                                if (pm.purchaseData.IsPurchased(m_PaymentProducts[i].Identifier))
                                {
                                    SetPackagePurchased(m_PaymentProducts[i], button, true);
                                }
                            }
                            else
                            {
                                CDralaviaDebug.LogError("buy button obj not found", CDralaviaLogType.Payment);
                            }

                            GameObject description = CUnityUtils.FindGameObject(productElement, "DescriptionTextTitle");
                            if (description != null)
                                description.GetComponent<CGuiTextBox>().Text = m_PaymentProducts[i].Title;
                            else
                                CDralaviaDebug.LogError("description title obj not found", CDralaviaLogType.Payment);
                            GameObject productText = CUnityUtils.FindGameObject(productElement, "DescriptionText");
                            if (productText != null)
                                productText.GetComponent<CGuiTextBox>().Text = m_PaymentProducts[i].Description;
                            else
                                CDralaviaDebug.LogError("description obj not found", CDralaviaLogType.Payment);

                            // Each listed product is marked as known, and all of these changes are
                            // saved together after the loop.
                            pm.purchaseData.SetPurchaseKnown(m_PaymentProducts[i].Identifier);
                        }

                        pm.SavePurchaseData();
                    }
                }
            }
        }

        #endregion

        
        #region DralaviaLogic overrides


        /// <summary>
        /// Routes the back, buy and restore buttons; buy buttons are recognised by the product
        /// prefix contained in their event identifier.
        /// </summary>
        public override void OnGuiButtonReleased(CGuiButton _Button, string _EventIdentifier)
        {
            base.OnGuiButtonReleased(_Button, _EventIdentifier);

            // Once the slide-out has begun, every further button press is ignored.
            if (m_bCloseShopRequest)
                return;

            if (_EventIdentifier.Equals("Btn_Back"))
            {
                // The waiting dialog is hidden first so it does not remain visible over the
                // closing panel.
                if (m_waitingDialog != null)
                {
                    m_waitingDialog.SetVisible(false);
                }
                CloseShop();
            }
            else if (_EventIdentifier.Contains(m_paymentProductButtonIdentifierPrefix))
            {
                // The network is checked again at purchase time, because it may have dropped since
                // the shop opened.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    CDralaviaDebug.Log("CMenuShop: no internet!");
                    ShowMessageDialog(7344, DIALOG_ID_CONNECTION_PROBLEMS);
                }
                else
                {
                    ShowWaitingDialog(true);
                    // The prefix itself ends in '_', so splitting "paymentpackage_4" gives
                    // "paymentpackage" and "4", and element 1 is the index.
                    int productIndex = System.Convert.ToInt32(_EventIdentifier.Split('_')[1]);
                    CDralaviaDebug.Log("Try to purchase Product " + productIndex, CDralaviaLogType.Payment);
                    // Recording the id lets SetExternPackagePurchased recognise the later
                    // confirmation as started from this interface and show the success dialog.
                    m_PaymentsTriggeredByInterface.Add(m_PaymentProducts[productIndex].Identifier);
                    if (CSuMConstants.IAP_USE_DUMMY)
                    {
                        // In dummy mode the purchase completes at once, showing the success dialog
                        // unless the product was already stored.
                        SetDebugPackagePurchased(m_PaymentProducts[productIndex], m_PackageElements[productIndex]);
                    }
                    else
                    {
                        CPaymentManager.Instance.PurchaseProduct(m_PaymentProducts[productIndex]);
                    }                   
                }
            }
            else if (_EventIdentifier.Equals("Btn_Restore"))
            {
                ShowRestoreRequest(7296);
            }
        }

        /// <summary>
        /// Finishes a close request: the logic is removed only after the slide-out animation
        /// started by CloseShop has stopped playing.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();

            if (m_bCloseShopRequest)
            {
                if (!m_SlideAnimation.isPlaying)
                {
                    m_bShopFlewIn = false;
                    CLogicManager.Instance.RemoveLogic(this);
                }
            }
        }
        #endregion
        #region IDralaviaEventListener Members

        /// <summary>
        /// Receives answers from the OK and yes/no dialogs this shop registered with; only an OK on
        /// the connection-problems dialog closes the shop, while other messages are simply hidden.
        /// </summary>
        public void OnDralaviaEvent(System.Object aSource, int aEventId, System.Object aEventData)
        {
            if (aSource == m_purchaseDialog && aEventId == MelveLio.CSuMOkDialog.EVENT_ANSWER_OK)
            {
                m_purchaseDialog.SetVisible(false);

                if (m_purchaseDialog.dialogId == DIALOG_ID_CONNECTION_PROBLEMS)
                {
                    CloseShop();
                }
            }
            else if (aSource == m_restoreRequestDialog)
            {
                if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_YES)
                {
                    CDralaviaDebug.Log("Try to restore transactions", CDralaviaLogType.Payment);
                    m_restoreRequestDialog.SetVisible(false);
                    if (CSuMConstants.IAP_USE_DUMMY)
                    {
                        CDralaviaDebug.Log("CMenuShop: restore transactions dummy implementation.");
                        // The dummy restore marks only the first product id as purchased.
                        SetExternPackagePurchased(CSuMConstants.IAP_PRODUCT_IDS[0]);
                        ShowMessageDialog(7297, DIALOG_ID_RESTORE_SUCCESS);
                    }
                    else
                    {
                        CDralaviaDebug.Log("CMenuShop: requesting restore transactions.");
                        // The waiting dialog stays up until a result message is shown through
                        // ShowMessageDialog, which hides it.
                        ShowWaitingDialog(true);
                        CPaymentManager.Instance.RestoreAllTransactions();
                    }
                }
                else if (aEventId == MelveLio.CSuMYesNoDialog.EVENT_ANSWER_NO)
                {
                    m_restoreRequestDialog.SetVisible(false);
                }
            }
        }


        /// <summary>
        /// Listeners are detached so the dialogs no longer deliver events to this logic after it
        /// ends.
        /// </summary>
        public override void OnEnd()
        {
            if (m_purchaseDialog != null)
                m_purchaseDialog.RemoveDralaviaEventListener(this);
            if (m_restoreRequestDialog != null)
                m_restoreRequestDialog.RemoveDralaviaEventListener(this);
            base.OnEnd();
        }
        #endregion

        /// <summary>
        /// Always hides the waiting dialog, then finds the OK dialog on first use and registers
        /// this logic as its listener exactly once.
        /// </summary>
        protected void ShowMessageDialog(int _locaId, string _dialogId)
        {
            ShowWaitingDialog(false);
            if (m_purchaseDialog == null)
            {
                m_purchaseDialog = FindElement("DialogOK") as MelveLio.CSuMOkDialog;
                m_purchaseDialog.AddDralaviaEventListener(this);
            }
            m_purchaseDialog.SetText(_locaId);
            m_purchaseDialog.SetVisible(true);
            // The dialog identifier is set after showing, and OnDralaviaEvent reads it on confirm to
            // decide whether to close.
            m_purchaseDialog.dialogId = _dialogId;
        }

        /// <summary>
        /// Finds the loading dialog on first use; its text is set only when it is being shown.
        /// </summary>
        protected void ShowWaitingDialog(Boolean _visible)
        {
            if (m_waitingDialog == null)
            {
                m_waitingDialog = FindElement("DialogLoading") as MelveLio.CSuMLoadingDialog;
            }
            if (_visible)
                m_waitingDialog.SetText(7300);
            m_waitingDialog.SetVisible(_visible);
        }

        /// <summary>
        /// Finds the yes/no dialog on first use and registers this logic once; its answer is
        /// handled in OnDralaviaEvent.
        /// </summary>
        protected void ShowRestoreRequest(int _locaId)
        {
            if (m_restoreRequestDialog == null)
            {
                m_restoreRequestDialog = FindElement("DialogYesNo") as MelveLio.CSuMYesNoDialog;
                m_restoreRequestDialog.AddDralaviaEventListener(this);
            }
            m_restoreRequestDialog.SetText(_locaId);
            m_restoreRequestDialog.SetVisible(true);
        }

        /// <summary>
        /// Null arguments are ignored; passing false lets SetPackagePurchased show the success
        /// dialog if the product is not yet stored.
        /// </summary>
        protected void SetDebugPackagePurchased(CPaymentProduct _product, CGuiButton _productButton)
        {
            if (_product == null || _productButton == null)
                return;
            CDralaviaDebug.Log("Debug purchase Product " + _product.Identifier, CDralaviaLogType.Payment);
            SetPackagePurchased(_product, _productButton, false);
        }

        /// <summary>
        /// The success dialog appears only when the caller passes false and persistence does not
        /// yet have the product; the button is disabled in every case, and SavePackagePurchase then
        /// stores the purchase if it is new.
        /// </summary>
        protected void SetPackagePurchased(CPaymentProduct _product, CGuiButton _productButton, Boolean _alreadyPurchased)
        {
            CDralaviaDebug.Log("SetPackagePurchased: _prod " + _product + " _prodBut: " + _productButton.name + " alrPur: " + _alreadyPurchased);

            if (_product == null || _productButton == null)
            {
                return;
            }
            
            CPersistenceManager pm = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
            if (!_alreadyPurchased && !pm.purchaseData.IsPurchased(_product.Identifier))
            {
                ShowMessageDialog(7286, DIALOG_ID_PURCHASE_SUCCESS);
                pm.SavePurchaseData();
            }

			// Both the current state and NextState are set to disabled, so the button is disabled
			// now and at its next state change.
			_productButton.m_eState = CStateObjects.EState.STATE_DISABLED;
			_productButton.NextState = CStateObjects.EState.STATE_DISABLED;
			SavePackagePurchase(_product.Identifier);
        }

        /// <summary>
        /// If the panel never slid in, the logic is removed at once; otherwise the slide-out starts
        /// once and OnUpdate removes the logic, and repeated calls during the slide do nothing.
        /// </summary>
        private void CloseShop()
        {
            if (!m_bShopFlewIn)
            {
                CLogicManager.Instance.RemoveLogic(this);
            }
            else if (!m_bCloseShopRequest)
            {
                m_SlideAnimation.Play("OptionsOut");

                m_bCloseShopRequest = true;
            }
        }

        /// <summary>
        /// An empty id is ignored, and an id already stored as purchased causes no write; otherwise
        /// its purchase value is set to 1 and saved.
        /// </summary>
        protected static void SavePackagePurchase(string _productIdentifier)
        {
            if (_productIdentifier == "")
            {
                return;
            }
            CPersistenceManager pm = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();

            if (pm.purchaseData.IsPurchased(_productIdentifier))
            {
                return;
            }

            pm.purchaseData.SetPurchase(_productIdentifier, 1);
            pm.SavePurchaseData();

        }

        /// <summary>
        /// Entry point for purchase confirmations from outside. With a shop running, the first
        /// product with a matching id is updated through the shop, and an id that is not listed
        /// there changes nothing. With no shop running, the purchase is written straight to
        /// persistence.
        /// </summary>
        public static void SetExternPackagePurchased(string _productIdentifier)
        {
            if (_productIdentifier == "")
                return;
            
            // An id found in the interface-triggered list is removed from it and counts as a
            // confirmed button purchase; any other id counts as external and is passed as already
            // purchased, so no success dialog is shown.
            Boolean externalCall = true;
            if (m_PaymentsTriggeredByInterface.Contains(_productIdentifier))
            {
                externalCall = false;
                m_PaymentsTriggeredByInterface.Remove(_productIdentifier);
            }

            if (!externalCall)
                CDralaviaDebug.Log("Purchase Product " + _productIdentifier, CDralaviaLogType.Payment);

            CMenuShop shop = CLogicManager.Instance.GetLogic<CMenuShop>() as CMenuShop;

            if (shop != null)
            {
                CPaymentProduct product = null;
                CGuiButton button = null;
                for(int i = 0; i < shop.m_PaymentProducts.Count; ++i)
                {
                    if(shop.m_PaymentProducts[i].Identifier == _productIdentifier)
                    {
                        product = shop.m_PaymentProducts[i];
                        button = shop.m_PackageElements[i];
                        break;                        
                    }
                }

                if (product != null && button != null)
                {
                    shop.SetPackagePurchased(product, button, externalCall);
                }
            }
            else
            {
                SavePackagePurchase(_productIdentifier);
            }
        }

        /// <summary>
        /// Clears a stored purchase by setting its value to 0; ids that are empty or not stored as
        /// purchased are left unchanged, and no button is re-enabled here.
        /// </summary>
        public static void SetExternProductRevoked(string identifier)
        {
            if (identifier == "")
                return;

            CPersistenceManager pm = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();

            if (!pm.purchaseData.IsPurchased(identifier))
            {
                return;
            }

            pm.purchaseData.SetPurchase(identifier, 0);
            pm.SavePurchaseData();
        }

        /// <summary>
        /// Forwards a message to the running shop; if no shop logic is active, the message is
        /// dropped.
        /// </summary>
        public static void ExternShowMessageDialog(int _locaId, string _dialogId)
        {
            CMenuShop shop = CLogicManager.Instance.GetLogic<CMenuShop>() as CMenuShop;
            if (shop != null)
            {
                shop.ShowMessageDialog(_locaId, _dialogId);
            }
        }

        #region members
        
        /// <summary>
        /// Dialog identifiers stored on the OK dialog; OnDralaviaEvent treats only
        /// DIALOG_ID_CONNECTION_PROBLEMS specially, by closing the shop.
        /// </summary>
        public static string DIALOG_ID_RESTORE_SUCCESS = "restore_success";
        public static string DIALOG_ID_RESTORE_FAILED = "restore_failed";
        public static string DIALOG_ID_PURCHASE_ABORTED = "purchase_aborted";
        public static string DIALOG_ID_PURCHASE_ERROR = "purchase_error";
        public static string DIALOG_ID_PURCHASE_SUCCESS = "purchase_success";
        public static string DIALOG_ID_CONNECTION_PROBLEMS = "connection_problems";

        private CGuiScreen m_GuiScreen;		
		
		/// <summary>
		/// Prefix of buy-button event identifiers; it must keep its single trailing '_' for the
		/// index parsing in OnGuiButtonReleased.
		/// </summary>
		private string m_paymentProductButtonIdentifierPrefix = "paymentpackage_";
        private List<CPaymentProduct> m_PaymentProducts = null;

        private bool m_bCloseShopRequest = false;

        private MelveLio.CSuMOkDialog m_purchaseDialog = null;
        private MelveLio.CSuMLoadingDialog m_waitingDialog = null;
        private MelveLio.CSuMYesNoDialog m_restoreRequestDialog = null;

        /// <summary>
        /// Static, so the ids of purchases started from the shop stay available to
        /// SetExternPackagePurchased even after the shop logic has ended.
        /// </summary>
        private static List<string> m_PaymentsTriggeredByInterface = new List<string>(); 
        #endregion

        #region shop slide and packages

        /// <summary>
        /// Animation on the InApp object, playing the "OptionsIn" and "OptionsOut" clips that slide
        /// the panel in and out.
        /// </summary>
        private Animation m_SlideAnimation = null;
        /// <summary>
        /// True only while the panel is shown after sliding in; CloseShop reads it to choose
        /// between an immediate close and an animated one.
        /// </summary>
        private bool m_bShopFlewIn = false;

        /// <summary>
        /// Buy buttons in the same order as m_PaymentProducts, indexed by product index in the
        /// button handler and in SetExternPackagePurchased.
        /// </summary>
        private List<CGuiButton> m_PackageElements = new List<CGuiButton>();

        #endregion

    }
}
