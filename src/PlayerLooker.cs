/*
 * Adds nothing to LookerBase and only gives the player its own type.
 */
using UnityEngine;

public class PlayerLooker : LookerBase
{
}
