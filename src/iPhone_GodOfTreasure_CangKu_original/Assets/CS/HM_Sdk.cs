/*
 * Declares an empty plain class with no members and no declared base.
 */
using UnityEngine;

public class HM_Sdk {
}
