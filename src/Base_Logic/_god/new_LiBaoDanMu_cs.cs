/*
 * Drives the KaiJu start-of-run boost icon. InitDataIconNum spawns a UI effect and picks the
 * largest KaiJu item the player owns, checking 500, then 200, then 100. It shows that item's count
 * and sprite, and hides the icon after five seconds. ClickIcon either spends one of the selected
 * item to start the boost or, when nothing is selected, opens a gift pack offer and pauses the
 * game. The offer's callbacks resume the run, and the accept path starts a 200 boost through
 * ClickIcon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dradevan.Item;
using dradevan.Tools;
public class ChongCi_CS : MonoBehaviour
{

    public UILabel labelNum;
    public UILabel labelShuoMing;
    public UISprite spriteIcon;

    /// <summary>
    /// Boost distance selected for the next click; 0 means no item is selected, so a click opens
    /// the offer instead.
    /// </summary>
    int chongci_Mi = 0;
    string[] iconName = { "KaiJu100", "KaiJu200", "KaiJu500" };

    dradevan.Item.Enum_ItemID ItemID = dradevan.Item.Enum_ItemID.KaiJu500;
    //开始
    void Start()
    {
    }

    public void InitDataIconNum()
    {
        GameObject objEff = dradevan.Tools.ConstTools.NewPrefab_Effect("Eff_UI_Chongci500", this.transform);

        int iCount100 = GodBLL.publicData.GetItemNum(Enum_ItemID.KaiJu100);
        int iCount200 = GodBLL.publicData.GetItemNum(Enum_ItemID.KaiJu200);
        int iCount500 = GodBLL.publicData.GetItemNum(Enum_ItemID.KaiJu500);
        string strName = string.Empty;
        //清理默认冲刺码
        chongci_Mi = 0;
        // Example: counts of 0, 3 and 5 for 500, 200 and 100 take the 200 branch, giving label 3,
        // sprite KaiJu200 and chongci_Mi 200. With none owned, chongci_Mi stays 0.
        if (iCount500 > 0)
        {
            labelNum.text = iCount500 + string.Empty;
            strName = iconName[2];
            chongci_Mi = 500;
            ItemID = Enum_ItemID.KaiJu500;
            labelShuoMing.text = "开局冲刺500米";
        }
        else if (iCount200 > 0)
        {
            labelNum.text = iCount200 + string.Empty;
            strName = iconName[1];
            chongci_Mi = 200;
            ItemID = Enum_ItemID.KaiJu200;
            labelShuoMing.text = "开局冲刺200米";
        }
        else if (iCount100 > 0)
        {
            labelNum.text = iCount100 + string.Empty;
            strName = iconName[0];
            chongci_Mi = 100;
            ItemID = Enum_ItemID.KaiJu100;
            labelShuoMing.text = "开局冲刺100米";
        }
        else
        {
            labelNum.text = "0";
            strName = iconName[0];
            chongci_Mi = 0;
            ItemID = Enum_ItemID.KaiJu100;
            labelShuoMing.text = "开局冲刺100米";
        }
        spriteIcon.spriteName = strName;
        StartCoroutine(DelayDestroy());
    }

    public void ClickIcon()
    {
        if (chongci_Mi > 0)
        {
            GameMainBLL.ins.uiRootBLL.iType_chongci = chongci_Mi;
            //飞机冲刺,减速时间
            PlayerManager.ins.ChargeRunning_StartGame(chongci_Mi);

            // Zeroed before spending so a repeated click cannot use a second item.
            chongci_Mi = 0;
            //使用道具自动减1;
            GodBLL.publicData.ChangeItemNum(ItemID, -1);
            CountTools.UM_UseItem(ItemID, 1, 0);
            // The shown count is decremented from the label text itself, not reread from the item
            // data.
            labelNum.text = ((int.Parse(labelNum.text) - 1).ToString());

            Hide();
        }
        else
        {
            new_LiBaoView_CS objView = GodBLL.publicData.Click_LiBao_Push_2(Read_Data_33.Enum_ID_LiBao.冲关大礼包);

            // If no offer view is returned, the click has no effect.
            if (objView != null)
            {
                GodBLL.gameState = Enum_GameState.Game_UI_Pause;
                //暂停时间之类的
                GameMainBLL.ins.PauseForced(false);
                objView.event_Key_Left = OnCallBack_From_LiBao_Canle;
                objView.event_Key_Right = OnCallBack_From_LiBao;
            }

        }


    }
    /// <summary>
    /// 开局，冲刺逻辑处理
    /// </summary>
    /// <param name="iValue"></param>
    public void Gaming_ChongCi(int iValue)
    {
        GameMainBLL.ins.uiRootBLL.iType_chongci = iValue;
        //飞机冲刺,减速时间
        PlayerManager.ins.ChargeRunning_StartGame(iValue);
    }


    private void OnCallBack_From_LiBao_Canle()
    {

        GodBLL.gameState = Enum_GameState.Game_Running;
        GodBLL.isGameStartView = false;
        //游戏开始
        GameMainBLL.ins.JumpDaoJiShi();
    }

    private void OnCallBack_From_LiBao()
    {
        GodBLL.gameState = Enum_GameState.Game_Running;
        GodBLL.isGameStartView = false;
        //游戏开始
        GameMainBLL.ins.JumpDaoJiShi();

        // Selecting KaiJu200 and calling ClickIcon sends the accept path through the normal spend
        // route, which removes one KaiJu200 from the item data.
        chongci_Mi = 200;
        ItemID = dradevan.Item.Enum_ItemID.KaiJu200;
        ClickIcon();
    }

    private void OnCallBack_From_ShangCheng()
    {
        GodBLL.isGameStartView = false;
        //游戏开始
        GameMainBLL.ins.JumpDaoJiShi();


        chongci_Mi = 100;
        ClickIcon();
    }
    private void OnCallBack(List<object> list, Enum_PayResult result)
    {
        if (result == Enum_PayResult.Success)
        {
            ItemID = dradevan.Item.Enum_ItemID.KaiJu100;
            // On success, ConstValue.numGroup KaiJu100 items are added before ClickIcon spends one
            // of them.
            GodBLL.publicData.ChangeItemNum(ItemID, ConstValue.numGroup);
            GodBLL.isGameStartView = false;
            //游戏开始
            GameMainBLL.ins.JumpDaoJiShi();


            chongci_Mi = 100;
            ClickIcon();
        }
        else
        {
            dradevan.Tools.Debug.Log("----------------购买失败");
        }
    }
    IEnumerator DelayDestroy()
    {
        // Five seconds after setup the icon hides itself if it has not been hidden already.
        yield return new WaitForSeconds(5.0f);
        Hide();
    }

    void Hide()
    {
        if (gameObject != null)
        {
            // Hiding also clears the selected distance.
            chongci_Mi = 0;
            gameObject.SetActive(false);
            StopCoroutine("DelayDestroy");
        }
    }
}
