/*
 * Shows or hides a target object once, in Awake, according to the chosen condition; the target
 * defaults to this object.
 */
using UnityEngine;

public class ConditionShow : MonoBehaviour
{
    public enum Enum_Condition
    {
        None = -1,

        Channel_EGame_ThreeNet,
    }

    public GameObject objTarget;
    public Enum_Condition enumCondition = Enum_Condition.None;

	// Use this for initialization
    void Awake()
    {
        if (objTarget == null)
        {
            objTarget = gameObject;
        }
        switch (enumCondition)
        {
            case Enum_Condition.Channel_EGame_ThreeNet:
                {
                    // The target is shown only when AndroidManager exists and its SIM type is not
                    // CTCC, and hidden otherwise, including when there is no AndroidManager. With
                    // None, nothing is changed.
                    if (AndroidManager.ins != null && AndroidManager.ins.enumSimType != AndroidManager.Enum_SimType.CTCC)
                    {
                        objTarget.SetActive(true);
                    }
                    else
                    {
                        objTarget.SetActive(false);
                    }
                } break;
            default:
                break;
        }
    }

    void Start()
    {

    }



}
