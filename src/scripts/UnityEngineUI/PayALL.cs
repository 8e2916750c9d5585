/*
 * Routes in-app payments through one shared static state. Pay stores the pay code in ID_SomeCode
 * and hands Pay_CallBack to AndroidManager.Pay. When a result arrives, Pay_CallBack grants gift
 * items if Pay_New_Give_LiBao armed isGived, then forwards the result to the stored OnCallBack. On
 * success it also adds lottery times and reports the purchase. OnCallBack, isGived and ID_SomeCode
 * are static and each new request overwrites them, so a result is handled with whatever the latest
 * request stored. Callers must set OnCallBack before the result returns, or the result is only
 * logged.
 */
using UnityEngine;
using Debug = dradevan.Tools.Debug;

public class PayALL
{
    public static CallBack OnCallBack;
    public static CallBack_Fail OnCallBack_Fail;
    /// <summary>
    /// One-shot flag armed by Pay_New_Give_LiBao. Gived clears it on the first successful result,
    /// so gift items are added at most once per armed request.
    /// </summary>
    private static bool isGived;

    public delegate void CallBack(System.Collections.Generic.List<object> list, Enum_PayResult result);
    public delegate void CallBack_Fail();

    /// <summary>
    /// Code of the most recent Pay call. Pay_CallBack and Gived read it when the result arrives,
    /// because the callback does not receive the code.
    /// </summary>
    private static SomeCode.Enum_PayCodeType ID_SomeCode = SomeCode.Enum_PayCodeType.冲关大礼包;

    private static void Pay_CallBack(System.Collections.Generic.List<object> list, Enum_PayResult result)
    {
        // Without an OnCallBack nothing else runs: no item grant, no lottery times and no purchase
        // report, only the error log.
        if (OnCallBack != null)
        {
            //给礼包
            Gived(result);
            //调用方法
            OnCallBack(list, result);

            if (result == Enum_PayResult.PaySuccess)
            {
                if (ID_SomeCode == SomeCode.Enum_PayCodeType.冲关大礼包)
                {
                    //购买过冲关礼包
                    Active_Data_Static.ins.SaveData_PayTimes();
                }

                if (Active_Data_Static.ins.seconds > 0)
                {
                    // Lottery times are half the price, rounded up. A price of 5 becomes 6 and
                    // gives 3 times; a price of 4 gives 2. The price is looked up by the enum's
                    // integer value.
                    int rmb = SomeCode.arrRMB[(int)ID_SomeCode];
                    if (rmb % 2 == 1)
                    {
                        rmb++;
                    }
                    int times_Add = rmb / 2;
                    ZhuanPanUiRoor_CS.SaveChouJiangTimes(times_Add);

                    GodBLL.ins.TiShi_ChouJiang_Times(times_Add);
                }
            }

            UserMessage(ID_SomeCode, result);
        }
        else
        {
            Debug.LogError(">>>>>>>>>>>>>委托没有赋值   OnCallBack");
        }
    }

    /// <summary>
    /// 调用支付的方法
    /// </summary>
    /// <param name="someCode"></param>
    public static void Pay(SomeCode.Enum_PayCodeType someCode)
    {
        // The code is stored first because Pay_CallBack reads ID_SomeCode instead of receiving it.
        ID_SomeCode = someCode;
        AndroidManager.Pay(ID_SomeCode, string.Empty, new AndroidManager.delPayCallBack(Pay_CallBack), null);
    }

    /// <summary>
    /// The parameter shadows the static field. On success it reports the code with its price from
    /// arrRMB; otherwise it logs an error.
    /// </summary>
    private static void UserMessage(SomeCode.Enum_PayCodeType ID_SomeCode, Enum_PayResult result)
    {
        if (result == Enum_PayResult.PaySuccess)
        {
            int sumPrice = SomeCode.arrRMB[(int)ID_SomeCode];
            CountTools.UM_Pay(ID_SomeCode, sumPrice, 1, 0);
        }
        else
        {
            Debug.LogError("==========购买失败==========");
        }
    }

    /// <summary>
    /// 给礼包
    /// </summary>
    /// <param name="result"></param>
    private static void Gived(Enum_PayResult result)
    {
        // A failed result logs this error here and logs the same message again in UserMessage.
        if (result == Enum_PayResult.PaySuccess)
        {
            if (isGived)
            {
                isGived = false;
                // The gift node is matched by comparing the enum's name with textName; the first
                // match wins. Without a match, nothing is granted, but the flag is still cleared.
                string iKey = ID_SomeCode.ToString();

                DaoJu_Node_33 daojunode = null;
                for (int i = 0; i < GodBLL.publicData.list_DaoJu_LiBao.Count; i++)
                {
                    if (iKey.Equals(GodBLL.publicData.list_DaoJu_LiBao[i].textName))
                    {
                        daojunode = GodBLL.publicData.list_DaoJu_LiBao[i];
                        break;
                    }
                }
                if (daojunode != null)
                {
                    // The loop runs over id_libao.Length, so enum_libao and num_libao must have at
                    // least that many entries.
                    for (int i = 0; i < daojunode.id_libao.Length; i++)
                    {
                        GodBLL.publicData.ChangeItemNum((dradevan.Item.Enum_ItemID)daojunode.enum_libao[i], daojunode.num_libao[i]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("==========购买失败==========");
        }
    }

    /// <summary>
    ///  新增专门给礼包用的调用方法
    /// </summary>
    public static void Pay_New_Give_LiBao(SomeCode.Enum_PayCodeType ID_SomeCode,
                                            CallBack callBack, bool isGive)
    {
        // Codes rejected by is_SomeCode_in_LiBao start no payment, and the callback is neither
        // stored nor called. Passing isGive false pays without granting items.
        if (SomeCode.is_SomeCode_in_LiBao(ID_SomeCode))
        {
            isGived = isGive;
            OnCallBack = callBack;
            Pay(ID_SomeCode);
        }
    }

    /// <summary>
    /// 主要为了测试判断用==========最后期限的程序处理==========
    /// </summary>
    public static void Pay_New(SomeCode.Enum_PayCodeType ID_SomeCode,
                                            CallBack callBack, CallBack_Fail callBack_Fail = null)
    {
        // The None code never reaches the platform. Instead the fail callback, if given, is stored
        // and run at once, and OnCallBack is left as it was.
        if (ID_SomeCode != SomeCode.Enum_PayCodeType.None)
        {
            OnCallBack = callBack;
            Pay(ID_SomeCode);
        }
        else
        {
            OnCallBack_Fail = callBack_Fail;

            if (OnCallBack_Fail != null)
            {
                OnCallBack_Fail();
            }
        }
    }

    void OnDestroy()
    {
        // Drops both stored delegates; after this, Pay_CallBack only logs an error until a new
        // OnCallBack is set.
        if (OnCallBack_Fail != null)
        {
            OnCallBack_Fail = null;
        }

        if (OnCallBack != null)
        {
            OnCallBack = null;
        }
    }

}
