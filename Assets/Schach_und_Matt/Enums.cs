/*
 * Declares named integer constants for draw and win reasons, match results, game and lesson
 * states, rooms, marker colors, tutorial steps and tracking screens. EDrawType, EMatchResult and
 * EWinType start NONE at -1 so the first real value is 0. Several enums end in a NUM_ entry that
 * counts the members before it rather than naming a case.
 */
namespace Schach_und_Matt
{
   // Usage hint: don't use integer literata directly in code like: if (menu == 2)
   //             instead, use: if (menu == EMenu.MAIN)

   public enum EDrawType
   {
      /// <summary>
      /// With NONE at -1, WHITE_STALE_MATE is 0 and NUM_DRAW_TYPES becomes 6, the number of real
      /// draw types.
      /// </summary>
      NONE = -1,
      WHITE_STALE_MATE = 0,
      BLACK_STALE_MATE,
      THREE_MOVE_REPETITION,
      FIFTY_MOVE,
      INSUFFICIENT_MATERIAL,
      BOTH_AGREED,
      NUM_DRAW_TYPES
   }

   public enum EEloRankingGroup
   {
      BEGINNER,
      ADVANCED,
      PROFI,
   }

   public enum EGameState
   {
      NONE = 0,               // C++ enum semantic: first element has value 0 by default     
      MENU = 1,               // C++ enum semantic: next value has value last+1  
      CASTLE = 2,               
      LESSON = 3,
      MATCH_HOTSEAT_SETUP = 4,
      MATCH_HOTSEAT = 5,
      MATCH_CAPTAIN = 6,
      MATCH_TRAINING_SETUP = 7,
      MATCH_TRAINING = 8,
      MATCH_ONLINE_MP_ASYNC_SETUP = 9,
      MATCH_ONLINE_MP_ASYNC = 10,
      VIDEO_PLAYBACK = 11
   }

   public enum ELessonState
   {
      NONE = 0,
      SELECT_SUBLESSON = 1,
      SELECT_TEACH_OR_TRAIN = 2,
      /// <summary>
      /// TEACH here is 3, but ESubLessonMode.TEACH is 1, so casting one enum to the other by number
      /// does not match the names.
      /// </summary>
      TEACH = 3,
      TRAIN = 4,
   }

   public enum EMarkerColor
   {
      NONE,
      RED,
      GREEN,
      RED_ANIMATED,
      GREEN_ANIMATED
   }

   public enum EMatchResult
   {
      NONE = -1,
      WIN,
      DRAW,
      ABORTED,
      NUM_MATCH_RESULTS
   }

   public enum EMenu
   {
      NONE = 0,
      MAIN = 1
   }

   public enum EMultiplayerMatchType
   {
      NORMAL_GAME = 0,
      EXPERT_GAME = 1
   }

   public enum ERoom
   {
      NONE = 0,
      /// <summary>
      /// Only CASTLE_MAIN is set, and later rooms count up from it, so TOURNAMENTONLINE is 16;
      /// inserting a member shifts every value after it.
      /// </summary>
      CASTLE_MAIN = 1,
      TOWER,
      WEAPONS,
      KITCHEN,
      SALOON,
      BEDROOM,
      LIBRARY,
      BARN,
      CAPTAIN,
      LOOKOUT,
      TOURNAMENT,
      CHESSBOOK,
      IAP_1_WINE_CELLAR,
      IAP_2_DUNGEON,
      IAP_3_TREASURE,
      TOURNAMENTONLINE
   }

   public enum ESubLessonMode
   {
      NONE = 0,
      TEACH = 1,
      TRAIN = 2
   }

   public enum ETrackingScreens
   {
      STARTING_GAME,
      MAINMENU,
      LOOKOUT,
      CASTLE,
      CHESSBOOK,
      LESSON_SELECTION,
      LESSON_TEACH,
      LESSON_TRAIN,
      ROOM_BARN,
      ROOM_BEDROOM,
      ROOM_CAPTAIN,
      ROOM_KITCHEN,
      ROOM_LIBRARY,
      ROOM_SALOON,
      ROOM_TOURNAMENT,
      ROOM_TOURNAMENT_ONLINE,
      ROOM_TOWER,
      ROOM_WEAPONS,
      ROOM_WINE_CELLAR,
      MATCH_TRAINING,
      MATCH_PIRATE,
      MATCH_HOTSEAT,
      MATCH_ONLINE,
      OPTIONS,
      /// <summary>
      /// Equals 24, the count of screens listed before it.
      /// </summary>
      NUM_TRACKING_SCREENS
   }

   public enum ETutorialState
   {
      PRE_START = -1,

      STEP_01_LIBRARY = 0,

      /// <summary>
      /// Integers from 1 to 998 have no name here, so casting one of them gives an unnamed state.
      /// </summary>
      INTRODUCTION_COMPLETED = 999,
   }

   public enum EWinType
   {
      NONE = -1,
      CHECK_MATE,
      GAVE_UP,
      NUM_WIN_TYPES
   }
}
