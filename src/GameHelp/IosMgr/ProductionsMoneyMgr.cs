/*
 * Tracks two in-game currency balances and sells products for either real money or those
 * currencies. Three static tables, filled once when singleton() first runs, map product-id strings
 * to a cost, to a reward, and to shop display data. Pay looks up the cost and either hands the
 * purchase to the app store or checks the balance, offering the shop when the balance is short and
 * otherwise debiting it. To open a shop, the code hides every active child of the UI root, and
 * PopProcess later re-enables them. Balance changes write to GodBLL.publicData and redraw the
 * money counters.
 */
using System.Collections.Generic;
using UnityEngine;
using dradevan;
using dradevan.Tools;
using productions = dradevan.productions;

public class ProductionsMoneyMgr
{
    /// <summary>
    /// Cost of each product, keyed by the enum name of its pay id; the moneyType decides whether
    /// Pay goes to the store or debits a balance.
    /// </summary>
    static Dictionary<string, moneyData> product2MoneyData = new Dictionary<string, moneyData>();
    /// <summary>
    /// Amount credited per product after purchase, read by addMoney and by fillIosItemData to
    /// choose the currency styling.
    /// </summary>
    static Dictionary<string, moneyData> product2RewardMoneyData = new Dictionary<string, moneyData>();
    /// <summary>
    /// Display data for each store pack, built from the reward table, so
    /// initProduct2RewardMoneyData must run before initProduct2ShopItemShow.
    /// </summary>
    static Dictionary<string, IosBuyItem.itemData> production2ShopItemShow = new Dictionary<string, IosBuyItem.itemData>();
    public enum moneyType
    {
        GouYu, JinBi, RMB = 3
    }
    /// <summary>
    /// One amount in one currency; _need serves both as a cost and as a reward amount depending on
    /// which table it comes from.
    /// </summary>
    public struct moneyData
    {
        public moneyType _type;
        public int _need;
    }

    public delegate void cb_payResult();
    static ProductionsMoneyMgr ins = null;
    /// <summary>
    /// Creates the instance lazily and runs init once; init uses Dictionary.Add on the static
    /// tables, which throws on a repeated key, so the tables are only ever filled through this
    /// path.
    /// </summary>
    public static ProductionsMoneyMgr singleton()
    {
        if (ins == null)
        {
            ins = new ProductionsMoneyMgr();
            ins.init();
        }
        return ins;
    }
    void init()
    {
        initProduct2MoneyData();
        initProduct2RewardMoneyData();
        initProduct2ShopItemShow();

        initUIInfo();
    }

    /// <summary>
    /// UI root children hidden by PushProcess; allocated in initUIInfo, so it exists only after
    /// singleton() has run init.
    /// </summary>
    List<GameObject> disableList;
    List<GameObject> destroyList;

    /// <summary>
    /// Set only when showShop pauses a running game itself; notShowInnerShopCB uses it to resume,
    /// and showIosInnerShop copies it to the shop component.
    /// </summary>
    bool gamePauseBySelf;
    void CreatePayPauseUI()
    {
    }
    void DestroyPayPauseUI()
    {
    }

    public void RegisterIosCallBack()
    {
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that initProduct2ShopItemShow did not add.
    /// </summary>
    public IosBuyItem.itemData getShopInfo(dradevan.productions.Enum_PayID id)
    {
        return production2ShopItemShow[id.ToString()];
    }
    /// <summary>
    /// Returns the current balance of md's currency, not the cost; RMB has no balance here and
    /// yields 0.
    /// </summary>
    public int getMoney(moneyData md)
    {
        int __needNum = 0;
        if (md._type == moneyType.GouYu)
        {
            __needNum = GodBLL.publicData.attrGouYu;
        }
        else if (md._type == moneyType.JinBi)
        {
            __needNum = GodBLL.publicData.attrJinBi;
        }
        return __needNum;
    }
    /// <summary>
    /// Starts the counter animation from the old to the new value before changing the stored
    /// balance, then returns the new balance; an RMB amount changes nothing and returns 0.
    /// </summary>
    public int addMoneyByMoneyData(moneyData md)
    {
        int __num = 0;
        if (md._type == moneyType.GouYu)
        {
            if ((bool)AnchorRT2.ins)
            {
                AnchorRT2.ins.DrawGouYu( GodBLL.publicData.attrGouYu, GodBLL.publicData.attrGouYu + md._need, true);
            }
            GodBLL.publicData.attrGouYu += md._need;
            __num = GodBLL.publicData.attrGouYu;
        }
        else if (md._type == moneyType.JinBi)
        {
            if ((bool)AnchorRT2.ins)
            {
                AnchorRT2.ins.DrawJinBi( GodBLL.publicData.attrJinBi, GodBLL.publicData.attrJinBi + md._need, true);
            }
            GodBLL.publicData.attrJinBi += md._need;
            __num = GodBLL.publicData.attrJinBi;
        }
        RefreshMoneyUI();
        return __num;
    }
    /// <summary>
    /// Credits a purchased product's reward. The 60 pack pays double on the first purchase: with no
    /// KeyFirstBuyIos key, 60 becomes 120 diamonds, and the key is then saved so later buys give
    /// 60.
    /// </summary>
    public int addMoney(string productionId)
    {
        moneyData md = getProductRewardMoney(productionId);
        if (productionId == dradevan.productions.Enum_PayID.com_dradevan_nsns_60.ToString())
        {
            bool b = PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyFirstBuyIos.ToString());
            if (!b)
            {
                md._need *= 2;
                PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyFirstBuyIos.ToString(), "Buy60");
                PlayerPrefs.Save();
            }
        }
        return addMoneyByMoneyData(md);
    }
    public void showIosShopGY()
    {
        showIosShopCB(TableViewMgr.Enum_TableIdx.idx_GY);
    }
    /// <summary>
    /// Hides the current UI before creating the shop prefab, so the shop is shown alone.
    /// </summary>
    public void showIosShopCB(TableViewMgr.Enum_TableIdx idx)
    {
        PushProcess();
        showIosShop(idx);
    }
    void showInnerShopCB()
    {
        PushProcess();
        showIosInnerShop();
    }
    /// <summary>
    /// "No" handler of the in-game prompt: resumes the game and its timer only if showShop paused
    /// them, then clears the flag so a second call does nothing.
    /// </summary>
    void notShowInnerShopCB()
    {
        if (gamePauseBySelf)
        {
            GameMainBLL.ins.Resume();
            GameMainBLL.ins.uiRootBLL.Resume_TimeGame_Curr();
            gamePauseBySelf = false;
        }
    }
    public void RefreshMoneyUI()
    {
        // The bool cast uses Unity's object check, so nothing is drawn when the counter anchor is
        // absent or destroyed.
        if ((bool)AnchorRT2.ins)
        {
            AnchorRT2.ins.DrawGouYu();
        }
        if ((bool)AnchorRT2.ins)
        {
            AnchorRT2.ins.DrawJinBi();
        }
    }

    void add2DisableUIList(GameObject ins)
    {
        disableList.Add(ins);
    }
    void add2DestroyUIList(GameObject ins)
    {
        destroyList.Add(ins);
    }
    /// <summary>
    /// Only children active at call time are recorded, so a child already hidden stays hidden after
    /// PopProcess.
    /// </summary>
    public void PushProcess()
    {
        Transform set = GodBLL.ins.objUi.transform; // 场景里的 God/UI
        foreach (Transform ins in set)
        {
            if (ins.gameObject.activeSelf)
            {
                add2DisableUIList(ins.gameObject);
                ins.gameObject.SetActive(false);
            }
        }
    }
    public void PopProcess()
    {
        // DoEnable re-activates each object and always returns true, so RemoveAll also empties the
        // list for the next PushProcess.
        disableList.RemoveAll(o => DoEnable(o));
    }
    
    bool DoDisable(GameObject o)
    {
        o.SetActive(false);
        return true;
    }
    bool DoEnable(GameObject o)
    {
        o.SetActive(true);
        return true;
    }
    bool DoDestroy(GameObject o)
    {
        Object.Destroy(o);
        return true;
    }

    /// <summary>
    /// Maps the store's bool result to Success or Lose and passes the caller's listParam back
    /// through cbSuccess.
    /// </summary>
    public void PayRMB(string productId, AndroidManager.delPayCallBack cbSuccess, List<object> listParam)
    {
        CreatePayPauseUI();
        Store.Pay(productId, delegate(bool bPaid) { DestroyPayPauseUI(); cbSuccess(listParam, bPaid ? Enum_PayResult.Success : Enum_PayResult.Lose); }); // 应用商店付款
    }

    /// <summary>
    /// 调用这个方法进行支付
    /// </summary>
    /// <param name="type">支付对应的枚举类型</param>
    /// <param name="payDes">商品描述</param>
    /// <param name="cbSuccess">支付成功的回调函数</param>
    /// <param name="listParam">回调函数的参数</param>
    public void Pay(SomeCode.Enum_PayCodeType type, string payDes, AndroidManager.delPayCallBack cbSuccess, List<object> listParam)
    {
        string productId = type.ToString();
        Pay(productId, payDes, cbSuccess, listParam);
    }

    public void Pay(string productId, string payDes, AndroidManager.delPayCallBack cbSuccess, List<object> listParam)
    {
        // Throws KeyNotFoundException for an unknown id.
        moneyData md = getProductMoneyData(productId);
        if (md._type == moneyType.RMB) { PayRMB(productId, cbSuccess, listParam); return; } // 人民币的走商店
        int useNum = getMoney(md);


        // The list order (cost, callback, callback arguments) must match the index casts in
        // useMoneyShowMessage and showMsgBoxUseMoney.
        List<object> list = new List<object>();
        list.Add(md);
        list.Add(cbSuccess);
        list.Add(listParam);

        useMoneyShowMessage(list);
    }

    /// <summary>
    /// Handles a short balance. During a game it pauses unless already paused and asks whether to
    /// open the inner shop over the game. Outside a game an open ShopMgr just switches to the
    /// currency tab; otherwise a prompt offers the full shop, and its yes button always opens the
    /// diamond tab.
    /// </summary>
    public void showShop(TableViewMgr.Enum_TableIdx tabIdx, moneyData md)
    {
        string str = "需要消耗" + md._need + "钻石,是否进入商店购买";

        if (tabIdx == TableViewMgr.Enum_TableIdx.idx_JB)
        {
            str = "需要消耗" + md._need + "金币,是否进入商店购买";
        }
        if (GameRootBLL.isRunning())
        {
            if (!GameMainBLL.ins.isBreak())
            {
                GameMainBLL.ins.GamePauseForced(false);
                GameMainBLL.ins.uiRootBLL.Pause_TimeGame_Curr();
                gamePauseBySelf = true;
            }

            Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, str, showInnerShopCB, notShowInnerShopCB);
            MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.ButtonRight, "是", "否", "UI_anniu_05", "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05_2");
        }
        else
        {
            if ((bool)ShopMgr.ins)
            {
                ShopMgr.ins.tableViewMgr.clickBtn(tabIdx);
            }
            else
            {
                Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, str, showIosShopGY, null);
                MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.ButtonRight, "是", "否", "UI_anniu_05", "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05_2");
            }
        }
    }
    public Transform showIosInnerShop()
    {
        Transform iosShop = ConstTools.NewPrefab(Enum_PrefabName.IosInnerShop.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        iosShop.localPosition = new Vector3(0,200,0);
        iosInnerShop iosShopIns = iosShop.gameObject.GetComponent<iosInnerShop>();
        // Lets the inner shop know whether it must resume a game this manager paused.
        iosShopIns.gamePauseBySelf = gamePauseBySelf;

        // Hides again every object recorded by PushProcess.
        foreach (GameObject ins in disableList)
        {
            DoDisable(ins);
        }

        return iosShop;
    }
    public Transform showIosShop(TableViewMgr.Enum_TableIdx TabIdx)
    {
        // The static tab index is set before the prefab is created, so the shop opens on that tab.
        TableViewMgr.showTableIdx = TabIdx;
        Transform iosShop = ConstTools.NewPrefab(Enum_PrefabName.IosShop_New.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        ShopMgr __shopMgrIns = iosShop.gameObject.GetComponent<ShopMgr>();
        return iosShop;
    }

    /// <summary>
    /// param comes from Pay. useMoney returns -1 when the balance is too low, so the callback fires
    /// only after a successful debit.
    /// </summary>
    void showMsgBoxUseMoney(List<object> param)
    {
        moneyData md = (moneyData)param[0];
        AndroidManager.delPayCallBack cbSuccess = (AndroidManager.delPayCallBack)param[1];
        List<object> listP = (List<object>)param[2];

        if (useMoney(md) >= 0)
        {
            cbSuccess(listP, Enum_PayResult.Success);
            return;
        }
    }

    /// <summary>
    /// A short balance opens the shop on the tab for md's currency. A diamond cost outside a game
    /// (no GameMainBLL) asks for confirmation first and passes param on to showMsgBoxUseMoney;
    /// inside a game the debit is immediate; a gold cost is debited directly.
    /// </summary>
    void useMoneyShowMessage(List<object> param)
    {
        moneyData md = (moneyData)param[0];
        if (getMoney(md) < md._need)
        {
            TableViewMgr.Enum_TableIdx t = TableViewMgr.Enum_TableIdx.idx_GY;
            if (md._type == moneyType.JinBi)
            {
                t = TableViewMgr.Enum_TableIdx.idx_JB;
            }
            if (md._type == moneyType.GouYu)
            {
                t = TableViewMgr.Enum_TableIdx.idx_GY;
            }
            showShop(t, md);
        }
        else
        {
            if (md._type == moneyType.GouYu)
            {
                if (null == GameMainBLL.ins)
                {
                    string str = "是否消耗" + md._need + "钻石购买";
                    Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, str, showMsgBoxUseMoney, null, param);
                    MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.ButtonRight, "是", "否", "UI_anniu_05", "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05_2");
                }
                else
                {
                    showMsgBoxUseMoney(param);
                }
            }
            else
            {
                useMoney(md);
            }
        }
    }
    /// <summary>
    /// Returns -1 without changing anything if the balance is below the cost, else the new balance.
    /// For example, 100 diamonds with a cost of 30 animates 100 to 70 and returns 70.
    /// </summary>
    public int useMoney(moneyData md)
    {
        int __num = -1;
        if (getMoney(md) < md._need)
        {
            return __num;
        }
        if (md._type == moneyType.GouYu)
        {
            if ((bool)AnchorRT2.ins)
            {
                AnchorRT2.ins.DrawGouYu( GodBLL.publicData.attrGouYu, GodBLL.publicData.attrGouYu - md._need, true);
            }
            GodBLL.publicData.attrGouYu -= md._need;
            __num = GodBLL.publicData.attrGouYu;
        }
        else if (md._type == moneyType.JinBi)
        {
            if ((bool)AnchorRT2.ins)
            {
                AnchorRT2.ins.DrawJinBi( GodBLL.publicData.attrJinBi, GodBLL.publicData.attrJinBi - md._need, true);
            }
            GodBLL.publicData.attrJinBi -= md._need;
            __num = GodBLL.publicData.attrJinBi;
        }
        RefreshMoneyUI();
        return __num;
    }

    #region 数据初始化

    moneyData fillMoneyData(moneyType t, int num)
    {
        return new moneyData() { _type = t, _need = num };
    }
    /// <summary>
    /// Throws KeyNotFoundException for an id not in the cost table.
    /// </summary>
    public moneyData getProductMoneyData(string payId)
    {
        return product2MoneyData[payId];
    }
    public moneyData getProductRewardMoney(string payId)
    {
        return product2RewardMoneyData[payId];
    }

    int RMB2GouYu(int rmb)
    {
        return rmb * rmb2gy;
    }

    static int rmb2gy = 10;
    static int gy2jinbi = 250;
    /// <summary>
    /// Wraps num as a gold amount and credits it through the singleton; it returns the new gold
    /// balance.
    /// </summary>
    public int addJinBi(int num)
    {
        ProductionsMoneyMgr.moneyData md;
        md = new moneyData()
        {
            _need = num,
            _type = ProductionsMoneyMgr.moneyType.JinBi
        };
        return singleton().addMoneyByMoneyData(md);
    }
    /// <summary>
    /// Returns -1 if the gold balance is below num, else the balance after the debit.
    /// </summary>
    public int useJinBi(int num)
    {
        ProductionsMoneyMgr.moneyData md;
        md = new moneyData()
        {
            _need = num,
            _type = ProductionsMoneyMgr.moneyType.JinBi
        };
        return singleton().useMoney(md);
    }
    
    /// <summary>
    /// A diamond reward shows the item key and yellow money text, and a gold reward hides it and
    /// uses white text. A reward of any other currency keeps the default key and leaves the money
    /// icon and text unset.
    /// </summary>
    IosBuyItem.itemData fillIosItemData(dradevan.productions.Enum_PayID productId, 
                           string str_iconItem, string str_txtDesc, 
                           string str_txtRmb, string str_txtMoney)
    {
        IosBuyItem.itemData ret;
        ret = new IosBuyItem.itemData();
        ret.showKey1 = true;
        ret.str_productId = productId.ToString();
        ret.str_iconItem = str_iconItem;
        ret.str_txtDesc = str_txtDesc;
        ret.str_txtRmb = str_txtRmb;

        moneyData md = getProductRewardMoney(productId.ToString());
        if (md._type == moneyType.GouYu)
        {
            ret.showKey1 = true;
            ret.str_iconMoney = "TB_baoshi";
            ret.str_txtMoney = ConstValue.strColor_yellow + str_txtMoney + "[-]";
        }
        else if (md._type == moneyType.JinBi)
        {
            ret.showKey1 = false;
            ret.str_iconMoney = "TB_baoshi";
            ret.str_txtMoney = "[ffffff]" + str_txtMoney + "[-]";

        }

        return ret;
    }

    void initUIInfo()
    {
        destroyList = new List<GameObject>();
        disableList = new List<GameObject>();
    }
    /// <summary>
    /// The texts here are only shown to the player; the amounts actually credited come from
    /// product2RewardMoneyData.
    /// </summary>
    void initProduct2ShopItemShow()
    {
        IosBuyItem.itemData ibi;
        productions.Enum_PayID id;

        id = productions.Enum_PayID.com_dradevan_nsns_60;
        ibi = fillIosItemData(id, "baoshi", "首冲送60钻石", "6", "60");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_nsns_180;
        ibi = fillIosItemData(id, "bs01", "送20钻石", "18", "180");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_nsns_360;
        ibi = fillIosItemData(id, "bs02", "送100钻石", "30", "360");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_nsns_600;
        ibi = fillIosItemData(id, "bs03", "送300钻石", "60", "660");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_nsns_1280;
        ibi = fillIosItemData(id, "bs04", "送1280钻石", "128", "1280");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_qmzj_jb_10;
        ibi = fillIosItemData(id, "jinbi", "送500金币", "10", "2000");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_qmzj_jb_20;
        ibi = fillIosItemData(id, "ZhongJinBi", "送1000金币", "20", "5000");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_qmzj_jb_40;
        ibi = fillIosItemData(id, "XiaoCaiBuDai", "送4000金币", "40", "8000");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_qmzj_jb_100;
        ibi = fillIosItemData(id, "ZhongCaiBuDai", "送10000金币", "100", "20000");
        production2ShopItemShow.Add(id.ToString(), ibi);

        id = productions.Enum_PayID.com_dradevan_qmzj_jb_400;
        ibi = fillIosItemData(id, "DaCaiBuDai", "送50000金币", "400", "800000");
        production2ShopItemShow.Add(id.ToString(), ibi);
    }
    void initProduct2RewardMoneyData()
    {
        // For example, the 60 pack credits 60 diamonds, doubled to 120 on the first purchase by
        // addMoney.
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_60.ToString(), fillMoneyData(moneyType.GouYu, 60));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_180.ToString(), fillMoneyData(moneyType.GouYu, 200));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_360.ToString(), fillMoneyData(moneyType.GouYu, 460));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_600.ToString(), fillMoneyData(moneyType.GouYu, 960));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_1280.ToString(), fillMoneyData(moneyType.GouYu, 2560));

        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_10.ToString(), fillMoneyData(moneyType.JinBi, 2000));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_20.ToString(), fillMoneyData(moneyType.JinBi, 6000));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_40.ToString(), fillMoneyData(moneyType.JinBi, 12000));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_100.ToString(), fillMoneyData(moneyType.JinBi, 30000));
        product2RewardMoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_400.ToString(), fillMoneyData(moneyType.JinBi, 130000));
    }
    void initProduct2MoneyData()
    {
        // The diamond packs cost real money, so Pay sends them to the store.
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_60.ToString(), fillMoneyData(moneyType.RMB, 6));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_180.ToString(), fillMoneyData(moneyType.RMB, 18));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_360.ToString(), fillMoneyData(moneyType.RMB, 30));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_600.ToString(), fillMoneyData(moneyType.RMB, 60));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_nsns_1280.ToString(), fillMoneyData(moneyType.RMB, 128));

        // The gold packs cost diamonds, so buying gold debits the diamond balance; for example,
        // jb_10 costs 10 diamonds, and the reward table lists 2000 gold for it.
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_10.ToString(), fillMoneyData(moneyType.GouYu, 10));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_20.ToString(), fillMoneyData(moneyType.GouYu, 20));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_40.ToString(), fillMoneyData(moneyType.GouYu, 40));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_100.ToString(), fillMoneyData(moneyType.GouYu, 100));
        product2MoneyData.Add(productions.Enum_PayID.com_dradevan_qmzj_jb_400.ToString(), fillMoneyData(moneyType.GouYu, 400));

        // The in-game items are all priced in diamonds.
        product2MoneyData.Add(productions.Enum_PayID.冲客满级.ToString(), fillMoneyData(moneyType.GouYu, 120));
        product2MoneyData.Add(productions.Enum_PayID.道具满级.ToString(), fillMoneyData(moneyType.GouYu, 100));
        product2MoneyData.Add(productions.Enum_PayID.能量瓶.ToString(), fillMoneyData(moneyType.GouYu, 20));
        product2MoneyData.Add(productions.Enum_PayID.复活大礼包.ToString(), fillMoneyData(moneyType.GouYu, 80));
        product2MoneyData.Add(productions.Enum_PayID.冲关大礼包.ToString(), fillMoneyData(moneyType.GouYu, 30));
        product2MoneyData.Add(productions.Enum_PayID.购买道具.ToString(), fillMoneyData(moneyType.GouYu, 80));
        product2MoneyData.Add(productions.Enum_PayID.终极冲客.ToString(), fillMoneyData(moneyType.GouYu, 100));
        product2MoneyData.Add(productions.Enum_PayID.冠军冲客.ToString(), fillMoneyData(moneyType.GouYu, 150));
        product2MoneyData.Add(productions.Enum_PayID.体验礼包.ToString(), fillMoneyData(moneyType.GouYu, 10));
        product2MoneyData.Add(productions.Enum_PayID.理工男礼包.ToString(), fillMoneyData(moneyType.GouYu, 180));
        product2MoneyData.Add(productions.Enum_PayID.挑战大礼包.ToString(), fillMoneyData(moneyType.GouYu, 150));
        product2MoneyData.Add(productions.Enum_PayID.碎片礼包.ToString(), fillMoneyData(moneyType.GouYu, 50));
    }
    #endregion
}

public class UMengAnalysis_Mgr
{

}
