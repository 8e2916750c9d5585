/*
 * Value struct that holds a button with its saved position and parent.
 */
using UnityEngine;

/// <summary>
/// 教学时被移到教学层的按钮，记下原来的位置和父节点
/// </summary>
public struct ButtonInfo
{
    public GameObject objButton;
    public Vector3 position;
    public Transform transParent;
}
