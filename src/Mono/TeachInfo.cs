/*
 * Holds per-object tutorial step settings edited in the Inspector: the group and step index, the
 * step kind, a money amount and text, a camera, objects to show, a darkening value and a hand
 * marker offset and rotation. It has no behaviour, as Start is empty.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BTB/TeachInfo")]
public class TeachInfo : MonoBehaviour
{
    public enum HandOffsetType
    {
        Base,
        PlayerSet
    }
    public enum TeachType
    {
        /// <summary>
        /// 获得钱
        /// </summary>
        GiveMoney,
        /// <summary>
        /// 界面按钮
        /// </summary>
        Button,
        /// <summary>
        /// 提示
        /// </summary>
        Dialog,
        Button_3D
    }

    public Enum_TeachGroup group;
    /// <summary>
    /// step++;step=0 is start
    /// </summary>
    public int step;
    public HandOffsetType handType;

    public TeachType type;
    public int iGiveMoneyNum;
    public Camera cameraSelf;

    public List<GameObject> objNeedShow;

    public int iBlackRate;
    public Vector3 v3HandOffset = default(Vector3);
    public Vector3 v3HandRotate = default(Vector3);
    public string strGiveMoneyInfo = string.Empty;

    void Start()
    {
    }
}
