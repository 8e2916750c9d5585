/*
 * Holds one Transform reference assigned in the Inspector and has no behaviour.
 */
using UnityEngine;

public class BodyManager : MonoBehaviour 
{
    public Transform transGuadian_Heart;
}
