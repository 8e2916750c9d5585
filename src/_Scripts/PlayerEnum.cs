/*
 * Declares an empty PlayerEnum class that has no members.
 */
using UnityEngine;

public class PlayerEnum
{
}
