/*
 * Shows one item in an upgrade list and upgrades it, each level lengthening how long the item
 * lasts. InitData binds a DaoJuNode_new and the row's index. That index is reported to the parent
 * DaoJuUiRoot for selection and also indexes the level tables in GodBLL.publicData. Click_Up
 * spends coins for one level or, when coins fall short, offers a paid upgrade to the top level.
 * Both paths save the level through dj.SaveID_LV, recompute duration and cost, redraw the text and
 * play the popup and effect. DaoJuNode_new holds one item's display text, cost, duration and
 * level.
 */
using UnityEngine;

public class DaoJuNode_LevelUp : MonoBehaviour {
    
    public UILabel label_shuoming0;
    public UILabel label_shuoming01;
    public UILabel label_shuoming3;
    public GameObject objIcon;
    public UISprite spriteIcon;
    public UISprite spriteIconbg;
    public GameObject objDaoJuUiRoot;
    public DaoJuUiRoot dj;
    /// <summary>
    /// 道具下标
    /// </summary>
    public int indexLine;
    public GameObject objKey;
    public GameObject objTanHao;
    public GameObject objKey_OneKey;

    public DaoJuNode_new node;
    /// <summary>
    /// Level before a paid max-out, used to count how many upgrades it granted.
    /// </summary>
    private int level_old;

    public GameObject objBg;
    public bool isSelected;

    /// <summary>
    /// Name and duration lines kept from the last description draw and shown again as popup text
    /// after an upgrade.
    /// </summary>
    private string str_PiaoZi = string.Empty;
    public GameObject objYiManJi;

    void Start()
    {

    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="index"></param>
    public void InitData(int index, DaoJuNode_new node)
    {
        this.indexLine = index;
        this.node = node;
        spriteIcon.spriteName = node.nameIcon;
        spriteIconbg.spriteName = node.nameIconBg;
        SetText();
        ShowTanHao();
    }
    public void ClickSelect()
    {
        // Selection is passed to the parent only for items below the final level that are not
        // already selected.
        if (node.levelCurr < DaoJuUiRoot.levelFinal && !isSelected)
            dj.ClickSelect(indexLine);
    }
    public void ShowTanHao()
    {
        // The exclamation mark shows when the player's coins cover the next upgrade cost; e.g. a
        // cost of 500 with 500 coins shows it.
        if (node.money <= GodBLL.publicData.attrJinBi)
        {
            objTanHao.SetActive(true);
        }
        else
        {
            objTanHao.SetActive(false);
        }
    }

    /// <summary>
    /// 绘制等级_名字
    /// </summary>
    private void Draw_name_level()
    {
        // Renders as name, current level, '/', final level and "级".
        label_shuoming0.text = node.nameDaoJu + node.levelCurr + '/' + DaoJuUiRoot.levelFinal + "级";
    }
    private void Draw_miaoshu()
    { 
        string[] str = new string[4];
        str[0] = dradevan.Tools.ConstValue.strColor_green + node.string_miaoshu + "[-]";
        str[1] = dradevan.Tools.ConstValue.strColor_white + "持续" + node.timeDelay + "秒[-]";

        // At the final level the gain and cost lines are blank, but all four lines are still
        // joined with newlines.
        if (node.levelCurr >= DaoJuUiRoot.levelFinal)
        {
            str[2] = string.Empty;
            str[3] = string.Empty;
        }
        else
        {
            str[2] = dradevan.Tools.ConstValue.strColor_white + "升1级增加[-]" + dradevan.Tools.ConstValue.strColor_green + node.timeDelay_LevelUp + "[-]" + dradevan.Tools.ConstValue.strColor_white + "秒[-]";
            str[3] = "消耗:[ffff00]" + node.money + "[-]金币";
        }
        label_shuoming3.text = str[0] + "\n"+str[1]+"\n"+str[2]+"\n"+str[3];
        str_PiaoZi = str[0] + "\n" + str[1];
    }

    /// <summary>
    /// 绘制消耗金币
    /// </summary>
    private void Draw_xiaohao_jinbi()
    {
        Draw_miaoshu();
    }

    /// <summary>
    /// 升级道具
    /// </summary>
    public void Click_Up()
    {
        // Selecting first makes the clicked row the selected one before any upgrade.
        ClickSelect();
        if (node.levelCurr >= DaoJuUiRoot.levelFinal)
        {
            MessageBox.xianShi_type = MessageBox.Enum_XianShi_Type.ButtonNone;
            string str = "道具" + dradevan.Tools.ConstValue.strColor_green + node.nameDaoJu + "[-]已满级";
            Transform transMessageBox = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, str, null, null);
            MessageBox.SetMessageBox(transMessageBox, MessageBox.Enum_ButtonFlash.None, "确定", string.Empty, "UI_anniu_05", "UI_anniu_05_2");
        }
        else if (GodBLL.publicData.JinBi_Cut(node.money))//扣除金币
        {
            
           // JinBi_Cut both checks and deducts the coins; this branch runs only when the deduction
           // succeeded.
           CountTools.UM_Buy(CountTools.Enum_BuyType.升级道具, 1, node.money);

            GodBLL.missionData.AddOtherCount(CollectData.Enum_CountType.ItemUpdateTime);
            // The level is raised before saving and before SetMoneyTime, which reads the tables at
            // the new level.
            node.levelCurr++;
            GodBLL.ins.anchorRT.DrawJinBi();
            dj.SaveID_LV(node.ID, node.levelCurr);

            //改变时间和文本

            SetMoneyTime();
            SetText();

            //播放等级增加动画飘字效果
            PiaoZi();
            //播放等级增加粒子
            LevelUpAct();

            // Reaching the final level clears this row's selection and lets the parent refresh
            // which row is selected.
            if (node.levelCurr >= DaoJuUiRoot.levelFinal)
            {
                CancleSelected();
                dj.RefreshSelected();
            }
        }
        else
        {
            // Runs when JinBi_Cut fails; the dialog's confirm button calls Click_CallBack_Full to
            // start the paid max-out.
            MessageBox.xianShi_type = MessageBox.Enum_XianShi_Type.ButtonNone;
            //一键满级
            Transform transMessageBox = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK_Close, "您的金币不足\n是否一键满级", new MessageBox.ButtonYesEvent1(Click_CallBack_Full), null);
            MessageBox.SetMessageBox(transMessageBox, MessageBox.Enum_ButtonFlash.None, "一键满级", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 绘制一条飘字
    /// </summary>
    private void PiaoZi()
    {
        PopupLabelBLL.ShowLabel(Vector3.zero, node.nameDaoJu + " 已升到" + node.levelCurr + "级", Color.green);
        PopupLabelBLL.ShowLabel(Vector3.zero, str_PiaoZi, Color.green);
    }

    /// <summary>
    /// 一键满级回调
    /// </summary>
    /// <param name="list"></param>
    /// <param name="result"></param>
    void CallBack_Full_OK(System.Collections.Generic.List<object> list, Enum_PayResult result)
    {
        if (result == Enum_PayResult.Success)
        {
            level_old = node.levelCurr;
            // The paid path sets the level straight to 5, and the mission count then adds 5 minus
            // the old level, e.g. 3 upgrades from level 2.
            node.levelCurr = 5;
            dj.SaveID_LV(node.ID, node.levelCurr);
            //改变时间和文本
            SetMoneyTime();
            SetText();
            //播放等级增加动画飘字效果
            PiaoZi();
            //播放等级增加粒子
            LevelUpAct();

            #region 刷新选中状态
            CancleSelected();
            dj.RefreshSelected();
            #endregion

            GodBLL.missionData.AddOtherCount(CollectData.Enum_CountType.ItemUpdateTime, 5 - level_old);
        }
        else
        {
            dradevan.Tools.Debug.Log("----------------一键满级  失败");
        }
    }
    /// <summary>
    /// 一键满级 点击事件
    /// </summary>
    public void Click_CallBack_Full()
    {
        PayALL.Pay_New(SomeCode.Enum_PayCodeType.道具满级, CallBack_Full_OK);
    }
    /// <summary>
    /// 设置金币消耗值和持续时间
    /// </summary>
    private void SetMoneyTime()
    {
        // Tables are indexed by indexLine and by level minus one, so levelCurr must be at least 1
        // and the row order must match list_DaoJu_ShengJi.
        node.timeDelay = GodBLL.publicData.list_DaoJu_ShengJi[indexLine].timeDelay[node.levelCurr - 1];
        // At the final level there is no next cost, so money and the exclamation marks are left
        // unchanged.
        if (node.levelCurr >= DaoJuUiRoot.levelFinal)
        {
            return;
        }
        node.money = GodBLL.publicData.list_DaoJu_ShengJi[indexLine].jinbi_up[node.levelCurr - 1];

        // The cost changed, so the parent recomputes the exclamation marks.
        dj.ShowTanHao();
    }

    /// <summary>
    /// 设置文本
    /// </summary>
    public void SetText()
    {

        // Max-level rows hide both upgrade buttons, show the maxed marker and move the description
        // label lower.
        if (node.levelCurr >= DaoJuUiRoot.levelFinal)
        {
            objKey.SetActive(false);
            objKey_OneKey.SetActive(false);
            objYiManJi.SetActive(true);

            label_shuoming0.transform.localPosition = new Vector3(-197, -65, 0);
            label_shuoming3.transform.localPosition = new Vector3(-47, 52, 0);

        }
        else
        {
            objKey.SetActive(true);
            objKey_OneKey.SetActive(true);
            objYiManJi.SetActive(false);

            label_shuoming0.transform.localPosition = new Vector3(-197, -65 , 0);
            label_shuoming3.transform.localPosition = new Vector3(-47, 98, 0);
        }
        Draw_name_level();
        Draw_miaoshu();
    }
    /// <summary>
    /// 等级提升动画效果
    /// </summary>
    private void LevelUpAct()
    {
        // The effect is parented to this row's parent transform.
        dradevan.Tools.ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_DanMu_Center_UpdateSuccessful.ToString(), transform.parent);
    }
    /// <summary>
    /// 取消道具选中状态
    /// </summary>
    private void CancleSelected()
    {
        isSelected = false;
    }
}

/// <summary>
/// levelCurr, money and timeDelay are changed in place by DaoJuNode_LevelUp after setup.
/// </summary>
public class DaoJuNode_new
{
    public int ID;
    /// <summary>
    /// 名字
    /// </summary>
    public string nameDaoJu;
    /// <summary>
    /// 图标
    /// </summary>
    public string nameIcon;
    //底板名字
    public string nameIconBg;
    /// <summary>
    /// 描述文本
    /// </summary>
    public string string_miaoshu;
    /// <summary>
    /// 钱
    /// </summary>
    public int money;
    /// <summary>
    /// 持续时间
    /// </summary>
    public float timeDelay;
    /// <summary>
    /// 当前等级
    /// </summary>
    public int levelCurr;
    /// <summary>
    /// KEY_ID and KEY_LEVEL are stored as given; nothing here reads them.
    /// </summary>
    public string KEY_ID;
    public string KEY_LEVEL;

    /// <summary>
    /// Seconds added per level, shown in the description of items below the final level.
    /// </summary>
    public float timeDelay_LevelUp;
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="nameIcon"></param>
    /// <param name="string_miaoshu"></param>
    /// <param name="money"></param>
    /// <param name="timeDelay"></param>
    /// <param name="levelCurr"></param>
    public void SetData(int id,string name, string nameIcon,string nameIconBg, string string_miaoshu, int money,float timeDelay,int levelCurr,string key_id,string key_level,float timeDelay_LevelUp)
    {
        // Copies every argument into the matching field with no checks.
        this.ID = id;
        this.nameDaoJu = name;
        this.nameIcon = nameIcon;
        this.nameIconBg = nameIconBg;
        this.string_miaoshu = string_miaoshu;
        this.money = money;
        this.timeDelay = timeDelay;
        this.levelCurr = levelCurr;
        KEY_ID = key_id;
        KEY_LEVEL = key_level;
        this.timeDelay_LevelUp = timeDelay_LevelUp;
    }
}
