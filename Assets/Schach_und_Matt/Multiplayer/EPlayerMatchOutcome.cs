/*
 * Names a player's possible match outcomes in multiplayer, with NONE as 0.
 */
using UnityEngine;


namespace Schach_und_Matt.Multiplayer
{
   public enum EPlayerMatchOutcome
   {
      NONE = 0,
      WIN,
      LOST,
      DRAW,
      QUIT,
      TIME_EXPIRED
   }
}
