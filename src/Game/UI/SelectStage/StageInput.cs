using UnityEngine;

/// <summary>
/// 选关界面的输入：有弹出窗口(popWindow)时由窗口接手
/// </summary>
public class StageInput : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside; nothing in this class reads or clears it.
    /// </summary>
    public Transform popWindow;
}
