/*
 * Builds a scrollable cross-promotion list, fills it from a download manager and opens a store
 * link when an entry is tapped. OnStart finds the vertical scroll area under the first screen.
 * CreatePromoList, reached through InitCrossPromoPanes, clones a hidden template entry once per
 * picture after the download has finished. Button press and release work as a pair: the press
 * records the pointer position, and the release opens the link only if the pointer barely moved,
 * so a drag through the list does not count as a tap.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	class CGuiCrossPromotionBase : CLogicGuiBase
	{
		public const int EVENT_BACK = 0;

		CGuiCrossPromotionBaseParams									m_params						= new CGuiCrossPromotionBaseParams();
		MelveLio.CCCGuiScrollAreaVertical						m_ScrollArea						= null;
		UnityEngine.Vector3												m_vClickBeginPos;
		/// <summary>
		/// Set once the list is built, so later calls do not append a second copy of every entry.
		/// </summary>
		bool															m_bPromoListBuild					= false;

		public CGuiCrossPromotionBase()
		{
			base.GuiScene			= "CrossPromotionScene";
		}

		public override void OnParams( CLogicParams _Params )
		{
			base.OnParams( _Params );

			// A null argument keeps the default params instance; an object of another type turns
			// the field into null through the as cast.
			if( _Params != null )
			{
				m_params			= _Params as CGuiCrossPromotionBaseParams;
			}
		}

		public CGuiButton backButton
		{
			get
			{
				// Looked up by name on every access rather than cached.
				return FindElement("Back_Button") as CGuiButton;
			}
		}
		
		public override void OnLoad()
		{
			base.OnLoad();
		}

		public override void OnStart()
		{
			base.OnStart();

			// CreatePromoList appends to m_ScrollArea, so it needs this lookup to have run first.
			GameObject s = CUnityUtils.FindGameObject(GuiScreens[0].gameObject, "ScrollArea");
			m_ScrollArea = s.GetComponent<MelveLio.CCCGuiScrollAreaVertical>();
			backButton.Enabled = true;
		}

		public void CreatePromoList()
		{
			if (!m_bPromoListBuild)
			{
				// Calls made before the download finishes do nothing and leave the flag unset, so
				// the caller can keep calling until one succeeds.
				if (CCrossPromotionManager.Instance.DownloadFinished())
				{
					CGuiElement offScreen = FindElement("OffScreen");
					GameObject promoElement = CUnityUtils.FindGameObject(offScreen.gameObject, "PromoElement");

					for (int i = 0; i < CCrossPromotionManager.Instance.m_iNumCrossPictures; i++)
					{
						GameObject copy = (GameObject)GameObject.Instantiate(promoElement);
						
						m_ScrollArea.AppendElement(copy);

						Texture2D t = CCrossPromotionManager.Instance.GetTexture(i);

						if (t == null)
						{
						}
						else
						{
							GameObject promoPlane = CUnityUtils.FindGameObjectRelaxed(copy, "PromoPlane");
							promoPlane.renderer.material.mainTexture = t;

							CGuiButton button = CUnityUtils.FindScript<CGuiButton>(copy,"PromoButton");
							// The release handler uses this index to pick the store link and app
							// id; only entries with a texture get it here.
							button.UserData = i;
						}
					}

					// Called once after the loop, when every clone has already been appended.
					m_ScrollArea.ApplyClippingSettings();

					m_bPromoListBuild = true;
					m_ScrollArea.MoveToTop();

					if (CCrossPromotionManager.Instance.m_iNumCrossPictures == 1)
					{
						// A single entry has nothing to scroll to.
						m_ScrollArea.SwipeScrollingEnabled = false;
					}

					CCrossPromotionManager.Instance.UpdateLastView();
				}
				
			}
			
}

		public override CLogicResult OnRemove()
		{
			return base.OnRemove();
		}



		public override void OnGuiButtonPressed( CGuiButton _Button, string _EventIdentifier )
		{
			if (_Button.name == "PromoButton")
			{
				m_vClickBeginPos = CUnityUtils.GetMousePosNormalized();
			}
		}


		public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
		{
			base.OnGuiButtonReleased( _Button, _EventIdentifier );

			CDralaviaDebug.Log("released " + _EventIdentifier);
			if (_Button.name == "Back_Button")
			{
				GameObject scnMiddle = GameObject.Find("Scn_Main");

				if (scnMiddle != null)
				{
					CGuiScreen screen = scnMiddle.GetComponent<CGuiScreen>();

					if (screen)
					{
						screen.Enabled(true);

						GuiScreens[0].RenderActive(false);
						GuiScreens[0].Enabled(false);
					}
				}
				
				// Dispatched even when the main screen object is not found.
				DispatchDralaviaEvent( EVENT_BACK );
			}
			else if (_Button.name == "PromoButton")
			{
				Vector3 d = (m_vClickBeginPos - CUnityUtils.GetMousePosNormalized());
				// Counts as a tap only when the pointer moved less than 0.1 in normalized units. A
				// move of 0.05 gives 0.0025 and opens the link; a move of 0.12 gives 0.0144 and is
				// treated as a scroll. Buttons without UserData are ignored.
				if (_Button.UserData != null && d.sqrMagnitude < 0.01f)
				{
					int i = (int)_Button.UserData;

					string link = CCrossPromotionManager.Instance.GetAppStoreLink(i);
					string appId = CCrossPromotionManager.Instance.GetAppId(i);
					CTrackingManager.Instance.OnCrosspromotionClicked(appId);

					CDralaviaDebug.Log("Opening: " + link + "; id: " + appId);
					Application.OpenURL(link);
				}
			}
		}
		public void InitCrossPromoPanes()
		{
			CreatePromoList();
		}
		private void HideFirstPromoPlane()
		{
			var pp = FindElement("PromoPlane_00");
			if (pp)
				pp.RenderActive = false;
		}
	}
}
