/*
 * Builds a seven-slot daily sign-in panel from a prefab, marks the days already claimed from a
 * saved day counter, and grants the current day's reward when Get is called. On first login it
 * only stores a FirstLogin flag and destroys itself. Start must run before Get, because it fills
 * the slot arrays, sets len and reads iDayCurr from PlayerPrefs. Get saves the next day (7 wraps
 * back to 1), the running total and today's date. It then grants either a trial form or an item
 * count and opens a message box. That box's OK handler sets ConstValue.isGeted, may reopen the
 * activity view, and destroys the panel.
 */
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

/// <summary>
///  每日签到 试玩卡 奖励。
/// </summary>
public class OneDayUiRoot : MonoBehaviour
{
    /// <summary>
    /// Slot arrays are indexed by day minus one and filled in Start. The inspector must size each
    /// to at least the row count of pos, or the assignments in the build loop throw.
    /// </summary>
    public GameObject[] objDay_yes;
    public GameObject[] objDay_no;
    public GameObject[] objDay_icon;
    public UILabel[] objDay_label;
    public GameObject[] objKuang;

    /// <summary>
    /// One-based day to claim next. It is read from the saved day counter and falls back to 1 when
    /// no sign-in date or counter was saved.
    /// </summary>
    public int iDayCurr;
    public GameObject objParent;
    public UITable tabel;
    public UIGrid grid;
    public  string strKey;
    /// <summary>
    /// Local x,y of each day slot under objParent. The first four rows share y 80 and the last
    /// three y -55, and the row count decides how many slots Start creates.
    /// </summary>
    static public int[,] pos = { 
                                   {-165, 80}, 
                                   {-55, 80}, 
                                   {55, 80},
                                   {165, 80},

                                   {-110, -55},
                                   {0, -55},
                                   {110, -55}
                               };
    private int len;
	void Start ()
	{
        // strKey names the saved last sign-in date. Get writes it and Start reads it below to
        // decide whether the cycle restarts.
        strKey = Enum_PlayerPrefsKey.KeySavedLogin.ToString();
        if ( ConstValue.isFirstLogin )
        {// 第一次登录 不签到。
            PlayerPrefs.SetString("FirstLogin", "Logined");
            PlayerPrefs.Save();
            DestroyMyself();
            return;
        }

        GameObject go_resource = Resources.Load("Prefabs/UI/dayLogin_33") as GameObject;
        // len is the number of slots and the upper bound Get checks iDayCurr against.
        len = pos.GetLength(0);
	    for( int i = 0; i < len; i++ )
	    {
            GameObject go_child = Instantiate(go_resource, new Vector3(0f, 0f, 0f), Quaternion.identity)as GameObject;
            go_child.transform.parent = objParent.transform;
            go_child.transform.name = "day " + (i+1);
            go_child.transform.localPosition = new Vector3(pos[i, 0], pos[i, 1], 0);
            go_child.transform.localScale = new Vector3(1f, 1f, 1f);

            objDay_yes[i] = go_child.transform.FindChild("ok").gameObject;
            objDay_no[i] = go_child.transform.FindChild("no").gameObject;
            objDay_icon[i] = go_child.transform.FindChild("Sprite icon").gameObject;

            // Each LOGIN_REWARD entry is split on '*'. Field 0 is an item id that
            // DaoJu_EnumIndex_To_Int converts into an index for the icon and name tables. Field 1
            // is the count, drawn as a number sprite, so a count field of 3 selects sprite "3_a".
            string[] data_j = GodBLL.missionData.LOGIN_REWARD[i].Split('*');
            int i_rid = (int) GodBLL.publicData.DaoJu_EnumIndex_To_Int(int.Parse(data_j[0]));

            UISprite objSprite = objDay_icon[i].GetComponent<UISprite>();
            objSprite.spriteName = Text.arrItemIconName[i_rid];


            // The same entry is split again here because the background lookup takes the raw id,
            // not the converted index.
            string strDaoju = GodBLL.missionData.LOGIN_REWARD[i];
            string[] strArrayDaoju = strDaoju.Split('*');
            int yyID = int.Parse(strArrayDaoju[0]);
            

            //检测是否有预置的图标
            string srtname = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(yyID);
            UISprite sp_01 = ((GameObject)go_child.transform.FindChild("Sprite bg").gameObject).GetComponent<UISprite>();
            sp_01.spriteName = srtname;
            



            objDay_label[i] = ((GameObject)go_child.transform.FindChild("Label 2").gameObject).GetComponent<UILabel>();
            objDay_label[i].text = Text.arrItemName[i_rid];

            //跳动框
            objKuang[i] = go_child.transform.FindChild("no/Eff_UI_PublicBiankuang_Chang").gameObject;

            UISprite sp = go_child.transform.FindChild("num/Sprite num").GetComponent<UISprite>();
            sp.spriteName = data_j[1] + "_a";
		}

        // An empty saved date restarts the cycle at day 1 and zeroes the in-memory total.
        // Otherwise the stored day counter decides, defaulting to 1 when it is missing.
        string strKeyLastLoginDay = PlayerPrefs.GetString(strKey);
        if (string.IsNullOrEmpty(strKeyLastLoginDay))
        {// 重新开始

            iDayCurr = 1;
            GodBLL.LoginDaysTotal = 0;
        }
        else
        {
            string strDays = Enum_PlayerPrefsKey.KeyLoginDays.ToString();
            if (PlayerPrefs.HasKey(strDays))
            {
                iDayCurr = PlayerPrefs.GetInt(strDays);
            }
            else
            {
                iDayCurr = 1;
            }
        }

        // 天数显示初始化。
        for (int i = 0; i < len; i++ )
        {
            // Days before iDayCurr show as claimed. For example, iDayCurr 3 marks slots 0 and 1
            // done and leaves slots 2 to 6 pending.
            if (i < iDayCurr - 1)
            {
                objDay_yes[i].SetActive(true);
                objDay_no[i].SetActive(false);
            }
            else
            {
                objDay_yes[i].SetActive(false);
                objDay_no[i].SetActive(true);
            }
        }

        // 跳动
        for (int i = 0; i < len; i++ )
        {
            // Only the slot for the day about to be claimed gets the pulsing frame.
            if (iDayCurr - 1 == i)
            {
                objKuang[i].SetActive(true);
            }
            else
            {
                objKuang[i].SetActive(false);
            }            
        }

        grid.Reposition();
	}


    /// <summary>
    ///  领取签到奖励。
    /// </summary>
    public void Get()
    {
        // Guards the index iDayCurr - 1. It also blocks a second claim once the message box has
        // been confirmed, since OnButtonYesEvent1 and Del set isGeted.
        if (iDayCurr < 1 || iDayCurr > len)
        {
            return;
        }
        if (ConstValue.isGeted)
        {
            return;
        }

        // 保存状态 增加登陆天数,并保存总登陆次数。

        objDay_yes[iDayCurr - 1].SetActive(true);
        objDay_no[iDayCurr - 1].SetActive(false);
        // The counter wraps: after day 7 the next saved day is 1, otherwise it is iDayCurr + 1.
        if (iDayCurr == 7)
        {
            PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyLoginDays.ToString(), 1);
        }
        else
        {
            
            PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyLoginDays.ToString(), iDayCurr + 1);
        }
        GodBLL.LoginDaysTotal++;
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyLoginDaysTotal.ToString(), GodBLL.LoginDaysTotal);

        // 发放奖励 
        string strDaoju = GodBLL.missionData.LOGIN_REWARD[iDayCurr - 1];
        string[] strArrayDaoju = strDaoju.Split('*');
        int idx = int.Parse(strArrayDaoju[0]);
        int idx_old = (int)GodBLL.publicData.DaoJu_EnumIndex_To_Int(idx);

        Enum_ItemID sam = (Enum_ItemID) idx_old;

        Debug.Log("index_old = " + idx_old + "   id = " + sam);

        string itemName = ConstValue.GetNameItem(sam);
        int num = int.Parse(strArrayDaoju[1]);

        // 记录今日已签到。
        string strTodayOK = System.DateTime.Now.Date.ToShortDateString();
        PlayerPrefs.SetString(strKey, strTodayOK);
        PlayerPrefs.Save();
        // 发放奖励
        // 发放试玩卡
        if (idx > 50000 && idx < 50100)// 限定
        {
            string formType2 = string.Empty;
            int i_time = 0;
            GodBLL.publicData.Get_JiangLi_DaoJu_Times_Level_ShiYong(idx, ref formType2, ref i_time);

            if (string.IsNullOrEmpty(formType2))
            {
                Debug.LogError("试用道具 错误!!");
                return;
            }

            string[] dataa = formType2.Split('*');
            RoleData.NSNS_FormType ft = (RoleData.NSNS_FormType) ( int.Parse(dataa[0]));
            int i_level = int.Parse(dataa[1]);
            GodBLL.publicData.Set_JiangLi_FormType(ft, i_level, i_time);
            PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(sam), num.ToString(), ConstValue.GetPngNameItem(sam));
        }
        else
        {
            GodBLL.publicData.ChangeItemNum(sam, num);
        }

        // 统计 
        CountTools.UM_OtherJiangLi(sam, num, 0, Umeng.GA.BonusSource.登陆奖励);

        int jinbi = 0;
        switch (sam)
        {
            case Enum_ItemID.DaCaiBuDai://大财布袋
                jinbi = 300 * num;
                break;
            case Enum_ItemID.ZhongCaiBuDai://中财布袋
                jinbi = 100 * num;
                break;
            case Enum_ItemID.XiaoCaiBuDai://小财布袋
                jinbi = 50 * num;
                break;
        }


        // The message shows the item name in red via an NGUI colour tag closed by "[-]", then the
        // count and the description indexed by the converted id.
        string str = "获得道具: " + ConstValue.strColor_red + itemName + "[-] x" + num + "\n 效果: " + Text.arrItemMiaoShu[idx_old];

        // 记录签到次数 任务
        GodBLL.ins.anchorRT.DrawJinBi();
        GodBLL.missionData.AddOtherCount(CollectData.Enum_CountType.SignInNum, 1);

        // Pressing OK runs OnButtonYesEvent1, which completes the claim and closes the panel.
        Transform tfBoxMsg = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK
            , str
            , OnButtonYesEvent1);
        MessageBox.SetMessageBox(tfBoxMsg, MessageBox.Enum_ButtonFlash.None, "确定", string.Empty, "UI_anniu_05", "UI_anniu_05_2");
    }

    /// <summary>
    /// Marks the reward as taken. If the activity flag is set, it clears the flag and reopens the
    /// activity view once. When the active list is non-empty, it adds one lottery draw before
    /// destroying the panel.
    /// </summary>
    private void OnButtonYesEvent1()
    {
        ConstValue.isGeted = true;

        // 返回 活动页
        if (GodBLL.isShowActive)
        {
            GodBLL.isShowActive = false;
            Transform tfHuodong = ConstTools.NewPrefab("HuoDong_View_UiRoot");
            if (tfHuodong)
            {
                tfHuodong.GetComponent<HuoDongUiRoot_CS>().SetType(false);
            }
        }

        // 添加抽奖次数
        if (GodBLL.ins.List_Active_ser.Count > 0)
        {
            int i_num = 1;
            ZhuanPanUiRoor_CS.SaveChouJiangTimes(i_num);
            GodBLL.ins.TiShi_ChouJiang_Times(i_num);
 
        }

        DestroyMyself();
    }

    /// <summary>
    /// Closes the panel and marks the reward taken, without the activity or lottery steps.
    /// </summary>
    private void Del()
    {
        ConstValue.isGeted = true;
        DestroyMyself();
    }

	public void DestroyMyself() {
		if (this.gameObject != null) {
			GameObject.Destroy(this.gameObject);
		}
	}
}
