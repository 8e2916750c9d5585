/*
 * Covers the top-up shop, character unlocking and the first-run flow, driving screens by click
 * paths and checking saved currencies, items and PlayerPrefs keys. Store.bPay is turned on only
 * around a single click, so later purchases go back to the unpaid path even if that click throws.
 * The last test writes its progress keys before reaching the main menu, so the game opens on that
 * saved progress.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Tools;

// 主菜单点进去的: iOS 充值商店
public class ScreenTestsC : TestScene
{
    // 右上角的 "+": 充值商店; 人民币的走商店 (不付钱: 什么也不给), 金币用钻石买; 返回后别的界面照常打开
    [Fact]
    public void CoinShopBuysThroughTheStoreAndCoinsWithDiamonds()
    {
        ToMainMenu();
        Cmd("click " + strMenu + "objParent_RT/AnchorRT2/objAdd");
        Frames(2);
        string strTabs = "GodBLL/UI/IosShop_New/Anchors/Anchor-Center/Custom-Tabs/";
        // The same first big item on tab 1 is used for both the unpaid and the paid attempt.
        string strGY60 = strTabs + "Views/view01/ScrollView/Grid/UIPool_IosBuyItemBig0/btn";
        Cmd("click " + strGY60);
        // With bPay off, the store grants nothing and diamonds stay 0.
        Assert.Equal(0, GodBLL.publicData.attrGouYu);
        Cmd("click " + strTabs + "Tabs/btn02"); Frames(1);
        Cmd("click " + strTabs + "Views/view02/ScrollView/Grid/UIPool_IosBuyItemBig0/btn"); // 2000 金币要 10 钻石: 没有, 回到钻石页
        Assert.Equal(0, GodBLL.publicData.attrJinBi);
        Assert.NotNull(GameObject.Find(strTabs + "Views/view01"));

        Store.bPay = true;
        // finally turns bPay off again, so a failing click cannot leave the store paying for later
        // tests.
        try { Cmd("click " + strGY60); } finally { Store.bPay = false; }
        Assert.Equal(120, GodBLL.publicData.attrGouYu); // 首冲双倍
        Cmd("click " + strTabs + "Tabs/btn02"); Frames(1);
        Cmd("click " + strTabs + "Views/view02/ScrollView/Grid/UIPool_IosBuyItemBig0/btn");
        Cmd("click GodBLL/God/MessageBox001/ClickButtonYes");
        // 120 minus the 10 diamonds for 2000 coins gives 110.
        Assert.Equal(110, GodBLL.publicData.attrGouYu);
        Assert.Equal(2000, GodBLL.publicData.attrJinBi);

        // 返回; 之后打开的界面 (排行榜) 照样在 UI 池里
        Cmd("click GodBLL/UI/IosShop_New/Anchors/Anchor-Botton/BottonButton/back");
        Frames(2);
        Cmd("click " + strMenu + "ClicPaiHangBang");
        Frames(3);
        Transform ui = Object.FindObjectOfType<PaiHangRoot>().transform.parent;
        // The ranking root's parent must be named UI and sit directly under GodBLL.
        Assert.Equal("GodBLL/UI", ui.parent.name + "/" + ui.name);
    }

    // 解锁冲客: 金币, 成就, 和 N 个粉丝碎片 (40019, 刀兵掉落)
    [Fact]
    public void CharacterUnlockNeedsFanFragments()
    {
        ToMainMenu();
        Cmd("click " + strMenu + "ClickJueSe");
        Frames(3);
        string strRoot = "GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/";
        string strKey = "Unlock_" + RoleData.NSNS_FormType.Nvchongke;
        // 150 coins cover the coin part, so the refusal comes from the other requirement, and
        // coins stay at 150.
        GodBLL.publicData.JinBi_Add(150);
        Cmd("click " + strRoot + "Click_UnLock"); // 还差兑换道具
        Assert.Contains("没有达到解锁冲客的条件", Message());
        Assert.False(PlayerPrefs.HasKey(strKey));
        Assert.Equal(150, GodBLL.publicData.attrJinBi);

        // Granting 10 of item 40019 completes the requirement; the unlock then spends all 10 and
        // all 150 coins.
        GodBLL.publicData.ChangeItemNum(40019, 10);
        Cmd("click " + strRoot + "Click_UnLock");
        Assert.True(PlayerPrefs.HasKey(strKey));
        Assert.Equal(0, GodBLL.publicData.Get_JiangLi_DaoJu_Num(40019));
        Assert.Equal(0, GodBLL.publicData.attrJinBi);
    }

    // 第一次: 剧情看完先选主角, 选好存下再到选关; 以后回选关不再选
    [Fact]
    public void FirstRunPicksTheHeroBeforeStageSelect()
    {
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Frames(2);
        // On a first run, quitting the story leads to hero selection rather than stage select.
        Assert.Null(Object.FindObjectOfType<NSNSSelectStageRoot_Dynamic>());
        string strRoot = "GodBLL/UI/SelectRoleRoot_33/FirstSelectRole/";
        Transform the3D = Object.FindObjectOfType<FirstSelectRole>().the3D_Root.transform;
        Cmd("click " + strRoot + "ClickBox1");
        Frames(1);
        // The sequence comparison checks the child count as well as the name, so the 3D root holds
        // only the chosen hero.
        Assert.Equal(new[] { "Role_Wanglele" }, the3D.Cast<Transform>().Select(t => t.name));   // 还没有冲客: 展示选的主角
        Cmd("click " + strRoot + "ClickBox2");
        Frames(100);
        Assert.Equal(new[] { "Role_Yusheng" }, the3D.Cast<Transform>().Select(t => t.name));
        Assert.Equal(Vector3.zero, the3D.GetChild(0).localPosition);    // 只是展示: 站在原地, 不跑也不掉下去
        Cmd("click " + strRoot + "ClickBox1");
        Cmd("click " + strRoot + "ClickNext");
        Frames(2);
        // Reading with a default of -1 tells an unsaved choice apart from the value stored for
        // Wanglele.
        Assert.Equal((int)RoleData.NSNS_RoleType.Wanglele, PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString(), -1));
        Assert.NotNull(Object.FindObjectOfType<NSNSSelectStageRoot_Dynamic>());
        Assert.Null(Object.FindObjectOfType<FirstSelectRole>());
    }

    // 第二关前的剧情 (存档: 第一关三星已过): 展示独魔将, 只是展示, 不出错 (招式在关卡里的 Boss 取出时才读)
    [Fact]
    public void StoryBeforeStageTwoShowsItsBossWithoutAnError()
    {
        // These keys are written before the main menu is reached: max stage 2, 3 stars on stage 1,
        // tutorial and hero choice done, story index 1.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 2);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStageStarSave.ToString() + 1, 3);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryIndex.ToString(), 1);
        ToMainMenu();
        // Any error raised while the story and its boss model load over five frames fails the
        // test.
        WithoutExceptions(() => { Cmd("click " + strMenu + "ClickStage_EnterGame"); Frames(5); });
        Assert.NotNull(GameObject.Find("GodBLL/UI/StoryRoot/obj3D_parent/Boss_DuMoJiang/naza"));
    }
}
