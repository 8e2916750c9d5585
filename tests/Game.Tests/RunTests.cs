/*
 * Plays the first stage through StartRun and checks the hero's moves, pickups, damage, pause, the
 * gesture gate and the win screen. Most checks fire triggers with "touch" commands and then step
 * frames. Trigger returns the path of a named trigger on the first road item with a given prefab
 * name. AnimatorState reads the iAnimatorState integer from the hero's Animator so it can be
 * compared with Enum_PlayerAnimatorState. One test swaps the current culture and restores it in a
 * finally, so later tests parse numbers under the original settings.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Tools;
using dradevan.Item;

public class RunTests : TestScene
{
    // 向左划: 换到左边的跑道, 一直向前跑
    [Fact]
    public void SwipeLeftChangesLane()
    {
        PlayerManager pm = StartRun();
        Vector3 pos = pm.transform.position;
        Cmd("swipe left");
        Frames(30);
        // After 30 frames the hero must be on the left lane, further left in x and further ahead
        // in z.
        Assert.Equal(Enum_PlayerCurrentRoad.Left, pm.playerCurrentRoad);
        Assert.True(pm.transform.position.x < pos.x);
        Assert.True(pm.transform.position.z > pos.z);
    }

    // 小数点是逗号的设备 (如法语): 关卡和物件组文件 (版本号 "1.10") 照样读进来, 英雄在路上跑, 路上有物件
    [Fact]
    public void OnACommaLocaleTheStageLoadsAndTheHeroRuns()
    {
        // Builds a culture from a clone of the invariant one, with "," as the decimal separator
        // and a space as the group separator. Number parsing that follows CurrentCulture then no
        // longer treats "." as the decimal point.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = " ";
        CultureInfo.CurrentCulture = comma;
        try
        {
            PlayerManager pm = StartRun();
            Frames(30);
            Assert.InRange(pm.transform.position.y, 0f, 0.01f);
            Assert.NotEmpty(Object.FindObjectsOfType<ItemNode>());
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    // 路上第一个这种物件的触发器, 路径 (touch 用)
    static string Trigger(string prefab, string trigger) { return Trigger(n => n.strPrefabName == prefab, trigger); }

    /// <summary>
    /// Reads the Animator parameter afresh on each call, so it reflects the state in the current
    /// frame.
    /// </summary>
    static int AnimatorState(PlayerManager pm) { return pm.playerAnimator.GetComponent<Animator>().GetInteger("iAnimatorState"); }

    // 英雄从出生的高处落到路面上跑; 向上划跳起, 落回路面接着跑; 向下划滑铲, 铲完接着跑
    [Fact]
    public void SwipeUpJumpsAndSwipeDownSlides()
    {
        PlayerManager pm = StartRun();
        float fGround = pm.transform.position.y;
        Assert.InRange(fGround, 0f, 0.01f);    // 轴心在路面 (transGround), 隔着接触距离
        Cmd("swipe up");
        Frames(20);
        Assert.Equal((int)Enum_PlayerAnimatorState.jump, AnimatorState(pm));
        Assert.True(pm.transform.position.y > fGround + 2f);
        Frames(50);
        Assert.Equal((int)Enum_PlayerAnimatorState.moubing, AnimatorState(pm));
        // After 50 more frames the hero is back in the run state and at ground height, to three
        // decimal places.
        Assert.Equal(fGround, pm.transform.position.y, 3);
        Cmd("swipe down");
        Frames(10);
        Assert.Equal((int)Enum_PlayerAnimatorState.crouchWalk, AnimatorState(pm));
        Frames(60);
        Assert.Equal((int)Enum_PlayerAnimatorState.moubing, AnimatorState(pm));
    }

    // 跳在半空碰到金币: 金币加一, 存进存档; 这一关赚的也加一; 金币是触发器, 跳跃不断
    [Fact]
    public void TouchingACoinAddsAndSavesIt()
    {
        PlayerManager pm = StartRun();
        int coins = GodBLL.publicData.attrJinBi;
        Cmd("swipe up");
        // The coin is touched 10 frames into the jump. The state still being jump afterwards shows
        // the coin trigger did not interrupt the jump.
        Frames(10);
        Cmd("touch " + strPlayer + " " + Trigger("Item_Money", "Eat"));
        Frames(2);
        Assert.Equal((int)Enum_PlayerAnimatorState.jump, AnimatorState(pm));
        Assert.Equal(coins + 1, GodBLL.publicData.attrJinBi);
        Assert.Equal(1, GameMainBLL.ins.iStageEarnMoney);
        // A fresh PublicData reading coins + 1 shows the pickup was written to the save, not only
        // to the in-memory data.
        Assert.Equal(coins + 1, new PublicData().attrJinBi);
    }

    // 吃到磁铁: 磁铁 buff 开始, 到时结束
    [Fact]
    public void MagnetBuffStartsAndEnds()
    {
        PlayerManager pm = StartRun();
        Cmd("touch " + strPlayer + " " + Trigger("Item_CiTie", "Eat"));
        Frames(2);
        Assert.True(pm.playerBuff.bCiTie);
        // 400 frames later the magnet buff must have ended by itself.
        Frames(400);
        Assert.False(pm.playerBuff.bCiTie);
    }

    // 撞上障碍少一颗心; 没有心了这一跑结束, 出复活界面; 放弃, 失败界面上买能量瓶复活: 商店不给, 还是失败
    [Fact]
    public void ObstacleCostsAHeartAndTheLastOneEndsTheRun()
    {
        PlayerManager pm = StartRun();
        int hearts = pm.iHeart;
        Cmd("touch " + strPlayer + " " + Trigger("ZhangAi_Box", "Hurt"));
        Frames(2);
        Assert.Equal(hearts - 1, pm.iHeart);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        // The trigger path is found once. The loop stops as soon as the hearts reach 0 and never
        // makes more than 10 touches.
        string box = Trigger("ZhangAi_Box", "Hurt");
        for (int i = 0; i < 10 && pm.iHeart > 0; i++)
        {
            Cmd("touch " + strPlayer + " " + box);
            Frames(2);
        }
        Frames(100);
        Assert.Equal(0, pm.iHeart);
        Assert.NotEqual(Enum_GameState.Game_Running, GodBLL.gameState);
        Assert.NotNull(GameObject.Find("GodBLL/UI/FirstRevive"));
        Cmd("click GodBLL/UI/FirstRevive/ClickGiveUp");
        Frames(2);
        Cmd("click GodBLL/UI/GameFailUiRoot_33/ClickSave");    // 没有复活道具: 买能量瓶复活, 商店不给
        Frames(2);
        Assert.Same(GameMainBLL.ins.uiRootBLL, Object.FindObjectsOfType<GameUIRootBLL>().Single());    // 失败界面用的是这一跑的 HUD, 没有第二个
        Assert.Null(Object.FindObjectOfType<new_LiBaoView_CS>());    // 买到了才推复活礼包, 关掉它就复活
        // Only the price label of the save option is checked. The earlier null check shows that no
        // revive pack opened without payment.
        Assert.Equal("2元复活", GameObject.Find("GodBLL/UI/GameFailUiRoot_33/scriptChange").GetComponent<UILabel>().text);
        Cmd("click GodBLL/UI/GameFailUiRoot_33/ClickGiveUp");    // 放弃: 失败的结算, 没有星
        Frames(200);
        // A failed result screen has every star object inactive.
        Assert.All(Object.FindObjectOfType<GameAccountUiRoot_33>().objStars, star => Assert.False(star.activeInHierarchy));
    }

    // 点暂停: 停在原地, 出暂停界面; 点"继续": 倒数后接着跑
    [Fact]
    public void PauseAndResume()
    {
        PlayerManager pm = StartRun();
        Cmd("click GodBLL/God/GameMainRoot/GameMain/objPauseRoot/Pause");
        Frames(5);
        // The position is taken 5 frames after pausing and must be unchanged 30 frames later.
        Vector3 pos = pm.transform.position;
        Frames(30);
        Assert.Equal(pos, pm.transform.position);
        Assert.NotNull(GameObject.Find("GodBLL/UI/GamePauseUiRoot"));
        // The second button of the pause screen resumes. After 200 frames the countdown is over
        // and the hero has moved past the paused position.
        Cmd("click GodBLL/UI/GamePauseUiRoot/ClickButton2");
        Frames(200);
        Assert.False(GodBLL.isPause);
        Assert.True(pm.transform.position.z > pos.z);
    }

    // 碰到手势关卡: 面板上出现要画的横线, 英雄不再听划动; 竖着划不对, 面板还在; 横着划对了, 形状消失, 关卡撤走
    [Fact]
    public void DrawingTheShownGestureClearsTheGestureGate()
    {
        PlayerManager pm = StartRun();
        // Polls up to 100 times, 10 frames apart, until a ZA_Gesture item exists on the road.
        for (int i = 0; i < 100 && !Object.FindObjectsOfType<ItemNode>().Any(n => n.strPrefabName == "ZA_Gesture"); i++) Frames(10);   // 转过弯, 第二段路的物件出来
        Cmd("touch " + strPlayer + " " + Trigger("ZA_Gesture", "Gesture"));
        Frames(2);
        ItemGestureManager gate = Object.FindObjectsOfType<ItemNode>().First(n => n.strPrefabName == "ZA_Gesture").gestureManager;
        // The panel is the first rank-1 gesture, and its first child names the shape to draw.
        Transform panel = gate.lstGestureRank1[0].transform;
        Assert.StartsWith("N_S_01", panel.GetChild(0).name);
        Cmd("swipe up");
        Frames(10);
        // A wrong swipe leaves the one shape on the panel; a right swipe removes it. The lane
        // still being Middle shows that neither swipe moved the hero.
        Assert.Equal(1, panel.childCount);
        Cmd("swipe right");
        Frames(10);
        Assert.Equal(0, panel.childCount);
        Assert.False(gate.gameObject.activeSelf);
        Assert.Equal(Enum_PlayerCurrentRoad.Middle, pm.playerCurrentRoad);
    }

    // 跑过弯道到关底, 跑过胜利触发器和柱子: 过关, 星存下, 结算界面显示金币 (吃的一个 + 三星奖励 300); 没吃骰子不摇奖
    [Fact]
    public void ReachingTheEndWinsSavesStarsAndShowsCoins()
    {
        StartRun();
        int coins = GodBLL.publicData.attrJinBi;
        Cmd("touch " + strPlayer + " " + Trigger("Item_Money", "Eat"));
        // 1320 frames take the first stage from the start to its result screen.
        Frames(1320);
        Assert.Equal(Enum_GameState.Account, GodBLL.gameState);
        Assert.Equal(3, GodBLL.ins.GetPrefab_StageStar(1));
        // Expected coins are the start balance plus the one coin eaten plus the 300 three-star
        // bonus, so a start of 0 must read "301".
        Assert.Equal((coins + 1 + 300).ToString(), GameObject.Find("GodBLL/UI/GameAccountUiRoot_33/objRT/AnchorRT2/label_jinbi").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("GodBLL/UI/ChouJiangRoot"));
    }

    // 吃到骰子再过关: 结算上面出骰子摇奖, 一次
    [Fact]
    public void DicePickedUpOpensTheLotteryAfterTheWin()
    {
        StartRun();
        Frames(620);
        // The dice is eaten 620 frames into the run, and the 600 frames after it reach the result
        // screen with its single draw.
        Cmd("touch " + strPlayer + " " + Trigger("Item_TouZi", "Eat"));
        Frames(600);
        Assert.NotNull(GameObject.Find("GodBLL/UI/GameAccountUiRoot_33"));
        Assert.Equal("1", GameObject.Find("GodBLL/UI/ChouJiangRoot/labelTime").GetComponent<UILabel>().text);
    }
}
