/*
 * Bootstraps the game from Unity's Awake. It registers localization and lesson XML paths, picks
 * the UI language from the device locale, and registers the core and service managers with the
 * master manager. It then wires the payment callbacks, registers achievements, and sets audio
 * volumes, frame rate and landscape-only rotation. Next it unlocks the first in-app room for
 * players who finished every lesson, and only then starts the game. The static callbacks at the
 * end turn payment results into log lines and shop dialogs, and Start removes two debug objects
 * from the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dralavia.Xml;
using SharpChess.Model;
using Schach_und_Matt;
using Schach_und_Matt.Multiplayer;

public class CSuMGameInit: MonoBehaviour
{
	public void Awake()
	{
		// Static default press sound for GUI buttons, assigned before the GUI manager is
		// registered below.
		CGuiButton.SfxPressDefault = "sfx_main_button_frwd";

		//load game localizations
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chessbook01-07.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chessbook08-14.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chessbook15-20.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chessbook.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chessbookbase.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_chesssystem.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_bishop.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_king.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_knight.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_pawn.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_pirate.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_queen.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_rook.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_tutorial.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_credits.xml");
		//..IAP ROOMS
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_inapp1_knight.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_inapp1_bishop.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_inapp1_rook.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_inapp1_queen.xml");
		CDralaviaLocaXmlIO.AddAdditionalXmlPath("Assets/Resources/Xml/loc_inapp1_king.xml");

		// Called only after every localization XML path above is registered, and before the lesson
		// paths and managers are set up, so the language code is fixed before any of them.
		InitLocalization();
		

		//Add LessonParser mappings
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_queen.xml");
		// Lesson XML paths are only recorded here; the lesson manager class they are added to is
		// registered as a manager further down.
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_rook.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_knight.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_bishop.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_king.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_pawn.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_chessbook.xml");
		//..IAP ROOMS
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_inapp_knight.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_inapp_bishop.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_inapp_rook.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_inapp_queen.xml");
		CLessonManager.AddRoomLessonXmlPath("Assets/Resources/Xml/lesson_inapp_king.xml");

		//Register game managers
		CDralaviaMasterManager.Instance.AddManager<CInputManager>("InputManager");
		CDralaviaMasterManager.Instance.AddManager<CAudioManager>("AudioManager");
		CDralaviaMasterManager.Instance.AddManager<CGuiManager>("GuiManager");
		CDralaviaMasterManager.Instance.AddManager<CLogicManager>("LogicManager");

		// Each manager is registered under a type and a name; the persistence manager must be
		// among them before Get<CPersistenceManager> is called near the end of Awake.
		CDralaviaMasterManager.Instance.AddManager<CPersistenceManager>("PersistenceManager");
		CDralaviaMasterManager.Instance.AddManager<CGameManager>("SuMGameManager");
		CDralaviaMasterManager.Instance.AddManager<CLessonManager>("LessonManager");

		//register optional managers
		CTurnBasedMultiplayerManager.AddManager();
		
		//initialize facebook manager
		CDralaviaMasterManager.Instance.AddManager<CFacebookPrime31Manager>("FacebookManager");
		CFacebookManager.Instance.Init();

		//initialize flurry manager
		CDralaviaMasterManager.Instance.AddManager<CFlurryAndroidManager>("FlurryManager");
		CFlurryManager.Instance.SetApiKey("YOUR_FLURRY_API_KEY");
		
		//initialize google analytics manager
		CDralaviaMasterManager.Instance.AddManager<CGoogleAnalyticsManager>("GoogleAnalyticsManager");
		
		//initialize tracking manager
		CDralaviaMasterManager.Instance.AddManager<CTrackingManager>("TrackingManager");
		
		//initialize crosspromotion manager
		CDralaviaMasterManager.Instance.AddManager<CCrossPromotionManager>("CrossPromotionManager");
		
		//initialize payment manager
		CPaymentAndroidManager.PublicKey = CSuMConstants.ANDROID_BASE64_LICENSE_KEY;
		// The static key and product id list are set on the Android payment type before it is
		// registered and before Init is called.
		CPaymentAndroidManager.ProductIdentifier = CSuMConstants.IAP_PRODUCT_IDS;
		CDralaviaMasterManager.Instance.AddManager<CPaymentAndroidManager>("PaymentManager");
		// Every handler is attached before Init, so any init, ready, purchase, restore or revoke
		// callback that Init raises already has its receiver.
		CPaymentManager.Instance.AddInitFinishedHandler(OnInitFinished);
		CPaymentManager.Instance.AddIsReadyHandler(OnPurchaseReady);
		CPaymentManager.Instance.AddPurchaseFinishedHandler(OnPurchaseFinished);
		CPaymentManager.Instance.AddRestoreFinishedHandler(OnRestoreFinished);
		CPaymentManager.Instance.AddProductRevokedHandler(OnProductRevoked);
		CPaymentManager.Instance.Init();
		
		//initialize game service
		CSocialGamingManager.AddManager();
		
		//..register achievments
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_PAWN, 7078, 7079, 1));
		// The last constructor argument follows the count in each id's name, for example 8 for
		// EIGHT_PIECES, 16 for ALL_PIECES and 500 for PAWN_500.
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_BISHOP, 7080, 7081, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_ROOK, 7082, 7083, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_KING, 7084, 7085, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_QUEEN, 7086, 7087, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_KNIGHT, 7088, 7089, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_LESSON_ALL, 7090, 7091, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_FIRST_PIECE, 7092, 7093, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_EIGHT_PIECES, 7094, 7095, 8));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_ALL_PIECES, 7096, 7097, 16));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_WON_WITH_OPP_QUEEN, 7098, 7099, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_WON_WITH_OWN_QUEEN, 7100, 7101, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_BEAT_3_WITH_KING, 7102, 7103, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_PAWN_500, 7104, 7105, 500));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_RANDOM_GAME, 7106, 7107, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_EXPERT_GAME, 7108, 7109, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_ONLINE_GAME_WON, 7329, 7111, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_20_ONLINE_GAMES_WON, 7110, 7331, 20));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_20_ONLINE_GAMES, 7114, 7115, 20));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_50_ONLINE_GAMES, 7116, 7117, 50));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_RANK_ADVANCED, 7118, 7119, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_RANK_PROFI, 7120, 7121, 1));
		CSocialGamingManager.Instance.RegisterAchievement(new CAchievementMeta(CSuMConstants.ACH_ID_RANK_GRANDMASTER, 7122, 7123, 1));

		// Authentication is requested only after all achievements are registered.
		CSocialGamingManager.Instance.Authenticate();
		
		//setup default audio volumes (categories)
		CAudioManager.Instance.SetCategoryVolume(AudioCategory.MUSIC, CSuMConstants.DEFAULT_MUSIC_VOLUME);
		// Category volumes start from constant defaults on every Awake.
		CAudioManager.Instance.SetCategoryVolume(AudioCategory.SFX, CSuMConstants.DEFAULT_SFX_VOLUME);
		CAudioManager.Instance.SetCategoryVolume(AudioCategory.SPEECH, CSuMConstants.DEFAULT_SPEECH_VOLUME);
		
		//set target framerate to 60
		Application.targetFrameRate = 60;
		
		//auto rotate between the landscape orientations only
		Screen.orientation = ScreenOrientation.AutoRotation;
		// AutoRotation combined with both portrait flags turned off limits rotation to the two
		// landscape orientations.
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
	
		// Retrieved by type from the master manager, which works only because the persistence
		// manager was registered above.
		CPersistenceManager persManager = CDralaviaMasterManager.Instance.Get<CPersistenceManager>();
		//IAP Rooms-changes
		//unlock IAP room 1 once all lessons are completed
		CPlayerScoreData scoreData = persManager.playerScoreData;
		CAchievementData achieveAllPieces = scoreData.GetAchievementData(CSuMConstants.ACH_ID_LESSON_ALL);
		// If the all-lessons achievement is complete and room 1 is not yet marked purchased, room
		// 1 is recorded as purchased with value 1 and saved at once. On later launches the
		// IsPurchased check skips this block, so the save happens only once.
		if (achieveAllPieces.IsCompleted()) {
			if (!persManager.purchaseData.IsPurchased(CSuMConstants.IAP_PRODUCT_ID_ROOM_1)) {
				CDralaviaDebug.Log("Unlocking IAP Room 1");
				persManager.purchaseData.SetPurchase(CSuMConstants.IAP_PRODUCT_ID_ROOM_1, 1);
				persManager.SavePurchaseData ();
			}
		}

		// Started last, after localization, managers, payment, achievements, audio, screen
		// settings and the room unlock are all in place.
		CGameManager.Instance.StartGame();
	}
	
	public void Start()
	{
		// Looks up the two debug objects by name and destroys them when the scene starts.
		UnityEngine.Object.Destroy(GameObject.Find("KGFDebug"));
		UnityEngine.Object.Destroy(GameObject.Find("KGFDebugGUI"));
	}
	
	/// <summary>
	/// Maps the detected system language to a three-letter localization code. Only German also
	/// switches the speech language; every other language leaves CGameManager.SpeechLanguage at its
	/// existing value.
	/// </summary>
	protected void InitLocalization()
	{
		SystemLanguage systemLanguage = GetSystemLanguage();
		switch(systemLanguage)
		{
		case SystemLanguage.French: 
		{
			CDralaviaLocaManager.GetInstance().Language = "fre";
			break;
		}
		case SystemLanguage.German: 
		{
			CDralaviaLocaManager.GetInstance().Language = "ger";
			CGameManager.SpeechLanguage = "ger";
			break;
		}
		case SystemLanguage.Italian: 
		{
			CDralaviaLocaManager.GetInstance().Language = "ita";
			break;
		}
		case SystemLanguage.Russian: 
		{
			CDralaviaLocaManager.GetInstance().Language = "rus";
			break;
		}
		case SystemLanguage.Spanish: 
		{
			CDralaviaLocaManager.GetInstance().Language = "spa";
			break;
		}
		default: 
		{
			// Any language without a case, including Unknown when detection fails, falls back to
			// English.
			CDralaviaLocaManager.GetInstance().Language = "eng";
			break;
		}
		};
	}

	#region STATIC PURCHASE CALLBACKS
	/// <summary>
	/// Outside the editor, asks the Java Locale class for the default locale's language name
	/// spelled in US English, then converts that name to a SystemLanguage member. Inside the editor
	/// it always returns German.
	/// </summary>
	public static SystemLanguage GetSystemLanguage()
	{
		SystemLanguage language = SystemLanguage.Unknown;

		if(!CDralaviaAppInfo.IsInEditor())
		{
			AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale");
			AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
			AndroidJavaObject usLocale  = localeClass.GetStatic<AndroidJavaObject>("US");
			// Passing the US locale makes the name English whatever the device language, e.g. a
			// German device yields German rather than Deutsch, which is the spelling Enum.Parse
			// needs to find SystemLanguage.German.
			string languageNameInEnglish = defaultLocale.Call<string>("getDisplayLanguage", usLocale);
			try{
				language = (SystemLanguage) Enum.Parse(typeof(SystemLanguage), languageNameInEnglish);
			}
			catch(Exception e){
				// A name with no matching enum member makes Enum.Parse throw; the message is
				// logged and the result stays Unknown, which InitLocalization maps to English.
				CDralaviaDebug.LogError(e.Message);
			}
		}
		else
		{
			language = SystemLanguage.German;
		}

		return language;
	}

	public static void OnProductRevoked(string identifier) {
		
	}
	
	/// <summary>
	/// Only a SUCCESSFUL result with a transaction marks the product purchased in the shop; a
	/// SUCCESSFUL result with a null transaction falls through to the last branch and is shown as
	/// an aborted purchase.
	/// </summary>
	public static void OnPurchaseFinished(CPaymentManager.EPurchaseResult result, CPaymentTransaction trans, string msg) {
		if (result == CPaymentManager.EPurchaseResult.SUCCESSFUL && trans != null) {
			CDralaviaDebug.Log("PurchaseFinished: " + trans.Identifier + "; " + trans.ProductIdentifier);
			CMenuShop.SetExternPackagePurchased(trans.ProductIdentifier);
		} else if (result == CPaymentManager.EPurchaseResult.FAILED) {
			CDralaviaDebug.Log("PurchaseFinished: failed; msg: " + msg);
			CMenuShop.ExternShowMessageDialog(7288, CMenuShop.DIALOG_ID_PURCHASE_ERROR);
		} else {
			CDralaviaDebug.Log("PurchaseFinished: cancelled");
			CMenuShop.ExternShowMessageDialog(7287, CMenuShop.DIALOG_ID_PURCHASE_ABORTED);
		}
	}
	
	public static void OnInitFinished(string msg) {
		CDralaviaDebug.Log("Initialization of payment finshed, current state: " + CPaymentManager.Instance.GetState());
		// A null or empty message means initialization succeeded; any other text is logged as the
		// error.
		if (msg != null && msg != string.Empty) {
			CDralaviaDebug.Log("Error while initalization of payment: " + msg);
		}
	}
	
	public static void OnPurchaseReady(string msg) {
		// find the CPaymentManager and ask for it's products
		CPaymentManager paymentMan = CDralaviaMasterManager.Instance.Get<CPaymentManager>();
		List<CPaymentProduct> products = paymentMan.GetProducts();

		// check for network error. in this case payment is not initialized
		if (products == null) {
			CDralaviaDebug.Log("Payment failed to initialize. Network problems?");
			return;
		} else if (products.Count == 0) {
			CDralaviaDebug.Log("Received list of payment products is empty. No Product registered yet?");
			return;
		}

		foreach(CPaymentProduct product in products) {
			CDralaviaDebug.Log("PaymentProduct ready: " + product.Identifier);
		}
	}
	
	/// <summary>
	/// Picks the success or failure dialog from the flag alone; the message argument is not used.
	/// </summary>
	public static void OnRestoreFinished(bool successful, string message) {
		if (successful) {
			CDralaviaDebug.Log("RestoreFinished: successful");
			CMenuShop.ExternShowMessageDialog(7297, CMenuShop.DIALOG_ID_RESTORE_SUCCESS);
		} else {
			CDralaviaDebug.Log("RestoreFinished: failed");
			CMenuShop.ExternShowMessageDialog(7298, CMenuShop.DIALOG_ID_RESTORE_FAILED);
		}
	}
	#endregion
}
