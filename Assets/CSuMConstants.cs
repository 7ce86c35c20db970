using System;
using System.Collections.Generic;

using SharpChess.Model;


/// <summary>
/// Holds all needed gameplay constants as static members.
/// </summary>
public static class CSuMConstants
{
	//------------------------------------------------------------------------------
	// general constants
	//------------------------------------------------------------------------------
	public const bool CONSOLE_ENABLED = false;

	/// <summary>
	/// A const bool is copied into every caller at compile time, so flipping it takes effect only
	/// after those callers are rebuilt.
	/// </summary>
	public const bool CHEATS_ENABLED = false;

	/// <summary>
	/// Being const, this string is baked into each caller when it is compiled.
	/// </summary>
	public const String BUILD_ID = "not-set";

	/// <summary>
	/// These feature switches are const, so code that tests them is fixed at build time and cannot
	/// be toggled at runtime.
	/// </summary>
	public const bool GAMECENTER_ENABLED = true;

	public const bool CROSSPROMO_ENABLED = true;

	public const bool IAP_ENABLED = true;

	/// <summary>
	/// The available cheats and their state.
	/// </summary>
	public static Dictionary<string, object> CHEATS =
		new Dictionary<string, object>
			{
				{ "win_by_giving_up", false }
			};

	//------------------------------------------------------------------------------
	// analytics constants
	// FLURRY
	public const bool		USE_APK_EXPANSION_FILES = true;
	/// <summary>
	/// Flurry takes one key per platform, so Android and iOS each read their own constant.
	/// </summary>
	public const string		FLURRY_API_KEY_ANDROID = "YOUR_FLURRY_API_KEY_ANDROID";
	public const string		FLURRY_API_KEY_IOS = "YOUR_FLURRY_API_KEY_IOS";

	// GOOGLE ANALYTICS
	public const string		GOOGLE_ANALYTICS_TRACKING_CODE = "UA-XXXXXXXX-X";
	/// <summary>
	/// App name and version reported to Google Analytics; the version here is kept separately from
	/// the Unity build settings.
	/// </summary>
	public const string		GOOGLE_ANALYTICS_APP_NAME = "Schach_und_Matt";
	public const string		GOOGLE_ANALYTICS_APP_VERSION = "0.1";

	//------------------------------------------------------------------------------
	// chess constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// The Elo rating to initialize for a new player.
	/// </summary>
	public const int		PLAYER_BEGINNING_ELO_RATING = 1000;

	/// <summary>
	/// Maximum CaptainLevel to attain
	/// </summary>
	public const int		MAX_CAPTAIN_LEVEL = 16;

	//------------------------------------------------------------------------------
	// crosspromotion constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// The base url to load the provided DRALAVIA from.
	/// </summary>
	public const string		CROSSPROMO_BASE_URL = "http://apps.chessstudio.example/dralavia/";

	//------------------------------------------------------------------------------
	// lesson constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// The identifier of the bishop lesson.
	/// </summary>
	public const string		LESSON_ID_BISHOP = "bishop";

	/// <summary>
	/// The identifier of the king lesson.
	/// </summary>
	public const string		LESSON_ID_KING = "king";

	/// <summary>
	/// The identifier of the knight lesson.
	/// </summary>
	public const string		LESSON_ID_KNIGHT = "knight";

	/// <summary>
	/// The identifier of the pawn lesson.
	/// </summary>
	public const string		LESSON_ID_PAWN = "pawn";

	/// <summary>
	/// The identifier of the queen lesson.
	/// </summary>
	public const string		LESSON_ID_QUEEN = "queen";

	/// <summary>
	/// The identifier of the rook lesson.
	/// </summary>
	public const string		LESSON_ID_ROOK = "rook";

	/// <summary>
	/// The identifier of the bishop inapp lesson.
	/// </summary>
	public const string		LESSON_ID_INAPP_BISHOP = "inapp_bishop";

	/// <summary>
	/// The identifier of the knight inapp lesson.
	/// </summary>
	public const string		LESSON_ID_INAPP_KNIGHT = "inapp_knight";

	/// <summary>
	/// The identifier of the rook inapp lesson.
	/// </summary>
	public const string		LESSON_ID_INAPP_ROOK = "inapp_rook";

	/// <summary>
	/// The identifier of the king inapp lesson.
	/// </summary>
	public const string		LESSON_ID_INAPP_KING = "inapp_king";

	/// <summary>
	/// The identifier of the queen inapp lesson.
	/// </summary>
	public const string		LESSON_ID_INAPP_QUEEN = "inapp_queen";

	/// <summary>
	/// The identifier of the chessbook lesson.
	/// </summary>
	public const string		LESSON_ID_CHESSBOOK = "chessbook";

	/// <summary>
	/// Every lesson id.
	/// </summary>
	public static string[]	LESSON_IDS =
		new string[]{
			LESSON_ID_BISHOP, LESSON_ID_KING, LESSON_ID_KNIGHT, LESSON_ID_PAWN, LESSON_ID_QUEEN, LESSON_ID_ROOK,
			LESSON_ID_INAPP_BISHOP, LESSON_ID_INAPP_KNIGHT, LESSON_ID_INAPP_ROOK, LESSON_ID_INAPP_KING, LESSON_ID_INAPP_QUEEN
		};

	//------------------------------------------------------------------------------
	// iap constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// Use a dummy service on iOS that always returns true on any query.
	/// </summary>
	public static bool IAP_USE_DUMMY = CDralaviaAppInfo.IsInEditor();


	// room 1
	public static string	IAP_PRODUCT_ID_ROOM_1 = "gp1600ia1";

	// room 2
	public static string	IAP_PRODUCT_ID_ROOM_2 = "gp1600ia2";

	// room 3
	public static string	IAP_PRODUCT_ID_ROOM_3 = "gp1600ia3";

	/// <summary>
	/// All product id needed
	/// </summary>
	public static string[] IAP_PRODUCT_IDS =
		new string[]{
			IAP_PRODUCT_ID_ROOM_1
		};

	//------------------------------------------------------------------------------
	// folder paths
	//------------------------------------------------------------------------------
	/// <summary>
	/// Path to Piece element prefabs.
	/// </summary>
	public static String PIECE_PREFAB_PATH = "Prefabs/PieceElement";

	/// <summary>
	/// Path to Marker element prefabs.
	/// </summary>
	public static String MARKER_PREFAB_PATH = "Prefabs/MarkerElement";

	/// <summary>
	/// Path to Circle element prefabs.
	/// </summary>
	public static String CIRCLE_PREFAB_PATH = "Prefabs/CircleElement";

	/// <summary>
	/// Path to Highlight element prefabs.
	/// </summary>
	public static String HIGHLIGHT_PREFAB_PATH = "Prefabs/HighlightElement";

	/// <summary>
	/// Path to sublesson button prefabs.
	/// </summary>
	public static String SUBLESSON_BUTTON_PREFAB_PATH = "Prefabs/SublessonButton";

	/// <summary>
	/// Path to game sidebar prefabs.
	/// </summary>
	public static String GAME_SIDEBAR_PREFAB_PATH = "Prefabs/GameSidebar";

	/// <summary>
	/// Path to lesson dialog item prefabs.
	/// </summary>
	public static String LESSON_DIALOG_ITEM_PATH = "Prefabs/LessonDialogItem";

	/// <summary>
	/// Path to swiper point prefabs.
	/// </summary>
	public static String SWIPE_PAGE_POINT = "Prefabs/SwipePagePoint";

	//------------------------------------------------------------------------------
	// default audio constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// Default music volume.
	/// </summary>
	public static float		DEFAULT_MUSIC_VOLUME = 0.6f;

	/// <summary>
	/// Default sfx volume.
	/// </summary>
	public static float		DEFAULT_SFX_VOLUME = 0.8f;

	/// <summary>
	/// Default speech volume.
	/// </summary>
	public static float		DEFAULT_SPEECH_VOLUME = 1.0f;

	//------------------------------------------------------------------------------
	// social network constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// The id to use with the mobile facebook like button.
	/// </summary>
	public static string	FACEBOOK_LIKE_ID = "YOUR_FACEBOOK_PAGE_ID";

	/// <summary>
	/// The url to use in web browsers to open the page.
	/// </summary>
	public static string	FACEBOOK_BROWSER_URL = "http://www.facebook.com/chessstudiomobile";

	/// <summary>
	/// The url to use for sharing achievements via facebook.
	/// </summary>
	public static string	FACEBOOK_ACHIEVEMENT_PICTURE_URL = "http://apps.chessstudio.example/dralavia/facebook/FacebookPosting.png";

	/// <summary>
	/// The url to use for sharing scores via facebook.
	/// </summary>
	public static string	FACEBOOK_SCORE_PICTURE_URL = "http://apps.chessstudio.example/dralavia/facebook/FacebookPosting.png";


	//------------------------------------------------------------------------------
	// store constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// The url to use to open the google play/appstore app.
	/// </summary>
	public static string	STORE_URL = "market://details?id=com.chessstudio.chess";

	/// <summary>
	/// The url to use to open the google play/appstore rate tab.
	/// </summary>
	public static string	STORE_RATE_URL = "market://details?id=com.chessstudio.chess";

	/// <summary>
	/// The url to use to open the google play/appstore page that points the user to this app.
	/// </summary>
	public static string	STORE_GIFT_URL = "market://details?id=com.chessstudio.chess";

	/// <summary>
	/// The url to use to send the user to the contact page.
	/// </summary>
	public static string	CONTACT_URL = "mailto:apps@chessstudio.example?subject={0:s}";

	//------------------------------------------------------------------------------
	// android constants
	//------------------------------------------------------------------------------
	/// <summary>
	/// The license key received from Google.
	/// </summary>
	public static string	ANDROID_BASE64_LICENSE_KEY = "YOUR_ANDROID_BASE64_LICENSE_KEY";

	//------------------------------------------------------------------------------
	// achievement constants
	//------------------------------------------------------------------------------
	// lesson achievements
	public static string	ACH_ID_LESSON_PAWN = "lesson_pawn";
	/// <summary>
	/// Each lesson achievement id is also a key in ACHIEVEMENT_IOS_IDS and ACHIEVEMENT_GOOGLE_IDS,
	/// so renaming one means updating both maps and ACHIEVEMENT_IDS.
	/// </summary>
	public static string	ACH_ID_LESSON_BISHOP = "lesson_bishop";
	public static string	ACH_ID_LESSON_ROOK = "lesson_rook";
	public static string	ACH_ID_LESSON_KING = "lesson_king";
	public static string	ACH_ID_LESSON_QUEEN = "lesson_queen";
	public static string	ACH_ID_LESSON_KNIGHT = "lesson_knight";
	/// <summary>
	/// This completes the lesson group in ACHIEVEMENT_IDS, ACHIEVEMENT_ENABLED and both platform
	/// maps.
	/// </summary>
	public static string	ACH_ID_LESSON_ALL = "lesson_all";

	// collect achievements
	public static string	ACH_ID_FIRST_PIECE = "first_piece";
	/// <summary>
	/// The collect achievements are listed in ACHIEVEMENT_ENABLED as well as in the platform maps.
	/// </summary>
	public static string	ACH_ID_EIGHT_PIECES = "eight_pieces";
	public static string	ACH_ID_ALL_PIECES = "all_pieces";
	public static string	ACH_ID_WON_WITH_OPP_QUEEN = "won_with_opp_queen";
	/// <summary>
	/// These ids map to the "chess_" iOS ids even though they sit under the collect heading here.
	/// </summary>
	public static string	ACH_ID_WON_WITH_OWN_QUEEN = "won_with_own_queen";

	// chess achievements
	public static string	ACH_ID_BEAT_3_WITH_KING = "beat_3_with_king";
	/// <summary>
	/// Only the first two ids of this group appear in ACHIEVEMENT_ENABLED; the rest are listed in
	/// ACHIEVEMENT_IDS and the platform maps only.
	/// </summary>
	public static string	ACH_ID_PAWN_500 = "pawn_500";
	/// <summary>
	/// The ids from here down map to the "online_" iOS ids.
	/// </summary>
	public static string	ACH_ID_RANDOM_GAME = "random_game";
	public static string	ACH_ID_EXPERT_GAME = "expert_game";
	public static string	ACH_ID_ONLINE_GAME_WON = "online_game_won";
	public static string	ACH_ID_20_ONLINE_GAMES_WON = "20_online_games_won";
	public static string	ACH_ID_20_ONLINE_GAMES = "20_online_games";
	/// <summary>
	/// None of the online ids appear in ACHIEVEMENT_ENABLED.
	/// </summary>
	public static string	ACH_ID_50_ONLINE_GAMES = "50_online_games";

	// skill achievements
	public static string	ACH_ID_RANK_ADVANCED = "rank_adv";
	/// <summary>
	/// The skill ids map to the "skill_" iOS ids and are not in ACHIEVEMENT_ENABLED.
	/// </summary>
	public static string	ACH_ID_RANK_PROFI = "rank_pro";
	public static string	ACH_ID_RANK_GRANDMASTER = "rank_gm";

	/// <summary>
	/// All achievement ids in the Assembly-CSharp project.
	/// </summary>
	public static string[]	ACHIEVEMENT_IDS =
		{
			ACH_ID_LESSON_PAWN,
			ACH_ID_LESSON_BISHOP,
			ACH_ID_LESSON_ROOK,
			ACH_ID_LESSON_KING,
			ACH_ID_LESSON_QUEEN,
			ACH_ID_LESSON_KNIGHT,
			ACH_ID_LESSON_ALL,
			ACH_ID_FIRST_PIECE,
			ACH_ID_EIGHT_PIECES,
			ACH_ID_ALL_PIECES,
			ACH_ID_WON_WITH_OPP_QUEEN,
			ACH_ID_WON_WITH_OWN_QUEEN,
			ACH_ID_BEAT_3_WITH_KING,
			ACH_ID_PAWN_500,
			ACH_ID_RANDOM_GAME,
			ACH_ID_EXPERT_GAME,
			ACH_ID_ONLINE_GAME_WON,
			ACH_ID_20_ONLINE_GAMES_WON,
			ACH_ID_20_ONLINE_GAMES,
			ACH_ID_50_ONLINE_GAMES,
			ACH_ID_RANK_ADVANCED,
			ACH_ID_RANK_PROFI,
			ACH_ID_RANK_GRANDMASTER
		};

	/// <summary>
	/// The achievements that are already enabled in the store.
	/// </summary>
	public static List<string> ACHIEVEMENT_ENABLED =
		new List<string>
			{
				ACH_ID_LESSON_PAWN,
				ACH_ID_LESSON_BISHOP,
				ACH_ID_LESSON_ROOK,
				ACH_ID_LESSON_KING,
				ACH_ID_LESSON_QUEEN,
				ACH_ID_LESSON_KNIGHT,
				ACH_ID_LESSON_ALL,
				ACH_ID_FIRST_PIECE,
				ACH_ID_EIGHT_PIECES,
				ACH_ID_ALL_PIECES,
				ACH_ID_WON_WITH_OPP_QUEEN,
				ACH_ID_WON_WITH_OWN_QUEEN,
				ACH_ID_BEAT_3_WITH_KING,
				ACH_ID_PAWN_500
			};

	/// <summary>
	/// The achievement ids to use on iOS, matching the above achievement ids.
	/// </summary>
	public static Dictionary<string, string> ACHIEVEMENT_IOS_IDS =
		new Dictionary<string, string>
			{
				{ ACH_ID_LESSON_PAWN, "less_01" },
				{ ACH_ID_LESSON_BISHOP, "less_02" },
				{ ACH_ID_LESSON_ROOK, "less_03" },
				{ ACH_ID_LESSON_KING, "less_04" },
				{ ACH_ID_LESSON_QUEEN, "less_05" },
				{ ACH_ID_LESSON_KNIGHT, "less_06" },
				{ ACH_ID_LESSON_ALL, "less_07" },
				{ ACH_ID_FIRST_PIECE, "coll_01" },
				{ ACH_ID_EIGHT_PIECES, "coll_02" },
				{ ACH_ID_ALL_PIECES, "coll_03" },
				{ ACH_ID_WON_WITH_OPP_QUEEN, "chess_01" },
				{ ACH_ID_WON_WITH_OWN_QUEEN, "chess_02" },
				{ ACH_ID_BEAT_3_WITH_KING, "chess_03" },
				{ ACH_ID_PAWN_500, "chess_04" },
				{ ACH_ID_RANDOM_GAME, "online_01" },
				{ ACH_ID_EXPERT_GAME, "online_02" },
				{ ACH_ID_ONLINE_GAME_WON, "online_03" },
				{ ACH_ID_20_ONLINE_GAMES_WON, "online_04" },
				{ ACH_ID_20_ONLINE_GAMES, "online_05" },
				{ ACH_ID_50_ONLINE_GAMES, "online_06" },
				{ ACH_ID_RANK_ADVANCED, "skill_01" },
				{ ACH_ID_RANK_PROFI, "skill_02" },
				{ ACH_ID_RANK_GRANDMASTER, "skill_03" }
			};

	//------------------------------------------------------------------------------
	// leaderboard constants
	//------------------------------------------------------------------------------
	public static string	LEADERBOARD_DEFAULT_ID = "leaderboard_default";

	/// <summary>
	/// The achievement ids to use on GooglePlayGames, matching the above achievement ids.
	/// </summary>
	public static Dictionary<string, string> ACHIEVEMENT_GOOGLE_IDS =
		new Dictionary<string, string>
			{
				{ ACH_ID_LESSON_PAWN, "YOUR_GPG_ID_LESSON_PAWN" },
				{ ACH_ID_LESSON_BISHOP, "YOUR_GPG_ID_LESSON_BISHOP" },
				{ ACH_ID_LESSON_ROOK, "YOUR_GPG_ID_LESSON_ROOK" },
				{ ACH_ID_LESSON_KING, "YOUR_GPG_ID_LESSON_KING" },
				{ ACH_ID_LESSON_QUEEN, "YOUR_GPG_ID_LESSON_QUEEN" },
				{ ACH_ID_LESSON_KNIGHT, "YOUR_GPG_ID_LESSON_KNIGHT" },
				{ ACH_ID_LESSON_ALL, "YOUR_GPG_ID_LESSON_ALL" },
				{ ACH_ID_FIRST_PIECE, "YOUR_GPG_ID_FIRST_PIECE" },
				{ ACH_ID_EIGHT_PIECES, "YOUR_GPG_ID_EIGHT_PIECES" },
				{ ACH_ID_ALL_PIECES, "YOUR_GPG_ID_ALL_PIECES" },
				{ ACH_ID_WON_WITH_OPP_QUEEN, "YOUR_GPG_ID_WON_WITH_OPP_QUEEN" },
				{ ACH_ID_WON_WITH_OWN_QUEEN, "YOUR_GPG_ID_WON_WITH_OWN_QUEEN" },
				{ ACH_ID_BEAT_3_WITH_KING, "YOUR_GPG_ID_BEAT_3_WITH_KING" },
				{ ACH_ID_PAWN_500, "YOUR_GPG_ID_PAWN_500" },
				{ ACH_ID_RANDOM_GAME, "YOUR_GPG_ID_RANDOM_GAME" },
				{ ACH_ID_EXPERT_GAME, "YOUR_GPG_ID_EXPERT_GAME" },
				{ ACH_ID_ONLINE_GAME_WON, "YOUR_GPG_ID_ONLINE_GAME_WON" },
				{ ACH_ID_20_ONLINE_GAMES_WON, "YOUR_GPG_ID_20_ONLINE_GAMES_WON" },
				{ ACH_ID_20_ONLINE_GAMES, "YOUR_GPG_ID_20_ONLINE_GAMES" },
				{ ACH_ID_50_ONLINE_GAMES, "YOUR_GPG_ID_50_ONLINE_GAMES" },
				{ ACH_ID_RANK_ADVANCED, "YOUR_GPG_ID_RANK_ADVANCED" },
				{ ACH_ID_RANK_PROFI, "YOUR_GPG_ID_RANK_PROFI" },
				{ ACH_ID_RANK_GRANDMASTER, "YOUR_GPG_ID_RANK_GRANDMASTER" }
			};

	/// <summary>
	/// This map is keyed by LEADERBOARD_DEFAULT_ID, the same key LEADERBOARD_IOS_IDS uses, so each
	/// board has one entry per platform.
	/// </summary>
	public static Dictionary<string, string> LEADERBOARD_GOOGLE_IDS =
		new Dictionary<string, string>
			{
				{ LEADERBOARD_DEFAULT_ID, "YOUR_GPG_ID_LEADERBOARD_DEFAULT" },
			};

	/// <summary>
	/// The leaderboard ids to use on iOS, matching the above achievement ids.
	/// </summary>
	public static Dictionary<string, string> LEADERBOARD_IOS_IDS =
		new Dictionary<string, string>
			{
				{ LEADERBOARD_DEFAULT_ID, "highscore_01" },
			};

	//------------------------------------------------------------------------------
	// leaderboard constants
	//------------------------------------------------------------------------------
	/// <summary>
	///  The ELO rating limits for different categories.
	/// </summary>
	public static int[]		ELO_RANKING_LIMITS =
		new int[]{ 1050, 1150, 1250, 1350, 1450, 1550, 1650, 1750, 1850, 1950, 2050, Int32.MaxValue };

	/// <summary>
	/// The ELO rating limits for the beginner category.
	/// </summary>
	public static int		ELO_RANKING_BEGINNER_LIMIT = 3;

	/// <summary>
	/// The ELO rating limits for the advanced category.
	/// </summary>
	public static int		ELO_RANKING_ADVANCED_LIMIT = 8;

	/// <summary>
	/// The ELO rating limits for the profi category.
	/// </summary>
	public static int		ELO_RANKING_PROFI_LIMIT = Int32.MaxValue;
}
