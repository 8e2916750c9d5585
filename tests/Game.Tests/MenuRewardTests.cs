/*
 * Drives the menu and reward screens through the shared TestScene helpers. Each test clicks UI
 * objects by path with Cmd and steps frames with Frames. It then checks PlayerPrefs values, the
 * player's public data or the text on visible labels. Several tests call Restart and then Start or
 * ToMainMenu, so the assertions that follow read back what the earlier session saved rather than
 * what it held in memory. Whether the shop pays is set through the static Store.bPay, which one
 * test turns on only around a single purchase click.
 */
using UnityEngine;
using Xunit;
using dradevan.Tools;
using dradevan.Item;

// 菜单和奖励: 签到给的转盘次数, 活动剩余时间, 礼包推送和付费礼包, 装备升级, 一局的任务和成就进度, 主菜单和选关的金币
public class MenuRewardTests : TestScene
{
    /// <summary>
    /// Clicks a named handler under the main menu root strMenu, then waits three frames so the
    /// opened screen exists before the caller looks it up.
    /// </summary>
    void Open(string handler) { Cmd("click " + strMenu + handler); Frames(3); }

    // 第二次启动签到: 活动开着, 给一次抽奖; 主菜单上的转盘转一次, 奖励存下; 没有次数了再转, 弹提示, 不给
    [Fact]
    public void SignInGrantsASpinThatIsSpunAndNoneLeftIsRefused()
    {
        Start();
        Frames(100);    // 第一次登录不签到
        // The restart makes the following Start a second launch, and the second launch is the one
        // that shows the sign-in screen.
        Restart();
        Start();
        Frames(100);    // 签到界面
        Assert.True(GameObject.Find(strMenu + "act_choujiang").activeSelf);
        Cmd("click GodBLL/UI/OneDayUiRoot_33/Get");
        Cmd("click GodBLL/God/MessageBox001/ClickButtonYes");
        // The Get click and the confirmation together store the spin count under Key_ChouJiang;
        // exactly one spin is expected.
        Assert.Equal(1, PlayerPrefs.GetInt(ZhuanPanUiRoor_CS.Key_ChouJiang));

        // The owned count taken before spinning is the baseline; after the 600-frame spin it must
        // be strictly larger.
        int iOwned = Owned();
        Open("Click_ChouJiang");
        string strRoot = "GodBLL/UI/ZhuanPan_View_UiRoot/";
        Cmd("click " + strRoot + "ZhuanPan/objKeyStart/ClickStart");
        Frames(600);
        int iWon = Owned();
        Assert.True(iWon > iOwned);
        // With no spins left, a second click must show the hint object and leave the owned count
        // at the won value, so a refused spin grants nothing.
        Cmd("click " + strRoot + "ZhuanPan/objKeyStart/ClickStart");
        Assert.True(Object.FindObjectOfType<ZhuanPanUiRoor_CS>().objTiShi.activeSelf);
        Assert.Equal(iWon, Owned());

        // Reaching the menu again after a restart shows the prize was written to the save, not
        // only held in memory.
        Restart();
        ToMainMenu();
        Assert.Equal(iWon, Owned());
    }

    // 活动界面: 活动表的期限 (7天) 从开放那天 (存档里) 倒数: 刚开放还有6天23小时, 不是"活动已经结束";
    // 存档里开放的日子早两天: 还有4天; 早八天: 过了期限, 活动已经结束, 没开: 主菜单和公告里没有它, 签到不给抽奖
    [Fact]
    public void ActivitiesScreenShowsItsTimeLeft()
    {
        Start();
        Frames(100);    // 第一次登录不签到
        Assert.True(GameObject.Find(strMenu + "act_huodong").activeSelf);
        Open("ClickActive");
        Active_CS active = Object.FindObjectOfType<Active_CS>();
        Assert.True(active.objDayHour.activeSelf);
        Assert.Equal("6", active.spriteDH_day.spriteName);
        Assert.Null(Message());

        Restart();
        // The start date is saved as DateTime.ToString under KeyActive104. Moving it two days back
        // on a 7-day term leaves the day sprite at "4", two below the fresh case.
        PlayerPrefs.SetString("KeyActive104", System.DateTime.Now.AddDays(-2).ToString());
        ToMainMenu();
        Open("ClickActive");
        Assert.Equal("4", Object.FindObjectOfType<Active_CS>().spriteDH_day.spriteName);

        Restart();
        // Eight days back is past the 7-day term, so every activity entry point must be hidden and
        // signing in must add no spin.
        PlayerPrefs.SetString("KeyActive104", System.DateTime.Now.AddDays(-8).ToString());
        Start();
        Frames(100);    // 签到界面
        MainMenuBLL menu = Object.FindObjectOfType<MainMenuBLL>();
        Assert.False(menu.act_choujiang.activeSelf || menu.act_huodong.activeSelf || menu.objGongGao_huodong.activeSelf);
        Assert.Equal("", Cmd("click GodBLL/UI/OneDayUiRoot_33/Get"));
        Cmd("click GodBLL/God/MessageBox001/ClickButtonYes");
        // With the activity closed, confirming the sign-in leaves the spin count at 0.
        Assert.Equal(0, PlayerPrefs.GetInt(ZhuanPanUiRoor_CS.Key_ChouJiang));
        Open("ClickActive");
        Assert.Equal("活动已经结束!!", Message());
    }

    // 主菜单的礼包按钮: 推送大礼包; 买: 商店不付钱, 什么也不给; 取消: 推下一个
    [Fact]
    public void MenuGiftButtonShowsAPackTheStoreDoesNotPayFor()
    {
        ToMainMenu();
        // Both balances are read before the gift view opens, so the unpaid purchase can be checked
        // to leave each one exactly unchanged.
        int iCoin = GodBLL.publicData.attrJinBi, iJiLuYi = GodBLL.publicData.GetItemNum(Enum_ItemID.JiLuYi);
        Open("ClickLiBao_TuHao");
        string strView = "GodBLL/UI/LiBaoViewUiRoot_33/";
        Assert.True(GameObject.Find(strView + "obj_Libaos/30001").activeSelf);
        Cmd("click " + strView + "ClickGet");
        Assert.Equal(iCoin, GodBLL.publicData.attrJinBi);
        Assert.Equal(iJiLuYi, GodBLL.publicData.GetItemNum(Enum_ItemID.JiLuYi));
        // Cancel moves on to the next pushed pack; one frame lets the view switch from pack 30001
        // to pack 30002.
        Cmd("click " + strView + "ClickCancel");
        Frames(1);
        Assert.True(GameObject.Find(strView + "obj_Libaos/30002").activeSelf);
        Assert.Equal("8元购买", GameObject.Find(strView + "spriteToLabel").GetComponent<UILabel>().text);    // 推的每个礼包都有自己的价钱
    }

    // 礼包商城里的冲关大礼包: 商店付了钱, 给礼包里的东西 (记录仪2, 开局冲刺2, 金币2000)
    [Fact]
    public void PaidGiftPackInTheShopGivesWhatItHolds()
    {
        ToMainMenu();
        Open("ClickLiBaoShangCheng");
        int iCoin = GodBLL.publicData.attrJinBi;
        // Store.bPay is static, so the finally puts it back to false even if the click throws, and
        // later tests again see a store that does not pay.
        Store.bPay = true;
        try { Cmd("click GodBLL/UI/DaoJuUiRoot_33/objParent2/daoju_0/ClickBuyOnce"); } finally { Store.bPay = false; }
        // Coins are checked relative to the balance before the click, plus 2000. The two items are
        // checked as absolute counts of 2, which relies on a fresh save holding none.
        Assert.Equal(iCoin + 2000, GodBLL.publicData.attrJinBi);
        Assert.Equal(2, GodBLL.publicData.GetItemNum(Enum_ItemID.JiLuYi));
        Assert.Equal(2, GodBLL.publicData.GetItemNum(Enum_ItemID.KaiJu100));
    }

    // 装备升级: 先把斗士升到2级 (99金币); 武器升级要装备表的 99 金币, 不够不升; 够了扣钱, 武器伤害 10 → 20
    [Fact]
    public void WeaponUpgradeCostsItsTablePriceTooFewCoinsRefused()
    {
        ToMainMenu();
        // 99 + 98 coins: the fighter level-up costs 99 and leaves 98, one short of the weapon's 99
        // price. That is why the label shows 99 in red against 98.
        GodBLL.publicData.JinBi_Add(99 + 98); // 以前玩下来的金币
        Open("ClickZhuangBei");
        string strRoot = strMenu + "objOtherParent/WeaponRoot_New_2/";
        Cmd("click " + strRoot + "ClickLevelUp");
        Cmd("click GodBLL/God/MessageBox001/ClickButtonNo"); // 升级
        Assert.Equal(2, GodBLL.roleData[(int)GodBLL.roleType].level);
        Cmd("click " + strRoot + "objParent/weapon Icon/ClickIcon");
        WeaponRoot root = Object.FindObjectOfType<WeaponRoot>();
        Assert.Equal("升级消耗金币:" + ConstValue.strColor_red + "99[-]/98", root.v2Money.text);
        Cmd("click " + strRoot + "Click_LevelUp");
        Assert.Contains("金币不足", Message());
        Assert.Equal(1, GodBLL.roleData[(int)GodBLL.roleType].levelWeapon);

        // One more coin makes 98 + 1 = 99, exactly the price. Paying leaves 0 coins and raises the
        // weapon level from 1 to 2.
        GodBLL.publicData.JinBi_Add(1);
        Cmd("click " + strRoot + "Click_LevelUp");
        Assert.Equal(0, GodBLL.publicData.attrJinBi);
        Assert.Equal(2, GodBLL.roleData[(int)GodBLL.roleType].levelWeapon);
        Assert.Equal("当前属性:" + ConstValue.strColor_green + "技能伤害20[-]", root.v2Curr.text);
    }

    // 跑第一关: 跳一次, 跑到关底碰胜利触发器, 结算; 重新启动后日常任务"跳跃"和成就"跳跃新手"还记着这一跳
    [Fact]
    public void MissionProgressFromARunIsKeptAfterARestart()
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);   // 教学关已通过
        StartStageOne();
        Cmd("swipe up");
        Frames(620);
        // Both win effects are fired by touching their triggers directly, so the test does not
        // depend on the hero physically reaching them. The 700 frames then let the game reach the
        // Account state.
        foreach (Enum_ItemTriggerEffectType effect in new[] { Enum_ItemTriggerEffectType.ShowWin, Enum_ItemTriggerEffectType.SetTimeScaleWhenWin })
            Cmd("touch " + strPlayer + " " + Trigger(n => n.triggerEffectType == effect, "000"));
        Frames(700);
        Assert.Equal(Enum_GameState.Account, GodBLL.gameState);

        Restart();
        ToMainMenu();
        Open("ClickChengJiu");
        // Both progress texts count the single jump: "(1/100)" on achievement row 0001, and
        // "(1/10)" on the first daily mission node.
        Assert.Equal("(1/100)", GameObject.Find("GodBLL/UI/ChengJiuUiRoot_33/objGrid/0001").GetComponent<AchieveLine>().label_text2.text);
        Cmd("click GodBLL/UI/ChengJiuUiRoot_33/ClickX");
        Open("ClickMissionView");
        MissionNode_New node = GameObject.Find("GodBLL/UI/MissionView_33/objParent/Mission_UI_Node_33_0").GetComponent<MissionNode_New>();
        Assert.Equal("跳跃10次  (1/10)", node.label_miaoshu.text);
    }

    // 主菜单和选关界面的右上角: 存档里的金币和钻石
    [Fact]
    public void MainMenuShowsThePlayersCoins()
    {
        ToMainMenu();
        // The values are written straight into publicData and must survive the Restart. Both
        // screens must show them as plain numbers.
        GodBLL.publicData.attrJinBi = 1234; // 以前玩下来的存档
        GodBLL.publicData.attrGouYu = 56;
        Restart();
        ToMainMenu();
        Assert.Equal("1234", GameObject.Find(strMenu + "objParent_RT/AnchorRT2/label_jinbi").GetComponent<UILabel>().text);
        Assert.Equal("56", GameObject.Find(strMenu + "objParent_RT/AnchorRT2/label_zunashi").GetComponent<UILabel>().text);

        MenuToStageSelect();    // 选关界面右上角也是
        Assert.Equal("1234", GameObject.Find("GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/anchorRT2/label_jinbi").GetComponent<UILabel>().text);
        Assert.Equal("56", GameObject.Find("GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/anchorRT2/label_zunashi").GetComponent<UILabel>().text);
    }
}
