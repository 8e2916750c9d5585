/*
 * Declares an empty component class that adds no members to MonoBehaviour.
 */
using UnityEngine;

public class AdView_Sdk : MonoBehaviour {
}
