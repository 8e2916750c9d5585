using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Item;
using dradevan.Tools;

public class StageTests : TestScene
{
    const string strSelect = "GodBLL/UI/NSNSSelectStageRoot_33/";
    const string strAccount = "GodBLL/UI/GameAccountUiRoot_33/";

    // 存档: 前 n 关都已三星通过, 教学关已玩过 (之前的游戏留下的)
    void SavedProgress(int n)
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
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
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
    }

    // 跑到这样的物件跟前 (前方 5 米内)
    void RunTo(System.Func<ItemNode, bool> match)
    {
        Transform pm = PlayerManager.ins.transform;
        for (int i = 0; i < 500 && !Object.FindObjectsOfType<ItemNode>().Any(n => match(n) && Vector3.Dot(n.transform.position - pm.position, pm.forward) < 5); i++) Frames(2);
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
            Assert.Equal("Stage_" + n, GameMainBLL.ins.strStageName);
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
}
