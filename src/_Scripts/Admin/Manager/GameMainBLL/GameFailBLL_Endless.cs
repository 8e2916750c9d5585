/*
 * Endless-mode failure menu offering revive or give up. Start finds the God and UI roots by name,
 * reads the Revive item count and switches the price label to the paid option when none is owned.
 * It also shows the run distance and the revive count, and fills a countdown. A revive can come
 * from an owned item, a payment or the revive gift view, and each path ends in DestroyMenu
 * followed by FuHuo_YuanDi, which resumes the run. Giving up spawns the endless account screen
 * with the distance and removes the game root.
 */
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

//　游戏主界面
public class GameFailBLL_Endless : MonoBehaviour {
    public GameObject objUI;
    public GameObject objGod;

    public GameObject objFail;

    public GameObject objItem;
    public GameObject objRight3;

    public UILabel label_RMB;
    public UILabel label_fuhuo_num;
    public UISprite sprite_head;

    public GameObject objNum;
    public GameObject objMi;

    int iFuHuoNum;

    GameUIRootBLL uiRoot;

    public NumToSprite_CS numToSprite_CS;

    public GameObject obj_DayHour;
    public GameObject objHourMinute;

    public UISprite[] spriteTime;


    int iDay;
    int iHour;
    int iMinute;
    public SpriteToLabel scriptChange;

    // Use this for initialization
    void Start() {
        // Both roots are found by name each time the menu starts, and GameUIRootBLL is taken from
        // a fixed child path under God.
        objGod = GameObject.Find(Enum_PoolName.God.ToString()).gameObject;
        objUI = GameObject.Find(Enum_PoolName.UI.ToString()).gameObject;
        uiRoot = objGod.transform.FindChild("GameMainRoot/GameUIRoot").GetComponent<GameUIRootBLL>();

        iFuHuoNum = GodBLL.publicData.GetItemNum(dradevan.Item.Enum_ItemID.Revive);
        if (iFuHuoNum == 0) {
            scriptChange.Set(SpriteToLabel.EnumLabelType.元复活, 
                SomeCode.Enum_PayCodeType.能量瓶,
                (70));
        }

        NumToSprite_CS numToSprite = objNum.GetComponent<NumToSprite_CS>();
        numToSprite.objLastIndex = objMi;
        numToSprite.SetNum(PlayerManager.ins.attrSumStraightDis, NumToSprite_CS.Enum_NumNameType._s);

        numToSprite_CS.isGrid = false;
        numToSprite_CS.SetNum_NormalOrder(iFuHuoNum, NumToSprite_CS.Enum_NumNameType._s);

        ComputeTime();
    }

    /// <summary>
    /// Shows the gap between now and dateTimeGame plus AddDays as four digit sprites. With a day or
    /// more it shows days and hours in spriteTime[0..3]; otherwise it shows hours and minutes in
    /// spriteTime[4..7]. Example: 2 days 5 hours gives 0, 2, 0, 5, so the names are 0_s, 2_s, 0_s,
    /// 5_s.
    /// </summary>
    void ComputeTime() {
        System.DateTime now = System.DateTime.Now;
        System.DateTime final = ConstValue.dateTimeGame.AddDays(ConstValue.AddDays);

        System.TimeSpan ts = now.Subtract(final );
        // Abs makes the display the same whether the target time has passed or is still ahead.
        iDay = System.Math.Abs( ts.Days );
        iHour = System.Math.Abs( ts.Hours );
        iMinute = System.Math.Abs( ts.Minutes );
        string str = iDay + "天" + iHour + "小时" + iMinute + "分钟";

        int[] iarr = new int[4];
        if (iDay >= 1) {
            iarr[0] = iDay / 10;
            iarr[1] = iDay % 10;
            iarr[2] = iHour / 10;
            iarr[3] = iHour % 10;

            obj_DayHour.SetActive(true);
            objHourMinute.SetActive(false);

            for (int i = 0; i < iarr.Length; ++i) {
                spriteTime[i].spriteName = iarr[i] + "_s";
            }
        }
        else {
            iarr[0] = iHour / 10;
            iarr[1] = iHour % 10;
            iarr[2] = iMinute / 10;
            iarr[3] = iMinute % 10;

            obj_DayHour.SetActive(false);
            objHourMinute.SetActive(true);

            for (int i = 0; i < iarr.Length; ++i) {
                spriteTime[i + 4].spriteName = iarr[i] + "_s";
            }
        }
    }

    //[ 复活 ] - 礼包
    public void Click_FuHuoLiBao() {
        // Opens gift 30002 as a single view, then pushes this menu onto Footprint_CS and hides it.
        // The left key brings this menu back; the right key spends a Revive item and revives.
        ConstValue.isWinOrFail = false;
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());

        if (trans) {
            trans.localPosition = new Vector3(-6000, 6000, 0);
            new_LiBaoView_CS script = trans.GetComponent<new_LiBaoView_CS>();
            script.InitLiBaoView(30002);
            script.event_Key_Left = this.Event_Key_Left_front;
            script.event_Key_Right = this.Event_Key_Right;
            script.isOneView = true;
            Footprint_CS.isOpenFoot = true;
            Footprint_CS.PressIn(this.gameObject);
            this.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Pops the entry pushed by Click_FuHuoLiBao, reactivates it and clears the stack.
    /// </summary>
    void Event_Key_Left_front() {
        if (Footprint_CS.isOpenFoot) {
            Footprint_CS.Popup().obj.SetActive(true);
            Footprint_CS.Clear();

        }
    }

    void Event_Key_Right() {
        GodBLL.publicData.ChangeItemNum(dradevan.Item.Enum_ItemID.Revive, -1);

        DestroyMenu();
        FuHuo_YuanDi();
    }

    /// 原地复活
    void FuHuo_YuanDi() {
        // Revives on the spot: isRevive is set before PlayerManager.DoRevive runs and isGameOver
        // is cleared after it, and then the hearts and the game timer are reset.
        uiRoot.Close_View_JLY();
        GameMainBLL.ins.isRevive = true;
        PlayerManager.ins.DoRevive();
        GameMainBLL.ins.isGameOver = false;
        GodBLL.ins.anchorLT.DrawHeart();
        Times_CS.ins.SetGameTime();

    }

    //[ 复活 ]
    public void ClickSave() {
        // Owned revives are spent directly and routed through CallBack as a success, so both paths
        // share the same revive steps. With none owned, a 能量瓶 payment starts and CallBack receives
        // its result.
        Debug.Log("原地复活 iFuHuoNum: " + iFuHuoNum);

        if (iFuHuoNum > 0) {
            CountTools.UM_UseItem(dradevan.Item.Enum_ItemID.Revive, 1, 0);

            GodBLL.publicData.ChangeItemNum(dradevan.Item.Enum_ItemID.Revive, -1);
            CallBack(null, Enum_PayResult.Success);
            return;
        }

        // 能量瓶复活
        PayALL.Pay_New(SomeCode.Enum_PayCodeType.能量瓶, new PayALL.CallBack(CallBack), null);
    }

    /// <summary>
    /// Any result other than Success leaves the menu open.
    /// </summary>
    void CallBack(System.Collections.Generic.List<object> nothing, Enum_PayResult result) {
        if (result == Enum_PayResult.Success) {
            DestroyMenu();
            FuHuo_YuanDi();
        }
    }

    //[ 放弃 ] - 排行榜-无尽模式
    public void ClickGiveUp() {

        // Set_Account reads the distance from PlayerManager.ins before the game root is destroyed.
        // If GameMainBLL.ins or PlayerManager.ins is missing, the account screen still opens with
        // no distance set; if the spawn fails, the menu stays.
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.GameAccountUiRoot_Endless_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans != null) {
            if (GameMainBLL.ins != null && PlayerManager.ins != null) 
            {
                trans.GetComponent<AccountRoot_Endless>().Set_Account(PlayerManager.ins.attrSumStraightDis);
                Destroy(GameRootBLL.ins.transform.gameObject);
            }
            DestroyMenu();
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so code called after DestroyMenu, such as
    /// FuHuo_YuanDi, still runs.
    /// </summary>
    void DestroyMenu() {
        if (this.gameObject != null) {
            Destroy(this.gameObject);
        }
    }

}
