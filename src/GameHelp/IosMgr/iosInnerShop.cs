/*
 * Shows a purchase panel with a single list. Awake wires the close button, fills one ScrollViewMgr
 * with five shop entries from the money manager, and sizes the UI root to the device resolution.
 * Closing despawns the items, destroys the panel and pops the money manager's process. It resumes
 * the game only if gamePauseBySelf was set.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.productions;
using dradevan;

/// <summary>
/// 2013-12-16 ios充值内陆化
/// </summary>
public class iosInnerShop : MonoBehaviour
{
    private ScrollViewMgr svm;
    private GameObject closeBtn;
    /// <summary>
    /// Set by whoever paused the game when opening this panel. onClose resumes the game and its
    /// timer only when this is true, then clears it.
    /// </summary>
    public bool gamePauseBySelf = false;
    void Awake()
    {
        initControls();
    }
    void Start()
    {
    }
    void Update()
    {

    }
    private void onClose(GameObject obj)
    {
        // Items are despawned before the object holding the list is destroyed.
        svm.deSpawn();
        GameObject.Destroy(this.gameObject);
        ProductionsMoneyMgr.singleton().PopProcess();
        if (gamePauseBySelf)
        {
            GameMainBLL.ins.Resume();
            GameMainBLL.ins.uiRootBLL.Resume_TimeGame_Curr();
            gamePauseBySelf = false;
        }
    }
    void initControls()
    {
        closeBtn = getChild(this.gameObject, "closeBtn");
        if (closeBtn.GetComponent<UIEventListener>() == null)
        {
            closeBtn.AddComponent<UIEventListener>();
        }
        UIEventListener.Get(closeBtn).onClick = onClose;

        svm = getChild(this.gameObject, "ScrollViewMgr").GetComponent<ScrollViewMgr>();
        InitDataTab1(svm);

        UIRoot uir = this.gameObject.GetComponent<UIRoot>();
        uir.manualHeight = DeviceInfo.Instance().getResolution();
    }
    void InitDataTab1(ScrollViewMgr vmg)
    {

        // Appends to the list as it stands; this is called once, from Awake.
        List<IosBuyItem.itemData> listdata = vmg.iosBuyItemData;

        IosBuyItem.itemData data;
        data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_60);
        listdata.Add(data);

        data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_180);
        listdata.Add(data);

        data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_360);
        listdata.Add(data);

        data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_600);
        listdata.Add(data);

        data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_1280);
        listdata.Add(data);

    }

    /// <summary>
    /// 2013-12-13
    /// 查找子物体
    /// obj:父体
    /// name:子物体名
    /// </summary>
    GameObject getChild(GameObject obj, string name)
    {
        Transform t = obj.transform.Find(name); // 直接的子物体
        return t == null ? null : t.gameObject;
    }
}
