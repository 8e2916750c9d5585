/*
 * Drives the role-upgrade and equipment-upgrade panels for the role selected in GodBLL. Start
 * builds three equipment ids, spawns one WeaponIconNode per id, fills the role text and subscribes
 * to gold add and cut events, so the exclamation markers refresh whenever gold changes. Below
 * level 5, a role level-up spends gold in LevelUpHero; the max-level route pays through PayALL and
 * sets the level to 5 in PayForLevelMax. Equipment nodes open view2 through OpenView2, and
 * Click_LevelUp spends gold on nodeCurr. AddLevelArr or AddLevelArrFull then writes the new level
 * into roleData and GodBLL.roleData. Level 5 is treated as full throughout.
 */
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;
using System.Collections.Generic;
using Debug = dradevan.Tools.Debug;

public class WeaponRoot : MonoBehaviour
{
    public GameObject view1;
    public GameObject view2;

    public RoleData roleData;
    public GameObject objParent;
    /// <summary>
    /// Role type number from GodBLL.GetTypeName. Awake sets it, so it is ready before Start builds
    /// id_Data from it.
    /// </summary>
    public int index;

    private WeaponIconNode[] iconNode;
    /// <summary>
    /// Three equipment ids, one per slot, built in Start.
    /// </summary>
    public int[] id_Data;
    #region view2

    public UILabel v2Name;
    public UILabel v2Level;
    public UILabel v2Money;
    public UILabel v2Curr;
    public UILabel v2XiaoGuo;
    public UISprite v2Sprite;
    public GameObject objKey1;
    public GameObject objKey2;
    #endregion
    /// <summary>
    /// Node last opened in view2. Click_LevelUp, Act_Success and the AddLevel methods act on it, so
    /// OpenView2 must have run first.
    /// </summary>
    private WeaponIconNode nodeCurr;

    /// <summary>
    /// Equipment level before AddLevelArrFull raised it. Act_Success's popup loop and the mission
    /// count start from this value.
    /// </summary>
    private int level_old;

    private void Awake()
    {
        index = GodBLL.GetTypeName(GodBLL.roleType);
    }
    private void Start()
    {
        int arrLength = 3;
        id_Data = new int[arrLength];
        for (int i = 0; i < arrLength; i++)
        {
            // Each id is the digits of index+1, then "0", then the slot number, parsed back to an
            // int: index 1 gives 201, 202, 203, and index 9 gives 1001, 1002, 1003.
            string str = (index + 1) + "0" + (i + 1);
            id_Data[i] = int.Parse(str);
        }

        // LoadArrData needs id_Data, so it must run after the loop above.
        LoadArrData();
        InitView_new();

        ShowRightText();
        Set_LevelupTanHao();

        // These are plain assignments rather than +=, so they replace any handler previously
        // stored on publicData.
        GodBLL.publicData.On_JinBi_Add = new PublicData.delegate_JinBi_Add(On_JinBi_Add);
        GodBLL.publicData.On_JinBi_Cut = new PublicData.delegate_JinBi_Cut(On_JinBi_Cut);
    }

    public void On_JinBi_Add()
    {
        Set_TanHao();
        Set_LevelupTanHao();
    }


    public void On_JinBi_Cut()
    {
        Set_TanHao();
        Set_LevelupTanHao();
    }

    /// <summary>
    /// Marker rule: hidden at level 5. Shown at level 3 or 4, where OpenView2 shows no gold cost,
    /// or when the node's cost is within current gold. Otherwise hidden. For example, level 2 with
    /// cost 300 and 200 gold hides it.
    /// </summary>
    private void Set_TanHao()
    {
        for (int i = 0; i < id_Data.Length; i++)
        {
            // The null checks let the gold events fire safely before LoadArrData has filled
            // iconNode.
            if (iconNode != null && iconNode[i] != null)
            {
                if (iconNode[i].level == 5)
                {
                    iconNode[i].objTanhao.SetActive(false);
                }
                else if (iconNode[i].money <= GodBLL.publicData.attrJinBi ||
                    iconNode[i].level == 3 || iconNode[i].level == 4)
                {
                    iconNode[i].objTanhao.SetActive(true);
                }
                else
                {
                    iconNode[i].objTanhao.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 根据需要加载的数据生成几个格子
    /// </summary>
    private void LoadArrData()
    {
        int iType = (int)GodBLL.roleType;
        // roleData is fetched by the enum's integer value, while index came from GetTypeName; both
        // refer to the current role.
        roleData = GodBLL.roleData[iType];

        iconNode = new WeaponIconNode[id_Data.Length];
        for (int i = 0; i < id_Data.Length; i++)
        {
            Transform temp = dradevan.Tools.ConstTools.LoadNewPrefab("weapon Icon", Enum_PrefabType.UI, objParent.transform);
            // Slots are stacked downward 120 units apart: y = 170, 50, -70 for slots 0 to 2.
            temp.localPosition = new Vector3(0, 170 - i * 120, 0);

            WeaponIconNode script = temp.GetComponent<WeaponIconNode>();
            // Each node gets its id, a 1-based slot number and this component, so it can call back
            // into OpenView2.
            script.InitNode(id_Data[i], i + 1, transform.GetComponent<WeaponRoot>());
            iconNode[i] = script;
        }
    }

    public void ClickEnterRole()
    {
        ConstValue.iSelectRoleState = 4;
    }

    private void InitView_new()
    {
        // Returns to the list view and redraws the last opened node, so its shown level matches
        // any upgrade just made.
        view1.SetActive(true);
        view2.SetActive(false);
        if (nodeCurr != null)
        {
            nodeCurr.DrawName_Level();
        }
    }

    public void Click_Open2()
    {
        view1.SetActive(false);
        view2.SetActive(true);
    }

    /// <summary>
    /// Fills view2 from the node and then switches to it. Below level 3, the gold cost is shown in
    /// green when affordable and red otherwise, followed by current gold, e.g. 300/1200. At level 3
    /// or 4 the cost line is hidden but the upgrade keys stay. At level 5 only the full-level text
    /// shows and the keys are hidden.
    /// </summary>
    public void OpenView2(WeaponIconNode node)
    {
        nodeCurr = node;
        v2Name.text = ConstValue.strColor_yellow + node.strName + "[-]";
        v2Level.text = "等级:" + node.level + "级";
        v2Sprite.spriteName = node.spriteIcon.spriteName;
        v2Sprite.MakePixelPerfect();
        v2Curr.text = "当前属性:" + dradevan.Tools.ConstValue.strColor_green + node.shuxing_curr + "[-]";
        if (node.level < 5)
        {
            v2XiaoGuo.gameObject.SetActive(true);
            v2XiaoGuo.text = "升级效果:" + node.shuxing_xiaoguo;

            if (node.level < 3)
            {
                v2Money.gameObject.SetActive(true);
                if (node.money <= GodBLL.publicData.attrJinBi)
                {
                    v2Money.text = "升级消耗金币:" + ConstValue.strColor_green + node.money + "[-]/" +
                      GodBLL.publicData.attrJinBi;
                }
                else
                {
                    v2Money.text = "升级消耗金币:" + ConstValue.strColor_red + node.money + "[-]/" +
                      GodBLL.publicData.attrJinBi;
                }
            }
            else
            {
                v2Money.gameObject.SetActive(false);
            }
            objKey1.SetActive(true);
            objKey2.SetActive(true);
        }
        else
        {
            v2XiaoGuo.gameObject.SetActive(false);
            v2Money.gameObject.SetActive(true);
            v2Money.text = "该装备已经满级";
            objKey1.SetActive(false);
            objKey2.SetActive(false);
        }
        Click_Open2();
    }
    public void ClickXX()
    {
        InitView_new();
    }

    /// <summary>
    /// 角色界面的一键满级
    /// </summary>
    public void Click_OneKeyFull_hero()
    {
        ClickLevelMax();
    }

    /// <summary>
    /// 角色界面的升级
    /// </summary>
    public void Click_LevelUp_hero()
    {
        ClickLevelUp();
    }

    /// <summary>
    /// 判断是否购买英雄
    /// </summary>
    /// <returns></returns>
    private bool JudgeBuyHero(int index)
    {
        // Role 0 counts as owned unconditionally. For other roles, the PlayerPrefs key is chosen
        // by (int)GodBLL.roleType, not by the parameter, and a non-empty stored string means
        // owned.
        if (index == 0)
        {
            return true;
        }
        int TypeName = (int)GodBLL.roleType;
        string heroKey = PlayerPrefs.GetString(SelectRoleUiRoot.strKey[TypeName]);

        if (!string.IsNullOrEmpty(heroKey))
        {
            return true;
        }
        return false;
    }

    private bool JudgeCanBuyHero(int index, ref string strHowMuchBuy)
    {
        int money = GodBLL.publicData.attrGouYu;
        // Only case 1 with keyStage of at least 3 returns true. Cases 2 and 3 set a price text and
        // return false. Cases 0, 4 and the default fall through to the final text and false.
        switch (index)
        {
            case 0:
                Debug.Log("严重错误");
                break;
            case 1:
                int iKeyStage = PlayerPrefs.GetInt("keyStage");

                if (iKeyStage >= 3)
                {
                    strHowMuchBuy = "解锁<" + GodBLL.roleData[GodBLL.GetTypeName(GodBLL.roleType)].strName + "> ";
                    return true;
                }
                strHowMuchBuy = "顺利通过第3关，光辉神自动解锁";
                return false;
            case 2:
                strHowMuchBuy = "解锁<" + GodBLL.roleData[GodBLL.GetTypeName(GodBLL.roleType)].strName + "> ";
                strHowMuchBuy += "需要花费6元\n是否解锁";
                return false;
            case 3:
                strHowMuchBuy = "解锁<" + GodBLL.roleData[GodBLL.GetTypeName(GodBLL.roleType)].strName + "> ";
                strHowMuchBuy += "需要花费8元\n是否解锁";
                return false;
            case 4:
                break;
            default:
                Debug.Log("严重错误");
                break;
        }
        strHowMuchBuy = "尚未开放";
        return false;
    }

    public void ClickLevelUp()
    {
        // Tutorial mode skips the ownership, max-level and gold checks entirely.
        if (ConstValue.isUITeachModel)
        {
            ClickLevelUp_Teach();
            return;
        }

        int TypeName = GodBLL.GetTypeName(GodBLL.roleType);
        if (JudgeBuyHero(TypeName))
        {
            Debug.Log("已经购买 " + TypeName + "号 斗士");

            int roleIndex = (int)(GodBLL.roleType);
            int level = GodBLL.roleData[roleIndex].level;
            int iMoney = 0;

            // Max is tested against levelMax here, while level 5 below switches to the purchase
            // prompt; the gold route is used only below 5.
            if (level >= GodBLL.roleData[roleIndex].levelMax)
            {
                Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "斗士已经最高等级");
                MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.None, "确定");
            }
            else
            {
                if (level >= 5)
                {
                    string strGoumai = "斗士升级需2元\n是否购买升级";
                    System.Collections.Generic.List<object> listBuy = new System.Collections.Generic.List<object>();
                    listBuy.Add("BUY");
                    // The "BUY" tag in listBuy is handed back to LevelUpHero(List) when the dialog
                    // answers.
                    Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo,
                                                                   strGoumai, null, LevelUpHero, null, listBuy);
                    MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.ButtonRight, "取消", "购买");
                }
                else
                {
                    iMoney = GodBLL.publicData.LvevlUpJinBi(TypeName, level);
                    // A cost of -1 from LvevlUpJinBi is treated as already at max level.
                    if (iMoney == -1)
                    {
                        Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "斗士已经最高等级");
                        MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.None, "确定");
                    }
                    else if (iMoney <= GodBLL.publicData.attrJinBi)
                    {
                        string strSuc = "斗士升级需" + ConstValue.strColor_red + iMoney + "[-]金币\n是否消耗金币升级";
                        List<object> listSuc = new List<object>();
                        listSuc.Add("SUC");
                        // Offers both routes. The gold route reaches LevelUpHero with listSuc,
                        // whose "SUC" tag selects the gold-paid level-up; the other route starts
                        // the paid max-level.
                        Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo_Close,
                                                                       strSuc, LevelMaxHero, LevelUpHero, null, listSuc);
                        MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.ButtonRight, "一键满级", "升级");
                    }
                    else
                    {
                        string strFail = "您的金币不足，斗士升级需要" + iMoney + "金币，立即一键满级吧！";
                        Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK_Close, strFail, new MessageBox.ButtonYesEvent(LevelMaxHero), null, null, null);
                        MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.ButtonLeft, "一键满级");
                    }
                }
            }
        }
        else
        {
            // Unowned roles other than 1 and 4 get no message at all.
            if (TypeName == 4)
            {
                SHow_OneKey("尚未开放");
            }
            else if (TypeName == 1)
            {
                SHow_OneKey("该斗士尚未解锁，通过第三关后将自动解锁");
            }
        }
    }
    /// <summary>
    /// 角色界面的升级
    /// </summary>
    public void ClickLevelUp_Teach()
    {
        // Goes straight to the gold-paid path, which deducts the current level's cost, and then
        // advances the tutorial step.
        LevelUpHero("SUC");

        if (TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }
    }
    public void ClickLevelMax()
    {
        int TypeName = GodBLL.GetTypeName(GodBLL.roleType);

        // Same ownership and max-level gates as ClickLevelUp, but the max-level route always goes
        // to payment, with no gold check.
        if (JudgeBuyHero(TypeName))
        {
            int roleIndex = (int)(GodBLL.roleType);
            int level = GodBLL.roleData[roleIndex].level;

            if (level >= GodBLL.roleData[roleIndex].levelMax)
            {
                Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "斗士已经最高等级");
                MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.None, "确定");
            }
            else
            {
                LevelMaxHero(null);
            }
        }
        else
        {
            if (TypeName == 4)
            {
                SHow_OneKey("尚未开放");
            }
            else if (TypeName == 1)
            {
                SHow_OneKey("该斗士尚未解锁，通过第三关后将自动解锁");
            }
        }
    }

    #region 付费解锁斗士

    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="str"></param>
    private void SHow_OneKey(string str)
    {
        Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, str);
        MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.None, "确定");
    }
    /// <summary>
    /// 升级斗士
    /// </summary>
    private void LevelUpHero(List<object> something)
    {
        // Dispatches on the tag in the first list element. Only "SUC" reaches the string overload;
        // "BUY" and any other tag only log.
        string result = (string)something[0];
        if (result == "BUY")
        {
            Debug.LogError("严重错误，赶紧查bug");
            return;
        }
        else if (result == "SUC")
        {
            LevelUpHero(result);
        }
        else
        {
            Debug.LogError("角色升级时发现意外参数");
        }
    }
    private void PayForLevelUp(List<object> something, Enum_PayResult result)
    {
        // Payment-result handler in PayALL.CallBack form. On success it levels up with the tag in
        // list[0]; on any other result it does nothing.
        if (result == Enum_PayResult.PaySuccess)
        {
            string str = (string)something[0];
            LevelUpHero(str);
        }
    }

    private void LevelUpHero(string str)
    {
        // str must not be null, since Equals is called on it.
        if (str.Equals("SUC"))
        {
            //付钱后升级
            int roleIndex2 = (int)(GodBLL.roleType);
            int roleType = GodBLL.GetTypeName(GodBLL.roleType);
            // The cost is read for the current level before level++ runs. At level 2, this charges
            // LvevlUpJinBi(type, 2) and then the level becomes 3; reversing the order would charge
            // the next level's price.
            int iMoney0 = GodBLL.publicData.LvevlUpJinBi(roleType, GodBLL.roleData[roleIndex2].level);
            GodBLL.publicData.JinBi_Cut(iMoney0);
            GodBLL.ins.anchorRT.DrawJinBi();

            PopupLabelBLL.ShowLabel(Vector3.zero, ConstValue.strRoleLevelupText[roleType], Color.green);
            //升级
            GodBLL.roleData[roleIndex2].level++;
            // Save persists the new level before the panel text is redrawn from it.
            GodBLL.roleData[roleIndex2].Save();
            ShowRightText();
            dradevan.Tools.ConstTools.NewPrefab_Effect(
                Enum_Effect_DanMu_UI.Eff_DanMu_sjcg.ToString(), transform);
        }
        else if (str.Equals("BUY"))
        {
            // The "BUY" route raises the level without charging gold.
            int roleIndex2 = (int)(GodBLL.roleType);
            GodBLL.roleData[roleIndex2].level++;
            GodBLL.roleData[roleIndex2].Save();
            ShowRightText();
            dradevan.Tools.ConstTools.NewPrefab_Effect(
                Enum_Effect_DanMu_UI.Eff_DanMu_sjcg.ToString(), transform);
        }
    }

    /// <summary>
    /// 付费一键满级斗士
    /// </summary>
    private void LevelMaxHero(List<object> nothing)
    {
        //付钱后升级
        PayALL.OnCallBack = new PayALL.CallBack(PayForLevelMax);
        // Takes over PayALL.OnCallBack so this panel receives the next payment result. The level
        // is raised only when PayForLevelMax sees PaySuccess; the list argument is ignored.
        PayALL.Pay(SomeCode.Enum_PayCodeType.冲客满级);
    }
    private void PayForLevelMax(List<object> nothing, Enum_PayResult result)
    {
        if (result == Enum_PayResult.PaySuccess)
        {
            LevelMaxHero();
        }
    }

    private void LevelMaxHero()
    {
        int roleIndex2 = (int)(GodBLL.roleType);
        // Sets level 5, the value ShowRightText and Set_LevelupTanHao treat as full, and not
        // levelMax.
        GodBLL.roleData[roleIndex2].level = 5;
        GodBLL.roleData[roleIndex2].Save();
        ShowRightText();
        dradevan.Tools.ConstTools.NewPrefab_Effect(
            Enum_Effect_DanMu_UI.Eff_DanMu_sjcg.ToString(), transform);
    }
    #endregion

    public UILabel strLabel1;
    public UILabel strLabel2;
    public UILabel strLabel3;
    public GameObject objLevelupButton;
    public GameObject objLevelupTanHao;
    public GameObject objMaxLevelHide;
    public GameObject objMaxLevelShow;
    public Camera cCamera;
    private SomeCode.Enum_PayCodeType ID_SomeCode = SomeCode.Enum_PayCodeType.能量瓶;
    private SomeCode.Enum_PayCodeType ID_androidPay = SomeCode.Enum_PayCodeType.能量瓶;
    /// <summary>
    /// Text of the last attribute popup built by Act_Success.
    /// </summary>
    private string str_ShuXing_Add = string.Empty;

    private void ShowRightText()
    {
        int roleType = GodBLL.GetTypeName(GodBLL.roleType);
        int RoleLevel = GodBLL.roleData[(int)(GodBLL.roleType)].level;

        string strCurr = "Lv." + RoleLevel.ToString() + "\n";
        // strRoleText is indexed by level minus one, so level must be at least 1. Level 3 shows
        // column 2 as current and column 3 as next.
        strCurr += ConstValue.strRoleText[roleType, RoleLevel - 1];

        strLabel1.text = strCurr;

        if (RoleLevel < 5)
        {
            objLevelupButton.SetActive(true);
            objMaxLevelHide.SetActive(true);
            objMaxLevelShow.SetActive(false);

            string strNext = ConstValue.strRoleText[roleType, RoleLevel];
            strLabel2.text = strNext;

            // The cost shown is the cost for the current level, the same value LevelUpHero
            // charges.
            int iMoney = GodBLL.publicData.LvevlUpJinBi(roleType, RoleLevel);

            string iMoneyStr = iMoney.ToString();
            strLabel3.text = iMoneyStr;

        }
        else
        {
            objLevelupButton.SetActive(false);
            objMaxLevelHide.SetActive(false);
            objMaxLevelShow.SetActive(true);
        }
    }
    /// <summary>
    /// 设置升级的 叹号
    /// </summary>
    public void Set_LevelupTanHao()
    {
        int iRoleIndex = (int)(GodBLL.roleType);
        int roleType = GodBLL.GetTypeName(GodBLL.roleType);
        int RoleLevel = GodBLL.roleData[iRoleIndex].level;

        // The null check lets this component work on screens without a level-up marker.
        if (objLevelupTanHao != null)
        {
            if (RoleLevel < 5)
            {
                // The marker shows when the role is below 5 and gold covers the cost: 500 gold
                // against a cost of 400 shows it.
                int iMoney = GodBLL.publicData.LvevlUpJinBi(roleType, RoleLevel);
                if (GodBLL.publicData.attrJinBi >= iMoney)
                {
                    objLevelupTanHao.SetActive(true);
                }
                else
                {
                    objLevelupTanHao.SetActive(false);
                }
            }
            else
            {
                objLevelupTanHao.SetActive(false);
            }
        }
    }

    private void JumpHero_UP()
    {

        // Returns to view1 without redrawing nodeCurr, unlike InitView_new.
        view1.SetActive(true);
        view2.SetActive(false);
    }

    private void OnDestroy()
    {
    }

    #region 调试用的
    public void Click_OneKeyFull()
    {
        ClickLevelUpMax();
    }
    public void Click_LevelUp()
    {
        // The tutorial step advances here and again at the end of the method, so a click that
        // passes every check advances two steps; the JudgeLevel early return advances only one.
        if (TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }
        // nodeCurr must have been set by OpenView2, or this throws.
        if (!nodeCurr.JudgeLevel())
        {
            Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo_Close, "装备等级不能高过该斗士等级\n是否前去升级角色", ClickLevelUpMax, JumpHero_UP);
            MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.None, "一键满级", "升级角色");
            return;
        }
        int money = GodBLL.publicData.attrJinBi;
        if (money < nodeCurr.money)
        {
            Transform msgTrans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK_Close, Text.textPublic[7] + "是否直接升到满级", ClickLevelUpMax);
            MessageBox.SetMessageBox(msgTrans, MessageBox.Enum_ButtonFlash.None, "确定");
        }
        else
        {
            // Gold is cut through JinBi_Cut, and the level is raised only when that call reports
            // success.
            if (GodBLL.publicData.JinBi_Cut(nodeCurr.money))
            {
                Set_TanHao();
                GodBLL.ins.anchorRT.DrawJinBi();
                Act_Success(false);
            }
        }
        if (TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }
    }

    /// <summary>
    /// 升级成功后，动画特效等表现
    /// </summary>
    private void Act_Success(bool isFull)
    {
        dradevan.Tools.ConstTools.NewPrefab_Effect(
            Enum_Effect_DanMu_UI.Eff_DanMu_sjcg.ToString(), transform);

        // The level must be raised before the popups, because AddLevelArr and AddLevelArrFull set
        // nodeCurr.level and level_old, which the popups read.
        if (isFull)
        {
            AddLevelArrFull(nodeCurr.typeLine);
            str_ShuXing_Add = "获取数据失败";
            // One popup per level gained, from level_old up to 4. With level_old 2, i is 2, 3 and
            // 4, reading data indices 1, 2 and 3.
            for (int i = level_old; i < 5; i++)
            {
                str_ShuXing_Add = GodBLL.publicData.GetWeaponData(nodeCurr.ID, i - 1, 6);
                PopupLabelBLL.ShowLabel(Vector3.zero, str_ShuXing_Add, Color.green);
            }
        }
        else
        {
            AddLevelArr(nodeCurr.typeLine);
            str_ShuXing_Add = "获取数据失败";
            // After AddLevelArr, the new level minus one selects the data row: going from 2 to 3
            // reads index 2.
            str_ShuXing_Add = GodBLL.publicData.GetWeaponData(nodeCurr.ID, nodeCurr.level - 1, 6);
            PopupLabelBLL.ShowLabel(Vector3.zero, str_ShuXing_Add, Color.green);
        }
        Set_TanHao();
        // The AddLevel methods end in OpenView2, which shows view2; this call returns to view1
        // with the node redrawn.
        InitView_new();
    }

    public void ClickLevelUpMax()
    {
    }

    private void CallPayCallBack_Up_1(List<object> list, Enum_PayResult result)
    {
        // Payment handler for a single equipment level; success runs the one-level effects.
        if (result == Enum_PayResult.PaySuccess)
        {
            Act_Success(false);
        }
        else
        {
            Debug.Log("----------------购买失败");
        }
    }

    private void CallPayCallBack_Up(List<object> list, Enum_PayResult result)
    {
        // Payment handler for full equipment level; success runs the full-level effects.
        if (result == Enum_PayResult.PaySuccess)
        {
            Act_Success(true);
        }
        else
        {
            Debug.Log("----------------购买失败");
        }
    }

    /// <summary>
    /// 升级完成后，加属性 更换级数 
    /// </summary>
    /// <param name="typeLine"></param>
    private void AddLevelArr(int typeLine)
    {
        // typeLine picks which roleData level field rises: 1 levelWeapon, 2 levelCamail, 3
        // levelShoes. No upper bound is checked here. Any other value changes no level but is
        // still counted below.
        switch (typeLine)
        {
            case 1:
                roleData.levelWeapon++;
                if (nodeCurr != null)
                {
                    nodeCurr.level = roleData.levelWeapon;
                    nodeCurr.DrawShuXing_Money();
                    OpenView2(nodeCurr);
                }
                break;
            case 2:
                roleData.levelCamail++;
                if (nodeCurr != null)
                {
                    nodeCurr.level = roleData.levelCamail;
                    nodeCurr.DrawShuXing_Money();
                    OpenView2(nodeCurr);
                }
                break;
            case 3:
                roleData.levelShoes++;
                if (nodeCurr != null)
                {
                    nodeCurr.level = roleData.levelShoes;
                    nodeCurr.DrawShuXing_Money();
                    OpenView2(nodeCurr);
                }
                break;
            default:
                break;
        }
        GodBLL.missionData.AddOtherCount(CollectData.Enum_CountType.EquipmentUpdateTime, 1);
        // Stores roleData back at the current role's slot in GodBLL.roleData.
        GodBLL.roleData[(int)(GodBLL.roleType)] = roleData;
    }

    private void AddLevelArrFull(int typeLine)
    {
        // Unlike AddLevelArr, every branch uses nodeCurr without a null check. level_old is
        // recorded before the node's level changes.
        switch (typeLine)
        {
            case 1:
                roleData.levelWeapon = roleData.iLevelWeaponMax;
                level_old = nodeCurr.level;
                nodeCurr.level = roleData.levelWeapon;
                nodeCurr.DrawShuXing_Money();
                OpenView2(nodeCurr);
                break;
            case 2:
                roleData.levelCamail = roleData.iLevelCamailMax;
                level_old = nodeCurr.level;
                nodeCurr.level = roleData.levelCamail;
                nodeCurr.DrawShuXing_Money();
                OpenView2(nodeCurr);
                break;
            case 3:
                roleData.levelShoes = roleData.iLevelShoesMax;
                level_old = nodeCurr.level;
                nodeCurr.level = roleData.levelShoes;
                nodeCurr.DrawShuXing_Money();
                OpenView2(nodeCurr);
                break;
            default:
                break;
        }
        // Counts the levels gained toward 5: an old level of 2 adds 3 equipment updates.
        GodBLL.missionData.AddOtherCount(CollectData.Enum_CountType.EquipmentUpdateTime, 5 - level_old);
        GodBLL.roleData[(int)(GodBLL.roleType)] = roleData;
    }

    #endregion
}
