/*
 * Shows a message with either Yes/No or OK buttons and runs the stored callback once when
 * confirmed.
 */
using UnityEngine;

/// <summary>
/// 编辑器中的提示框
/// </summary>
public class ME_MessageBox : MonoBehaviour
{
    public delegate void Confirm();
    public UILabel labelInfo;
    public GameObject objButtonYesNo;
    public GameObject objButtonOK;
    public Confirm OnConfirm;

    public enum ButtonType
    {
        YesNo, OK
    }

    void Start()
    {

    }

    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="type">按钮类型</param>
    /// <param name="info">显示的信息</param>
    /// <param name="OnConfirm">点击确认按钮后的回调函数</param>
    public void Show(ButtonType type, string info, Confirm OnConfirm)
    {
        switch (type)
        {
            case ButtonType.OK:
                objButtonYesNo.SetActive(false);
                objButtonOK.SetActive(true);
                break;
            case ButtonType.YesNo:
                objButtonYesNo.SetActive(true);
                objButtonOK.SetActive(false);
                break;
        }

        if (labelInfo)
        {
            labelInfo.text = info;
        }
        // A new Show replaces any callback that hasn't been used yet.
        this.OnConfirm = OnConfirm;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 确认按钮的响应函数
    /// </summary>
    public void ClickConfirm()
    {
        // The box is hidden first, then the callback runs and is cleared, so a repeated click does
        // nothing.
        gameObject.SetActive(false);
        if (OnConfirm != null)
        {
            OnConfirm();
            OnConfirm = null;
        }
    }

    /// <summary>
    /// 取消按钮的响应函数
    /// </summary>
    public void ClickCancel()
    {
        // Cancel drops the callback without running it.
        OnConfirm = null;
        gameObject.SetActive(false);
    }
}
