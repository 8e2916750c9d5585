/*
 * Exercises the achievement, mission, character, weapon and activity screens by clicking along
 * scene paths and comparing coins, levels and saved state before and after each action. Open
 * combines the menu click with three frames, so the opened screen's children can be looked up.
 * Most tests first try an action with 0 coins or unmet progress, assert the popup text and
 * unchanged state, and then grant coins or progress and repeat. The character test also crosses
 * into the weapon screen and restarts, to show that both screens read one saved level.
 */
using UnityEngine;
using Xunit;
using dradevan.Tools;

// 主菜单点进去的界面: 成就, 日常/主线任务, 冲客, 装备升级, 转盘, 活动, 起名
public class ScreenTestsB : TestScene
{
    /// <summary>
    /// The three frames after the click let the screen finish building before tests search its
    /// children.
    /// </summary>
    void Open(string handler) { Cmd("click " + strMenu + handler); Frames(3); }

    [Fact]
    public void AchievementRewardIsClaimedOnlyWhenFinished()
    {
        ToMainMenu();
        Open("ClickChengJiu");
        string strRoot = "GodBLL/UI/ChengJiuUiRoot_33/";
        // Row 0000 is the first achievement; with nothing finished, one-key claim pays nothing and
        // coins stay 0.
        Assert.Equal("初次签到", GameObject.Find(strRoot + "objGrid/0000").GetComponent<AchieveLine>().label_text.text);
        Cmd("click " + strRoot + "OneKeyGet");
        Assert.Equal("没有成就可领取", Message());
        Assert.Equal(0, GodBLL.publicData.attrJinBi);

        GodBLL.missionData.AddOtherCount(CollectData.Enum_CountType.SignInNum); // 签到一次
        // Closing and reopening the screen makes row 0000 reflect the new sign-in count, so its
        // claim button works.
        Cmd("click " + strRoot + "ClickX");
        Open("ClickChengJiu");
        Cmd("click " + strRoot + "objGrid/0000/button1/ClickGetAchieve");
        // The claim pays 500 coins and 10 achievement points and marks entry 0 as claimed.
        Assert.Equal(500, GodBLL.publicData.attrJinBi);
        Assert.Equal(10, GodBLL.publicData.attrChengJiu);
        Assert.Equal(MissionCondition.Enum_ChengJiuState.YiLingQu, GodBLL.missionData.listChengJiu[0].enumChengJiuState);
    }

    [Fact]
    public void DailyMissionSkipCostsCoinsAndIsRefusedWithoutThem()
    {
        ToMainMenu();
        Open("ClickMissionView");
        string strNode = "GodBLL/UI/MissionView_33/objParent/Mission_UI_Node_33_0/";
        // The mission name is read from the node that owns objKey2, the parent of the skip button.
        Assert.Equal("跳跃", GameObject.Find(strNode + "objKey2").transform.parent.GetComponent<MissionNode_New>().label_name.text);
        Cmd("click " + strNode + "objKey2/ClickOver_SDK");
        Assert.Contains("金币不足", Message());
        // The order index stays 0, so the first daily mission has not advanced.
        Assert.Equal(0, GodBLL.missionData.index_mission_order[0]);

        GodBLL.publicData.JinBi_Add(100);
        Cmd("click " + strNode + "objKey2/ClickOver_SDK");
        Assert.Equal(200, GodBLL.publicData.attrJinBi); // 100 跳过, 奖励 200
        Assert.Equal(1, GodBLL.missionData.index_mission_order[0]);
        // After the skip, slot 0 holds a different mission.
        Assert.NotEqual("跳跃", GodBLL.missionData.arrCurrentMissionData[0].strName);
    }

    [Fact]
    public void MainLineMissionPaysOnceDoneAndMovesOn()
    {
        ToMainMenu();
        Open("ClickMissionView");
        MissionView_New view = Object.FindObjectOfType<MissionView_New>();
        Assert.Equal("寻宝新手", view.label_name.text);
        // The completion button stays hidden until the main-line condition is met.
        Assert.False(view.objKey_over.activeSelf);

        GodBLL.ins.Save_XunBao_Model(); // 进了一次寻宝关卡
        // Leaving with ClickMain and reopening makes the view check the condition again.
        Cmd("click GodBLL/UI/MissionView_33/ClickMain");
        Open("ClickMissionView");
        // The view is looked up again after reopening, and its label is checked for the next
        // main-line mission.
        view = Object.FindObjectOfType<MissionView_New>();
        Cmd("click GodBLL/UI/MissionView_33/objKey_over/ClickOver");
        Assert.Equal(500, GodBLL.publicData.attrJinBi);
        // index_Mission_Main moves from 0 to 1, which also gives the view its new name.
        Assert.Equal(1, GodBLL.publicData.index_Mission_Main);
        Assert.Equal("寻宝达人", view.label_name.text);
    }

    [Fact]
    public void CharacterIsUpgradedWithCoinsAndLockedOnesAreNotSelected()
    {
        ToMainMenu();
        Open("ClickJueSe");
        string strRoot = "GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/";
        // The level of form 0 is the baseline; the first upgrade with 0 coins must leave it
        // unchanged.
        int iLevel = GodBLL.NSNS_formData[0].level;
        Cmd("click " + strRoot + "bnLevelUp/ClickLevelUp");
        Assert.Contains("金钱不足", Message());
        Assert.Equal(iLevel, GodBLL.NSNS_formData[0].level);

        GodBLL.publicData.JinBi_Add(5000);
        Cmd("click " + strRoot + "bnLevelUp/ClickLevelUp");
        Assert.Equal(iLevel + 1, GodBLL.NSNS_formData[0].level);
        // Coins below 5000 show that the upgrade charged something, without fixing an exact price.
        Assert.True(GodBLL.publicData.attrJinBi < 5000);

        // Selecting a character that is still locked leaves formType_NSNS at EnumLength, the value
        // it holds while none is chosen.
        Cmd("click " + strRoot + "Click_XZ");
        Assert.Contains("没有解锁", Message());
        Assert.Equal(RoleData.NSNS_FormType.EnumLength, GodBLL.formType_NSNS);

        // 同一个角色 (一组存档键) 一个等级: 装备界面上也是 2 级, 在那里升到 3 级; 重新启动后两个界面都是 3 级
        Cmd("click GodBLL/God/MessageBox001/ClickButtonClose");     // 关掉 "金钱不足" 和 "没有解锁"
        Cmd("click GodBLL/God/MessageBox002/ClickButtonClose");
        HuaZhuangJianRoot.ClickBack_Teach = null;     // 进程里的静态 (别的测试第一次过第一关时设下)
        Cmd("click " + strRoot + "ClickBack");
        Open("ClickZhuangBei");
        // The weapon screen shows the level 2 just reached on the character screen.
        Assert.StartsWith("Lv.2", Object.FindObjectOfType<WeaponRoot>().strLabel1.text);
        Cmd("click " + strMenu + "objOtherParent/WeaponRoot_New_2/ClickLevelUp");
        Cmd("click GodBLL/God/MessageBox001/ClickButtonNo"); // 升级
        Restart();
        ToMainMenu();
        Open("ClickJueSe");
        // After restart, the character screen's sprite in the screen dump carries level 3.
        Assert.Contains("uSprite0 [3_e]", Cmd("screen"));
        Cmd("click " + strRoot + "ClickBack");
        Open("ClickZhuangBei");
        Assert.StartsWith("Lv.3", Object.FindObjectOfType<WeaponRoot>().strLabel1.text);
    }

    // 购买走商店: 商店不付钱, 什么也不给
    [Fact]
    public void CharacterPurchaseIsRefusedByTheStore()
    {
        ToMainMenu();
        Open("ClickJueSe");
        // Buy-all and fill-all both go through the store. With no payment, the level stays 1, no
        // unlock key is written and no character is selected.
        Cmd("click GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/Click_OneKey_Buy");
        Cmd("click GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/ClickOneKeyFull");
        Assert.Equal(1, GodBLL.NSNS_formData[0].level);
        Assert.False(PlayerPrefs.HasKey("Unlock_" + RoleData.NSNS_FormType.Nvchongke));
        Assert.Equal(RoleData.NSNS_FormType.EnumLength, GodBLL.formType_NSNS);
    }

    [Fact]
    public void WeaponUpgradeNeedsAHigherHeroLevel()
    {
        ToMainMenu();
        Open("ClickZhuangBei");
        string strRoot = strMenu + "objOtherParent/WeaponRoot_New_2/";
        // The role data for the current roleType is kept so its weapon level can be checked after
        // the refused upgrade.
        RoleData data = GodBLL.roleData[(int)GodBLL.roleType];
        Cmd("click " + strRoot + "objParent/weapon Icon/ClickIcon");
        Cmd("click " + strRoot + "Click_LevelUp");
        Assert.Contains("不能高过该斗士等级", Message());
        Assert.Equal(1, data.levelWeapon);
    }

    [Fact]
    public void ActivityRewardWaitsForAPurchase()
    {
        ToMainMenu();
        Open("ClickActive");
        Active_UI_Node node = Object.FindObjectOfType<Active_UI_Node>();
        Assert.Equal("累计充值", node.label_biaoti.text);
        // The claim button stays hidden with no purchase made; clicking it by path anyway still
        // leaves exactly one activity record.
        Assert.False(node.objKey_lingqu.activeSelf);
        Cmd("click GodBLL/UI/ActiveModel/objParent/104/objKey_lingqu/ClickLingQu");
        Assert.Single(GodBLL.publicData.List_Active_Data);
    }
}
