/*
 * Fills one shop row for a gift pack or a single item and handles buying it. initData_33 sets up a
 * gift-pack row from a DaoJu_Node_33. It lists the pack's contents and coin amount, and covers the
 * row if the pack was already bought. initData_33_Once sets up a single item that is sold in
 * groups. Both store the node and a pay code in fields that ClickBuyOnce reads later, so one of
 * them must run before the buy button is clicked. Packs (iType 3) go to a gift payment whose
 * callback grants every entry; other items go to a plain payment that adds numGroup units and
 * redraws the owned count.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;
using dradevan.Item;

/// <summary>
/// MonoBehaviour for one shop row; most public fields are scene references assigned in the
/// inspector.
/// </summary>
public class DaoJuLine : MonoBehaviour {
    public UILabel label_key1;
    public UILabel label_key2;
    public UILabel label_key2_allMoney;
    
    public UILabel label_shuoming0;
    public UILabel label_shuoming01;
    public UILabel label_shuoming1;
    public UILabel label_shuoming2;
    public UILabel label_shuoming3;
    public UILabel label_shuoming4;

    public GameObject objIcon;
    public GameObject objDaoJuUiRoot;
    /// <summary>
    /// 道具下标
    /// </summary>
    public int indexLine;

    public GameObject SpriteKeyFull;
    public DaoJuUiRoot dj;
    public UISprite spriteIcon;
    public UISprite spriteIconbg;
    public UILabel labelNum;
    public GameObject objShuoMing;
    public int id;
    public int numDaoJu;
    public int numGroup;
    public LiBaoNode node_LiBao;
    public int money;
    public float timeDelay;
    public string nameDaoJu;
    public GameObject objKey;
    public GameObject objLevelUp;
    public GameObject objManJi;
    public GameObject objLevelUp2;
    public GameObject objManJi2;
    public GameObject objLevelUp2_label1;
    public GameObject objLevelUp2_label2;

    public bool isRMB_buy = false;
    public GameObject objKey2;
    public UILabel labelKey2;

    /// <summary>
    /// Pay code chosen by the init methods and passed to PayALL when buying; it keeps its default
    /// value until an init method runs.
    /// </summary>
    private SomeCode.Enum_PayCodeType ID_SomeCode;

    public GameObject objTanHao;

    /// <summary>
    /// Suffix added to the item id to build the PlayerPrefs key that records a one-time purchase,
    /// e.g. id 30008 gives "30008_buy".
    /// </summary>
    readonly string keyBuy = "_buy";

    /// <summary>
    /// Set by either init method and read by ClickBuyOnce, DrawCurrHaveNum_33 and both payment
    /// callbacks, so those need an init call first.
    /// </summary>
    private DaoJu_Node_33 node33;
    public SpriteToLabel spriteToLabel;

    public UISprite spriteName;
    public NumToSprite_CS numToSprite_CS_jinbi;
    public UISprite[] spriteIconItem;
    public UISprite[] spriteIconItem_bg;
    public NumToSprite_CS[] numToSprite_CS;
    public UILabel[] label_Item_text;
    public GameObject[] objData;
    public GameObject[] objX_Num;

    public GameObject objParent;
    public int levelCurr = 1;//当前道具等级--从1开始
    public GameObject objZheDang;

    void Start () {
	
	}

    //道具33_点开界面调用----节日礼包
    public void initData_33(DaoJu_Node_33 node33)
    {
        // The purchased cover is hidden first and shown again at the end only if the stored flag
        // says this pack was bought.
        objZheDang.SetActive(false);
        this.node33 = node33;
        this.labelNum.gameObject.SetActive(false);
        this.label_shuoming2.gameObject.SetActive(false);
        this.label_shuoming01.gameObject.SetActive(false);
        id = node33.itemId;
        // Pack ids must be above 30000 because id minus 30000 indexes dj.nameLiBao; e.g. 30008
        // reads entry 8.
        if (id <= 30000)
        {
            dradevan.Tools.Debug.LogError("礼包ID 错误!! " + id);
            return;
        }
        this.spriteName.spriteName = dj.nameLiBao[id - 30000];
        this.spriteIcon.spriteName = node33.iconName;
        this.spriteIconbg.spriteName = node33.iconName_bg;

        nameDaoJu = node33.textName;
        label_shuoming0.text = nameDaoJu;
        string[] shuoming = node33.text_miaoShu.Split('n');
        // Cleared first because the loop below appends to the label.
        label_shuoming1.text = string.Empty;
        if (shuoming.Length > 1)
        {
            for (int i = 0; i < shuoming.Length; i++)
            {
                if (string.IsNullOrEmpty(shuoming[i]))
                    label_shuoming1.text += "\n";
                else
                    label_shuoming1.text += shuoming[i];
            }
        }
        else
            label_shuoming1.text = node33.text_miaoShu;

        // The pay code is looked up from the pack's display name, so that name must be one the
        // SomeCode mapping knows.
        ID_SomeCode = SomeCode.StringCN_To_Enum(node33.textName);
        if (spriteToLabel != null)
        {
            SomeCode.Enum_PayCodeType type = SomeCode.StringCN_To_Enum(node33.textName);
            spriteToLabel.Set(SpriteToLabel.EnumLabelType.元购买, type,36);
            
        }

        // jinBi collects the pack's coin amount and index counts the item slots filled so far.
        int jinBi = 0;
        int index = 0;
        // Each id is parsed with int.Parse, which throws on non-numeric text. 40005 is the coin
        // entry drawn separately, 999 is a role unlock whose amount holds the role form, and
        // anything else fills a regular item slot.
        for (int i = 0; i < node33.id_libao.Length; i++)
        {
            int itemID = int.Parse(node33.id_libao[i]);
            // Coin entries take no slot, so they do not advance index.
            if (itemID == 40005)
                jinBi = node33.num_libao[i];
            else if (itemID == 999)
            {
                // For role entries the amount field is read as the role form enum value.
                int roleTemp = node33.num_libao[i];
                RoleData.NSNS_FormType formType = (RoleData.NSNS_FormType)roleTemp;
                string roleName = GodBLL.publicData.GetRoleAttr(formType, PublicData.Enum_RoleAttrIndex.Name, 0);
                // Slots are filled in order, so a pack can hold at most as many non-coin entries
                // as label_Item_text has elements, or the indexing throws.
                label_Item_text[index].text = "解锁:"+ ConstValue.strColor_green + roleName + "[-]";
                objX_Num[index].SetActive(false);
                string spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(id);
                spriteIconItem[index].spriteName = spriteName;
                spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(itemID);
                spriteIconItem_bg[index].gameObject.SetActive(false);
                index++;
            }
            else
            {
                int num = node33.num_libao[i];
                string spriteName = ((Enum_ItemID)node33.enum_libao[i]).ToString(); 
                spriteIconItem[index].spriteName = spriteName;
                numToSprite_CS[index].SetNum(num, NumToSprite_CS.Enum_NumNameType._j);
                label_Item_text[index].text = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(itemID);
                spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(itemID);
                spriteIconItem_bg[index].spriteName = spriteName;
                index++;
            }
        }

        // After the loop, index equals the number of filled slots.
        for (int i = 0; i < objData.Length; i++)//背景闪
        {
            if (index == i)
            {
                objData[i].SetActive(false);
            }
            else
            {
                GameObject objEff = dradevan.Tools.ConstTools.NewPrefab_Effect("Eff_UI_shanchengdaojubian", objData[i].transform);
                objEff.transform.localPosition = new Vector3(39, 103, 0);
            }
        }
        // With two or one filled slots the slot objects are moved; other counts keep their
        // inspector layout.
        if (index == 2)
        {
            objData[0].transform.localPosition = new Vector3(-38, -37, 0);
            objData[1].transform.localPosition = new Vector3(-38, -111, 0);
        }
        else if (index == 1)
        {
            objData[0].transform.localPosition = new Vector3(-38, -74, 0);
        }

        // The coin number is drawn only when the pack includes coins.
        if (jinBi != 0)
        {
            numToSprite_CS_jinbi.SetNum_NormalOrder_NoMake(jinBi, NumToSprite_CS.Enum_NumNameType._s);
        }
        // The flag checked here is written by LiBaoSave_33 after a successful purchase of pack
        // 30008.
        string key = id + keyBuy;
        if (PlayerPrefs.HasKey(key))
        {
            if (PlayerPrefs.GetInt(key) == 1)
            {
                objZheDang.SetActive(true);
            }
        }
        else
        {
        }
    }

    //道具33_初始化_每次刷新_一次购买
    public void initData_33_Once(DaoJu_Node_33 node33)
    {
        this.node33 = node33;
        this.labelNum.gameObject.SetActive(true);
        this.label_shuoming2.gameObject.SetActive(false);
        this.label_shuoming01.gameObject.SetActive(true);

        id = node33.itemId;
        this.spriteIcon.spriteName = node33.iconName;
        this.spriteIconbg.spriteName = node33.iconName_bg;

        nameDaoJu = node33.textName;
        label_shuoming0.text = nameDaoJu;
        label_shuoming1.text = "\n" + node33.text_miaoShu;

        // The owned count is read through enumIndex, while id is used only for the 20005 check.
        numDaoJu = GodBLL.publicData.GetItemNum((Enum_ItemID)node33.enumIndex);

        this.labelNum.text = numDaoJu.ToString();

        // Item 20005 is sold one at a time under its own pay code; every other item sells
        // ConstValue.numGroup units under the generic item pay code.
        if (id == 20005)
        {
            numGroup = 1;
            label_shuoming01.gameObject.SetActive(false);
            ID_SomeCode = SomeCode.Enum_PayCodeType.能量瓶;
        }
        else
        {
            numGroup = ConstValue.numGroup;
            label_shuoming01.text = numGroup + "个/组";
            ID_SomeCode = SomeCode.Enum_PayCodeType.购买道具;
        }
        if (spriteToLabel != null)
        {
            
            spriteToLabel.Set(SpriteToLabel.EnumLabelType.元购买, ID_SomeCode,36);
        }
    }

    //绘制当前拥有道具数量
    public void DrawCurrHaveNum_33()
    {
        // Rereads the stored count instead of adding to the label, so the label matches however
        // the count changed.
        labelNum.text = string.Empty + GodBLL.publicData.GetItemNum((Enum_ItemID)node33.enumIndex);
        // The in-game HUD is refreshed only when the main game objects exist.
        if (GameMainBLL.ins != null && GameMainBLL.ins.uiRootBLL != null)//弹幕数据刷新
        {
            GameMainBLL.ins.uiRootBLL.DrawDaoJuNum((Enum_ItemID)id);
        }       
    }

    //单次购买点击
    public void ClickBuyOnce()
    {
        dradevan.Tools.Debug.Log("单次购买-------ClickBuyOnce: " + node33.enum_name);
        // iType 3 marks a pack and pays through the gift path with LiBaoSave_33 as callback; other
        // items use CallPayCallBack_Once_33.
        if (node33.iType == 3)//礼包
        {
            PayALL.Pay_New_Give_LiBao(ID_SomeCode, LiBaoSave_33, false);
        }
        else
            PayALL.Pay_New(ID_SomeCode, CallPayCallBack_Once_33);
    }

    /// <summary>
    /// 单次购买回调
    /// </summary>
    /// <param name="list"></param>
    /// <param name="result"></param>
    void CallPayCallBack_Once_33(List<object> list, Enum_PayResult result)
    {
        if (result == Enum_PayResult.Success)
        {
            Enum_ItemID item = (Enum_ItemID)node33.enumIndex;          
            // Adds numGroup units, e.g. 1 for item 20005 or ConstValue.numGroup for others, then
            // redraws the count.
            GodBLL.publicData.ChangeItemNum(item, numGroup);
            DrawCurrHaveNum_33();
        }
        else
            dradevan.Tools.Debug.Log("----------------购买失败");
    }

    #region 道具升等事件

    /// <summary>
    /// 33_礼包
    /// </summary>
    /// <param name="list"></param>
    /// <param name="result"></param>
    private void LiBaoSave_33(List<object> list, Enum_PayResult result)
    {
        if (result == Enum_PayResult.Success)
        {
            // This loop runs over enum_libao, unlike the display loop over id_libao; num_libao
            // must have at least as many entries.
            for (int i = 0; i < node33.enum_libao.Length; i++)
            {
                int num = node33.num_libao[i];
                // A role entry unlocks the role whose form value is in num. The notice is a
                // floating label when GameRootBLL.ins is null and a mission popup otherwise.
                if (node33.enum_libao[i] == 999)
                {
                    RoleData.NSNS_FormType formType = (RoleData.NSNS_FormType)num;
                    string roleName = GodBLL.publicData.GetRoleAttr(formType, PublicData.Enum_RoleAttrIndex.Name, 0);    

                    GodBLL.ins.UnlockTheRole(formType);

                    if (GameRootBLL.ins == null)
                    {
                        PopupLabelBLL.ShowLabel(Vector3.zero, "解锁:" + roleName, Color.yellow);
                    }
                    else
                    {
                        GamePopupBLL.AddMissionFinishPopup("解锁: "+roleName, string.Empty);
                    }
                }
                else
                {
                    Enum_ItemID item = (Enum_ItemID)node33.enum_libao[i];
                    // Coins go through JinBi_Add and every other item through ChangeItemNum.
                    if (item.Equals(Enum_ItemID.XiaoJinBi))
                    {
                        GodBLL.publicData.JinBi_Add(num);
                    }
                    else
                    {
                        GodBLL.publicData.ChangeItemNum(item, num);
                    }
                }
            }
            // Only pack 30008 is flagged as bought, so only it shows the cover on the next
            // initData_33.
            if (id == 30008)
            {
                PlayerPrefs.SetInt(id + keyBuy, 1);
                PlayerPrefs.Save();
            }
            // Rebuilds the whole shop and redraws the coin display so the new counts and the cover
            // appear.
            dj.InItData();
            GodBLL.ins.anchorRT.DrawJinBi();
        }
    }

    #endregion
}
