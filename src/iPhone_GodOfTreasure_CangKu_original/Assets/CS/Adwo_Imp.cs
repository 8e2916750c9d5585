/*
 * Declares an empty subclass that adds nothing to OC2UCallBackBase's static registry.
 */
using UnityEngine;

public class Adwo_Imp : OC2UCallBackBase {
}
