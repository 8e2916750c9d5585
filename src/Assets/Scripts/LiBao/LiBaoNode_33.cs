/*
 * Declares a bundle data record and the purchase popup for a single bundle. InitLiBaoView finds
 * the bundle in list_DaoJu_LiBao by item ID, activates the child view under obj_Libaos named after
 * that ID, and derives the pay code from the bundle's textName. ClickGet starts payment with that
 * code. On success, CallBack grants the bundle, fires the push manager's and this view's purchase
 * events, calls OnCallBack_LiBao for bundle 30004, and closes the popup. ClickCancel advances the
 * push queue unless isOneView is set, fires the cancel event and closes. OnDestroy drops all
 * subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;

public class LiBao_Node_33
{
    /// <summary>
    /// 1是礼包 2是道具兑换
    /// </summary>
    public int iType;
    /// <summary>
    /// icon 的图片名字
    /// </summary>
    /// <remarks>新版本中 点击图标用无敌 复活道具</remarks>
    public string[] iconName;
    public string[] textName;
    public int[] num;
    /// <summary>
    /// 礼包的已完成次数
    /// </summary>
    public int id;
    /// <summary>
    /// 钻石 购买
    /// </summary>
    public int money;
    /// <summary>
    /// 礼包名称 ，用于读取存档
    /// </summary>
    public string enum_name;
    /// <summary>
    /// 锁和 获得文字
    /// </summary>
    public string textLock;
    public int itemNum;
}


public class new_LiBaoView_CS : MonoBehaviour
{

    #region 定义界面用到的数值
    /// <summary>
    /// 礼包的ID
    /// </summary>
    int id_LiBao;

    /// <summary>
    /// 按钮点击的回调声明
    /// </summary>
    public delegate void CallBack_LiBao();
    /// <summary>
    /// 按钮点击的回调
    /// </summary>
    public CallBack_LiBao OnCallBack_LiBao;


    public delegate void Event_Key_Left();
    public delegate void Event_Key_Right();
    /// <summary>
    /// 取消 礼包的时候
    /// </summary>
    public Event_Key_Left event_Key_Left;
    /// <summary>
    /// 购买 礼包的时候
    /// </summary>
    public Event_Key_Right event_Key_Right;
    /// <summary>
    /// 获得按钮
    /// </summary>
    public UnityEngine.GameObject obj_Get;

    /// <summary>
    /// 打开对应的界面
    /// </summary>
    DaoJu_Node_33 node33;

    /// <summary>
    /// LiBaoView_Libao 主界面对应的父物体
    /// </summary>
    public GameObject obj_Libaos;
    /// <summary>
    /// 激活的子对应的界面
    /// </summary>
    GameObject objCurrView_Libao;
    /// <summary>
    /// 记录道具文本枚举对应s
    /// </summary>
    public SpriteToLabel spriteToLabel;

    /// <summary>
    /// 存储商品的信息
    /// </summary>
    private SomeCode.Enum_PayCodeType ID_SomeCode;


    public GameObject obj_30006;

    /// <summary>
    /// 
    /// </summary>
    [HideInInspector]
    public bool isOneView = false;
    #endregion

    #region 界面运行

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 入口
    /// </summary>
    /// <param name="id">礼包的ID</param>
    public void InitLiBaoView(int id)
    {
        // Recorded before the lookup, so CallBack compares against the requested ID even if the
        // lookup fails.
        id_LiBao = id;  //记录 礼包的ID

        // The first bundle with this item ID wins.
        foreach (DaoJu_Node_33 item in GodBLL.publicData.list_DaoJu_LiBao)
        {
            if (item.itemId == id)
            {
                node33 = item;
                break;
            }
        }

        if (node33 == null)
        {
            dradevan.Tools.Debug.LogError(id + " 加载 礼包 错误!!  " + id);
            return;
        }

        // FindChild searches only direct children, matching the decimal ID as the name; an early
        // return leaves no view active.
        Transform transView = obj_Libaos.transform.FindChild(id.ToString());
        objCurrView_Libao = transView != null ? transView.gameObject : null;
        if (objCurrView_Libao == null)
        {
            dradevan.Tools.Debug.LogError(id + " 礼包里没有此界面 错误!!" + id);
            return;
        }

        //附加状态
        GameObject objFuJiaZhuang = dradevan.Tools.ConstTools.NewPrefab_Effect("Eff_UI_GoumaiBiankuang2", obj_Get.transform);

        // 打开对应的界面
        objCurrView_Libao.SetActive(true);
        ID_SomeCode = SomeCode.StringCN_To_Enum(node33.textName);
        if (spriteToLabel != null)
        {
            SomeCode.Enum_PayCodeType enumId = SomeCode.StringCN_To_Enum(node33.textName);
            spriteToLabel.Set(SpriteToLabel.EnumLabelType.元购买, enumId, 60);
        }
    }


    /// <summary>
    /// 点击获得按钮
    /// </summary>
    public void ClickGet()
    {

        PayALL.Pay_New_Give_LiBao(ID_SomeCode, CallBack, false);
    }

    private void CallBack(List<object> list, Enum_PayResult result)
    {
        if (result == Enum_PayResult.购买成功)
        {
            if (node33 == null)
            {
                dradevan.Tools.Debug.Log("各种 礼包 界面 错误!!");
                return;
            }

            #region 发放礼包
            GodBLL.publicData.LiBao_Read_Save(node33, Umeng.GA.BonusSource.RMB购买);
            #endregion

            // The push manager's purchase event fires only in game, and before this view's own
            // event.
            if (ConstValue.isInGame && GodBLL.publicData.liBaoPushBLL.event_Key_Right != null)
            {
                GodBLL.publicData.liBaoPushBLL.event_Key_Right();	// 购买 礼包的时候调用
            }
            if (this.event_Key_Right != null)
            {
                event_Key_Right();	// 购买 礼包的时候调用
            }
            // Only bundle 30004 triggers the extra callback.
            if (id_LiBao == 30004
                && OnCallBack_LiBao != null)
                OnCallBack_LiBao();	//赋值物品

            DestroyMyself();
        }
        else
        {
            dradevan.Tools.Debug.Log("----------------购买失败");
        }
    }

    /// <summary>
    /// 这里是按钮 取消
    /// </summary>
    public void ClickCancel()
    {
        // A popup opened on its own just clears the flag; otherwise the push manager moves on to
        // its next bundle.
        if (isOneView)
        {
            isOneView = false;
        }
        else
        {
            GodBLL.publicData.liBaoPushBLL.ShowNext();
        }
        if (this.event_Key_Left != null)
        {
            this.event_Key_Left();	// 购买 礼包的时候调用取消购买    
        }
        DestroyMyself();
    }


    /// <summary>
    /// 销毁
    /// </summary>
    private void DestroyMyself()
    {
        // Coins are redrawn before the popup goes so the top bar shows any change.
        if (GodBLL.ins.anchorRT != null)
        {
            GodBLL.ins.anchorRT.DrawJinBi();
        }
        if (this.gameObject)
        {
            UnityEngine.GameObject.DestroyImmediate(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        // Clearing the delegates releases their subscribers once the popup is gone.
        if (event_Key_Left != null)
        {
            this.event_Key_Left = null;
        }
        if (event_Key_Right != null)
        {
            this.event_Key_Right = null;
        }
        if (OnCallBack_LiBao != null)
        {
            this.OnCallBack_LiBao = null;
        }
    }
    #endregion
}
