/*
 * Numbers each kind of lesson action, from text prompts and board setup to piece moves and player
 * prompts. Every value is set explicitly, so reordering the names keeps stored numbers unchanged.
 */
namespace Schach_und_Matt.Lesson
{
   public enum EAction
   {
      NONE = 0,
      PROMPT_TEXT = 1,
      PROMPT_NEXT_BUTTON = 2,
      SETUP_BOARD = 3,
      HIGHLIGHT_FIELD = 4,
      ANIMATE_MOVE = 5,
      BOARD_MARKER = 6,
      BOARD_CIRCLE = 7,
      MOVE_PIECE = 8,
      ADD_PIECE = 9,
      REMOVE_PIECE = 10,
      GLOW_PIECE = 11,
      WAIT = 12,
      PLAY_MOVE = 13,
      UNDO_MOVE = 14,
      ENABLE_PIECE = 15,
      PROMPT_YES_NO = 16,
      PROMPT_MARK_SQUARES = 17,
      PROMPT_MOVE = 18,
      PROMPT_PLAY = 19,
      PROMPT_EDIT_BOARD = 20,
      PROMPT_MULTIPLE_CHOICE = 21
   }
}
