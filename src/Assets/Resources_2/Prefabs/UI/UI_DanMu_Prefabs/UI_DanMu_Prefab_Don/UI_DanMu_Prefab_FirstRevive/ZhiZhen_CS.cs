/*
 * Holds a reference back to the revive panel; its Start does nothing.
 */
using UnityEngine;

public class ZhiZhen_CS : MonoBehaviour
{
    #region public value

    #endregion

    #region private value
    private Vector3 v3;
    public FirstRevive_CS fr;
    #endregion

    #region Unit
    void Start()
    {
    }
    #endregion

}
