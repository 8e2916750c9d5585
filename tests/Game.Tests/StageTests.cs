using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Item;
using dradevan.Tools;

public class StageTests : TestScene
{
    const string strSelect = "GodBLL/UI/NSNSSelectStageRoot_33/";
    const string strAccount = "GodBLL/UI/GameAccountUiRoot_33/";

    // 存档: 前 n 关都已三星通过, 教学关已玩过, 下一关的剧情还没看 (之前的游戏留下的)
    void SavedProgress(int n)
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryIndex.ToString(), n);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), n + 1);
        for (int i = 1; i <= n; i++) PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStageStarSave.ToString() + i, 3);
    }

    // 选关界面点第 n 关, 开始界面点"开始", 读取条走完
    void PlayStage(int n)
    {
        Cmd("click " + strSelect + "arrStageNode" + (n - 1) + "/StageNode_" + n);
        Frames(2);
        Cmd("click GodBLL/UI/GameStartPauseUiRoot/ClickButton2");
        Frames(150);
        Assert.Equal("Stage_" + n, GameMainBLL.ins.strStageName);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
    }

    // 跑到这样的物件跟前 (前方 5 米内)
    void RunTo(System.Func<ItemNode, bool> match)
    {
        Transform pm = PlayerManager.ins.transform;
        for (int i = 0; i < 3000 && !Object.FindObjectsOfType<ItemNode>().Any(n => match(n) && Vector3.Dot(n.transform.position - pm.position, pm.forward) is > -1 and < 5); i++) Frames(1);
    }

    // 关底: 过关触发器, 终点柱子前的胜利触发器; 然后结算
    void Win()
    {
        foreach (Enum_ItemTriggerEffectType effect in new[] { Enum_ItemTriggerEffectType.ShowWin, Enum_ItemTriggerEffectType.SetTimeScaleWhenWin })
        {
            RunTo(n => n.triggerEffectType == effect);
            Cmd("touch " + strPlayer + " " + Trigger(n => n.triggerEffectType == effect, "000"));
        }
        Frames(700);
        Assert.Equal(Enum_GameState.Account, GodBLL.gameState);
    }

    // 三星过关: 结算界面上时间从 111 数到用时, 进度条走满, 三颗星都亮
    [Fact]
    public void ThreeStarWinShowsThreeStars()
    {
        SavedProgress(0);
        StartStageOne();
        Win();
        GameAccountUiRoot_33 account = Object.FindObjectOfType<GameAccountUiRoot_33>();
        Assert.All(account.objStars, star => Assert.True(star.activeSelf));
        Assert.Equal(1f, account.spriteStarsExp.fillAmount);
        Assert.Equal(3, GodBLL.ins.GetPrefab_StageStar(1));
    }

    // 新玩家: 第一关到第五关一关接一关地赢, 每关的星开启下一关; 第五关后无尽模式开启
    [Fact]
    public void StagesOneToFiveAreWonInTurnThenEndlessOpens()
    {
        ToStageSelect();
        for (int n = 1; n <= 5; n++)
        {
            PlayStage(n);
            Win();
            Assert.Equal(3, GodBLL.ins.GetPrefab_StageStar(n));
            Assert.Equal(3 * n, ConstValue.starGetAll);
            Cmd("click " + strAccount + "ClickSelectStage");
            Frames(5);
            Assert.Equal(n + 1, ConstValue.iStageIndexMax);
        }
        Cmd("click " + strSelect + "rootStatic/ClickWuJinMoShi");
        Frames(150);
        Assert.Null(Message());
        Assert.Equal("Stage_Endless", GameMainBLL.ins.strStageName);
    }

    // 跑到下一个这样的物件 (触发器还没碰过) 跟前, 碰它的触发器
    void TouchNext(System.Func<ItemNode, bool> match, string trigger)
    {
        System.Func<ItemNode, bool> next = n => match(n) && n.transform.Find("Triggers/" + trigger).collider.enabled;
        RunTo(next);
        Cmd("touch " + strPlayer + " " + Trigger(next, trigger));
        Frames(2);
    }

    void TouchNext(Enum_ItemTriggerEffectType type) { TouchNext(n => n.triggerEffectType == type, "000"); }

    // 第三关 (答题模式) 第一次玩是最强大脑教学: 碰到 QTE 出箭头题 (答案向上); 教学要左划, 吃到左道的上箭头, 答对;
    // 教学要右划回中间, 第二道题两个箭头都没吃到就过去了, 答错
    [Fact]
    public void QteInARunIsAnsweredRightThenWrong()
    {
        SavedProgress(2);
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Frames(5);
        PlayStage(3);
        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        QTEViewBLL view = Object.FindObjectOfType<QTEViewBLL>();

        TouchNext(Enum_ItemTriggerEffectType.QTE);
        Assert.True(view.objRoot.activeSelf);
        Assert.Equal("QTE_Up", view.spriteArrowLeft.spriteName);
        TouchNext(Enum_ItemTriggerEffectType.TeachOperation);
        Cmd("swipe left");
        Frames(30);
        Assert.Equal(Enum_PlayerCurrentRoad.Left, PlayerManager.ins.playerCurrentRoad);
        TouchNext(n => n.strPrefabName == "Arrow_Up", "Eat");
        Assert.True(ui.QTE_GetPrevResult());
        Assert.False(view.objRoot.activeSelf);

        TouchNext(Enum_ItemTriggerEffectType.TeachOperation);
        Cmd("swipe right");
        Frames(30);
        Assert.Equal(Enum_PlayerCurrentRoad.Middle, PlayerManager.ins.playerCurrentRoad);
        TouchNext(Enum_ItemTriggerEffectType.QTE);
        Assert.True(view.objRoot.activeSelf);
        TouchNext(Enum_ItemTriggerEffectType.QTE_EatArrow);
        Assert.False(ui.QTE_GetPrevResult());
        Assert.False(view.objRoot.activeSelf);
    }

    // 第二关: 刀兵到跟前 (4 米内) 出刀, 打死的刀兵掉出粉丝碎片, 吃到就存下; 跑到关底过关
    [Fact]
    public void KilledDaoBingDropFanFragmentsThatUnlockACharacter()
    {
        SavedProgress(1);
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Frames(5);
        PlayStage(2);
        Transform pm = PlayerManager.ins.transform;
        System.Collections.Generic.HashSet<Vector3> attacked = new System.Collections.Generic.HashSet<Vector3>();
        System.Func<ItemNode, bool> near = n => n.strPrefabName == "Enemy1" && !n.GetComponent<Enemy1>().bFly && !attacked.Contains(n.transform.position) && Vector3.Dot(n.transform.position - pm.position, pm.forward) is > 0 and < 4;
        for (int f = 0; f < 2000 && GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian) < 10; f++)
        {
            ItemNode enemy = Object.FindObjectsOfType<ItemNode>().FirstOrDefault(near);
            if (enemy != null)
            {
                attacked.Add(enemy.transform.position);
                Cmd("touch " + strPlayer + " " + Trigger(n => n == enemy, "Attack"));
            }
            ItemNode fragment = Object.FindObjectsOfType<ItemNode>().FirstOrDefault(n => n.strPrefabName == "Item_FenSiSuiPian" && n.gameObject.activeInHierarchy && n.transform.Find("Triggers/Eat").collider.enabled);
            if (fragment != null) Cmd("touch " + strPlayer + " " + Trigger(n => n == fragment, "Eat"));
            Frames(1);
        }
        Assert.Equal(10, GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian));
        Win();

        // 回主菜单, 冲客界面: 李教练要 10 个粉丝碎片和 150 金币, 解锁
        Frames(300);
        Cmd("click " + strAccount + "ClickSelectStage");
        Frames(5);
        Cmd("click " + strSelect + "ClickBack");
        Frames(5);
        Cmd("click " + strMenu + "ClickJueSe");
        Frames(5);
        int coins = GodBLL.publicData.attrJinBi;
        Cmd("click GodBLL/UI/HuaZhuangJianRoot_33/Click_UnLock");
        Frames(2);
        Assert.True(GodBLL.IsHaveChongKe((RoleData.NSNS_FormType)0));
        Assert.Equal(0, GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian));
        Assert.Equal(coins - 150, GodBLL.publicData.attrJinBi);
    }

    // 第三关 (答题模式) 过关得关卡凭证, 开启寻宝; 选关界面进寻宝, 花凭证进第一个寻宝关卡 (1001), 跑完:
    // 1001 进入冷却 (再来一次不让进, 重开游戏也还在冷却), 下一个 (1002) 开启
    [Fact]
    public void TreasureStageIsPlayedCoolsDownAndOpensTheNext()
    {
        SavedProgress(2);
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Frames(5);
        PlayStage(3);
        Win();
        Frames(300);
        Assert.Equal(2, GodBLL.publicData.GetItemNum(Enum_ItemID.GuanQianPingZheng));
        Cmd("click " + strAccount + "ClickSelectStage");
        Frames(5);
        Cmd("click " + strSelect + "rootStatic/ClickXunBaoMoShi");
        Frames(5);
        Cmd("click GodBLL/UI/BaoXiangModel/objParent/1001/ClickEnter");
        Frames(150);
        Assert.Equal("Xunbao_1001", GameMainBLL.ins.strStageName);
        Assert.Equal(0, GodBLL.publicData.GetItemNum(Enum_ItemID.GuanQianPingZheng));
        Win();
        Cmd("click " + strAccount + "ClickOnceMore");
        Assert.Contains("冷却", Message());
        Frames(300);

        Restart();
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Assert.NotNull(GameObject.Find("GodBLL/UI/StoryRoot/obj3D_parent/Boss_ZhutianTongzi"));   // 第四关的 Boss 的剧情
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Frames(5);
        Cmd("click " + strSelect + "rootStatic/ClickXunBaoMoShi");
        Frames(5);
        BaoXiang_Node[] nodes = Object.FindObjectsOfType<BaoXiang_Node>();
        BaoXiang_Node first = nodes.Single(n => n.name == "1001"), second = nodes.Single(n => n.name == "1002");
        Assert.True(first.objCD.activeSelf);
        Assert.False(first.objEnter.activeSelf);
        Assert.StartsWith("冷却时间:4分", first.label_3.text);
        Assert.False(second.objZheDang.activeSelf);
        Assert.True(nodes.Single(n => n.name == "1003").objZheDang.activeSelf);
    }
}
