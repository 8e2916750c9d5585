/*
 * Holds the SIM operator type and a static instance that is set in Awake. Pay passes the pay
 * point's enum name to Store, then turns Store's paid flag into Success or Lose for the caller's
 * callback, which also gets the caller's own parameter list back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 安卓平台：运营商和计费。支付交给应用商店的计费(Store)，它回答是否付款
/// </summary>
public class AndroidManager : MonoBehaviour
{
    public static AndroidManager ins;

    public enum Enum_SimType
    {
        None,
        CMCC,
        CUCC,
        CTCC,
    }

    public delegate void delPayCallBack(List<object> listParam, Enum_PayResult result);

    public Enum_SimType enumSimType = Enum_SimType.None;

    void Awake()
    {
        ins = this;
    }

    public static void Pay(SomeCode.Enum_PayCodeType eCode, string payDes, delPayCallBack cbPay, List<object> listParam)
    {
        Store.Pay(eCode.ToString(), delegate(bool bPaid)
        {
            cbPay(listParam, bPaid ? Enum_PayResult.Success : Enum_PayResult.Lose);
        });
    }

    /// <summary>
    /// 更多游戏
    /// </summary>
    public void MoreGame()
    {
        dradevan.Tools.Debug.Log("MoreGame");
    }
}
