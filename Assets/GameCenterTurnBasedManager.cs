/*
 * Declares an empty manager class deriving from AbstractManager, adding no members of its own.
 */
using UnityEngine;
using Prime31;


public class GameCenterTurnBasedManager : AbstractManager
{
}
