/*
 * Each frame, when transBoundObject is set, sets this object's local position to that target's
 * local position times fValue.
 */
using UnityEngine;

public class BoundObject : MonoBehaviour
{
    public Transform transBoundObject;
    public float fValue = 1.0f;

    void Start()
    {

    }

    void Update()
    {
        if (transBoundObject != null)
        {
            transform.localPosition = transBoundObject.localPosition * fValue;
        }
    }
}
