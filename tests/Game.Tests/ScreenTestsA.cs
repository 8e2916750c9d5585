/*
 * Drives the main-menu screens by sending click commands along scene paths, advancing frames where
 * a screen needs time to appear, and then checks game data, saved PlayerPrefs values and which
 * scene objects exist. Some tests write PlayerPrefs before navigating, so the screen opens on that
 * saved progress. Refusal paths read the popup message and assert that coins, items and the next
 * screen are unchanged. Success paths then grant the missing coins, stars or vouchers and repeat
 * the same click.
 */
using UnityEngine;
using Xunit;
using dradevan.Tools;
using dradevan.Item;

// 主菜单点进去的界面: 剧情, 签到, 公告/客服, 设置, 选关, 无尽, 寻宝, 礼包/道具购买, 道具升级
public class ScreenTestsA : TestScene
{
    [Fact]
    public void StoryIsReadSkippedAndLeadsToStageSelect()
    {
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Frames(2);
        // The same label instance is read before and after Skip: before, it must not hold story
        // entry [0,0]; after, it must.
        UILabel label = Object.FindObjectOfType<StoryBLL>().labelText;
        Assert.NotEqual(Text.arrStory[0, 0], label.text);
        Cmd("click GodBLL/UI/StoryRoot/Skip");
        Assert.Equal(Text.arrStory[0, 0], label.text);
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Cmd("click GodBLL/UI/SelectRoleRoot_33/FirstSelectRole/ClickNext"); // 第一次先选主角
        Frames(2);
        Assert.NotNull(Object.FindObjectOfType<NSNSSelectStageRoot_Dynamic>());
        // Once the story is quit and the hero chosen, IsShowStory reports false, so the story is
        // not offered again.
        Assert.False(StoryBLL.IsShowStory());
    }

    // 签到: 第二次启动起主菜单上自己弹出, 领第一天的奖励, 明天是第二天; 今天领过了就不再给
    [Fact]
    public void DailyLoginRewardIsClaimedOncePerDay()
    {
        // Restart between the two launches keeps PlayerPrefs (the settings test below depends on
        // this), so the second Start counts as a later login.
        Start();
        Frames(100);
        Restart();
        Start();
        Frames(100);
        // Coins are read once the popup is up, so the later +500 is the claim alone.
        int iCoin = GodBLL.publicData.attrJinBi;
        Cmd("click GodBLL/UI/OneDayUiRoot_33/Get");
        Cmd("click GodBLL/God/MessageBox001/ClickButtonYes");
        Assert.Equal(iCoin + 500, GodBLL.publicData.attrJinBi);
        Assert.Equal(2, PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyLoginDays.ToString()));
        // A second Get on the same day must leave coins at iCoin + 500.
        Cmd("click GodBLL/UI/OneDayUiRoot_33/Get");
        Assert.Equal(iCoin + 500, GodBLL.publicData.attrJinBi);
    }

    [Fact]
    public void NoticeAndCustomerServiceOpenAndClose()
    {
        ToMainMenu();
        // Customer service is opened while the notice screen is up, and the two are closed in
        // reverse order.
        Cmd("click " + strMenu + "ClickGongGao");
        Cmd("click " + strMenu + "Click_KeFu");
        Frames(2);
        Assert.Contains("客服QQ", Object.FindObjectOfType<UI_KeFu_View_CS>().label_text.text);
        Cmd("click GodBLL/UI/UI_KeFu/Click_X");
        Cmd("click GodBLL/UI/HuoDong_View_UiRoot/ClickBack");
        Frames(2);
        // FindObjectOfType finds only active objects, so null means neither view is still showing.
        Assert.Null(Object.FindObjectOfType<UI_KeFu_View_CS>());
        Assert.Null(Object.FindObjectOfType<HuoDongUiRoot_CS>());
    }

    [Fact]
    public void SoundAndGraphicsSettingsAreSaved()
    {
        ToMainMenu();
        // Each click moves one setting off its default: music, sound effects, and the first phone
        // (graphics) option.
        Cmd("click " + strMenu + "ClickMusic");
        Cmd("click " + strMenu + "ClickEffect");
        Cmd("click " + strMenu + "ClickPhone1");
        // After Restart all three must come back from the save, both in the static flags and in
        // which menu buttons are active.
        Restart();
        ToMainMenu();
        Assert.False(SoundManager.soundOn);
        Assert.False(SoundManager.soundEffect);
        Assert.Equal(Enum_Quality.Low, GodBLL.quality);
        Assert.False(MainMenuBLL.ins.objMusic.activeSelf);
        Assert.True(MainMenuBLL.ins.objPhone1.activeSelf);
        Assert.False(MainMenuBLL.ins.objPhone2.activeSelf);
    }

    [Fact]
    public void ChooseAStageAndStartItLockedStageRefused()
    {
        ToStageSelect();
        // Stage 2 is refused while stage 1 is uncleared, and no start view is created.
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode1/StageNode_2");
        Assert.Contains("完成上一关卡", Message());
        Assert.Null(Object.FindObjectOfType<GameStartPauseView>());
        // Node arrays count from 0 while stages count from 1, so stage 1 sits under arrStageNode0.
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode0/StageNode_1");
        Frames(2);
        Assert.Equal(1, ConstValue.iStageIndex);
        Assert.False(ConstValue.isEndless);
        Assert.NotNull(Object.FindObjectOfType<GameStartPauseView>().OnEnterGame);
    }

    [Fact]
    public void StageNeedsStarsToUnlock()
    {
        // A saved max stage of 3 opens stage 3 by progress, so the star count is the only thing
        // that can block it.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 3);
        ToStageSelect();
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode2/StageNode_3");
        Assert.Contains("需要2个星星", Message());
        Assert.Null(Object.FindObjectOfType<GameStartPauseView>());
        // Saving 2 stars for stage 1 meets the two-star requirement, so the same click now opens
        // stage 3.
        GodBLL.ins.SavePrefab_StageStar(1, 2);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode2/StageNode_3");
        Frames(2);
        Assert.Equal(3, ConstValue.iStageIndex);
        Assert.NotNull(Object.FindObjectOfType<GameStartPauseView>());
    }

    [Fact]
    public void EndlessModeOnlyAfterStageFive()
    {
        ToStageSelect();
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/ClickWuJinMoShi");
        Assert.Contains("第五关", Message());
        Assert.Null(Object.FindObjectOfType<BigLoadingBLL>());
        // With the endless state key saved as 2, the same click is accepted: endless mode is
        // flagged, loading starts and stage select closes.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyEndlessState.ToString(), 2);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/ClickWuJinMoShi");
        Frames(1);
        Assert.True(ConstValue.isEndless);
        Assert.Equal(Enum_StageMode.无尽模式, ConstValue.enumLoadStageMode);
        Assert.NotNull(Object.FindObjectOfType<BigLoadingBLL>());
        Assert.Null(Object.FindObjectOfType<NSNSSelectStageRoot_Dynamic>());
    }

    [Fact]
    public void TreasureHuntSpendsVouchersAndKeepsItsCooldown()
    {
        // Max stage 4 is saved and 3 vouchers are granted; entering node 1001 leaves 1, so this
        // entry costs 2.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 4);
        ToStageSelect();
        GodBLL.ins.Change_PingZheng_Save(3);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/ClickXunBaoMoShi");
        Frames(1);
        Cmd("click GodBLL/UI/BaoXiangModel/objParent/1001/ClickEnter");
        Frames(1);
        Assert.Equal(1, ConstValue.iPingZhengNum);
        Assert.Equal(Enum_StageMode.寻宝模式, ConstValue.enumLoadStageMode);
        Assert.Equal("1001", ConstValue.strStageID_XunBao);
        Assert.NotNull(Object.FindObjectOfType<BigLoadingBLL>());

        // 寻宝关结束后 (结算界面记下的) 冷却: 再打开时还在冷却, 不能进入
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.XunBao_.ToString() + 1001, (int)BaoXiang_Node.Enum_CD_state.正在冷却);
        // The cooldown start is saved as the current time, so on reopening the node's label should
        // still begin with the 4-minute reading.
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.XunBao_Time_CD_.ToString() + 1001, System.DateTime.Now.ToLongTimeString());
        // Returning to stage select and reopening treasure hunt makes node 1001 read the two keys
        // just written.
        GodBLL.GoToSelectStageUI();
        Frames(1);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/ClickXunBaoMoShi");
        Frames(1);
        BaoXiang_Node node = GameObject.Find("GodBLL/UI/BaoXiangModel/objParent/1001").GetComponent<BaoXiang_Node>();
        // While cooling down, the node hides its enter button.
        Assert.False(node.objEnter.activeSelf);
        Assert.StartsWith("冷却时间:4分", node.label_3.text);
    }

    [Fact]
    public void ShopBuyingGiftPackOrItemsIsRefusedByTheStore()
    {
        ToMainMenu();
        Cmd("click " + strMenu + "ClickLiBaoShangCheng");
        Frames(2);
        // Coins and revive count are recorded before any purchase, so the end can show that
        // nothing was granted.
        int iCoin = GodBLL.publicData.attrJinBi, iRevive = GodBLL.publicData.GetItemNum(Enum_ItemID.Revive);
        string[] arrPrice = { "3", "6", "5", "18", "4", "4", "4", "4" };    // 4 个礼包 (冲关, 挑战, 碎片, 理工男) 各有价钱, 4 个出售的道具
        // The count of lines must match the price table, so an extra or absent line fails before
        // any price is compared.
        Assert.Equal(arrPrice.Length, Object.FindObjectsOfType<DaoJuLine>().Length);
        for (int i = 0; i < arrPrice.Length; i++)
        {
            string strLine = "GodBLL/UI/DaoJuUiRoot_33/objParent2/daoju_" + i + "/";
            Assert.Equal(arrPrice[i] + "元购买", GameObject.Find(strLine + "spriteToLabel").GetComponent<UILabel>().text);
            // Each line's one-time buy is clicked; since the store does not pay, none of them
            // changes coins or revives.
            Cmd("click " + strLine + "ClickBuyOnce");
        }
        Assert.Equal(iCoin, GodBLL.publicData.attrJinBi);
        Assert.Equal(iRevive, GodBLL.publicData.GetItemNum(Enum_ItemID.Revive));
    }

    [Fact]
    public void ItemUpgradeCostsCoinsTooFewCoinsRefused()
    {
        ToMainMenu();
        Cmd("click " + strMenu + "ClickDaoJu");
        Frames(2);
        // The first upgrade node found is used. It starts at level 1, and the first Click_Up fails
        // because coins start at 0.
        DaoJuNode_LevelUp node = Object.FindObjectsOfType<DaoJuNode_LevelUp>()[0];
        string strUp = "click GodBLL/UI/DaoJuUiRoot_33_LieBiao/objParent2/" + node.name + "/Click_Up";
        Cmd(strUp);
        Assert.Contains("金币不足", Message());
        Assert.Equal(1, node.node.levelCurr);
        // Granting exactly the upgrade price means a successful upgrade leaves 0 coins.
        GodBLL.publicData.JinBi_Add(node.node.money);
        // The description and the time delay are read at level 1. This lets the shown gain be
        // compared with the real one; for example, a delay going from 5 to 6 must appear as 1.
        string strLine = node.label_shuoming3.text;
        float fTime = node.node.timeDelay;
        Cmd(strUp);
        Assert.Equal(2, node.node.levelCurr);
        Assert.Equal(0, GodBLL.publicData.attrJinBi);
        Assert.Contains("升1级增加[-][00ff00]" + (node.node.timeDelay - fTime) + "[-]", strLine);    // 说的是升级真加的秒数
    }

    // 旧版本的存档: 装过的标记在, 后加的道具没存升级等级: 主菜单 (道具的感叹号) 和道具升级照常, 都是 1 级
    [Fact]
    public void AnOlderSaveWithoutTheItemLevelsShowsTheMenuAndTheUpgrades()
    {
        // The strKey marker is written with HAVE, but no item level keys are written.
        PlayerPrefs.SetString(ConstValue.strKey, "HAVE");
        // Loading the menu and the item screen runs inside WithoutExceptions, so any error on that
        // path fails the test.
        WithoutExceptions(() => { ToMainMenu(); Cmd("click " + strMenu + "ClickDaoJu"); Frames(2); });
        // There must be one upgrade node per entry in list_DaoJu_ShengJi, and each must read level
        // 1.
        Assert.Equal(GodBLL.publicData.list_DaoJu_ShengJi.Count, Object.FindObjectsOfType<DaoJuNode_LevelUp>().Length);
        Assert.All(Object.FindObjectsOfType<DaoJuNode_LevelUp>(), n => Assert.Equal(1, n.node.levelCurr));
    }
}
