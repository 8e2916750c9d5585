/*
 * Drives the two first-time tutorials through host commands: the swipe tutorial in stage one and
 * the tap tutorial in stage select. Each test checks that a wrong input is ignored and the right
 * one moves the tutorial on. After a Restart on the same prefs file, the tutorial must not run
 * again.
 */
using UnityEngine;
using Xunit;
using dradevan.Item;

public class TeachTests : TestScene
{
    // 第一次玩第一关是教学: 跑到教学触发器慢下来要求左划, 划错不算; 左划了接着跑; 再要求跳; 对话框"完成了基础操作", 点屏幕继续;
    // 放开操作, 记下教学已完成, 再玩没有教学
    [Fact]
    public void FirstRunOfStageOneTeachesTheSwipes()
    {
        StartStageOne();
        PlayerManager pm = PlayerManager.ins;
        Assert.True(pm.isTeachModel);
        // Polls up to 300 frames for the trigger to stop and wait for input. A missing trigger
        // then fails at the next assert instead of hanging.
        for (int i = 0; i < 300 && !pm.waitForInput; i++) Frames(1);
        Assert.True(pm.waitForInput);
        Assert.Contains("Teach_MoveLeft", Cmd("screen"));
        // A swipe the wrong way must leave the player waiting, still in the middle lane.
        Cmd("swipe right");
        Frames(30);
        Assert.True(pm.waitForInput);
        Assert.Equal(Enum_PlayerCurrentRoad.Middle, pm.playerCurrentRoad);
        Cmd("swipe left");
        Frames(10);
        Assert.False(pm.waitForInput);
        // A time scale of 1 shows the slow-down ended once the correct swipe came.
        Assert.Equal(1f, Time.timeScale);

        for (int i = 0; i < 300 && !pm.waitForInput; i++) Frames(1);
        Assert.Equal(Enum_PlayerCurrentRoad.Left, pm.playerCurrentRoad);
        Assert.Contains("Teach_Jump", Cmd("screen"));
        Cmd("swipe up");
        // Waits, up to 300 frames, for the state to leave Game_Running; the dialog pause is
        // expected.
        for (int i = 0; i < 300 && GodBLL.gameState == Enum_GameState.Game_Running; i++) Frames(1);
        Assert.Equal(Enum_GameState.Game_UI_Pause, GodBLL.gameState);
        Assert.Contains("基础操作", Cmd("screen"));
        Cmd("click GodBLL/TeachPool/Teach_Dialog001/ContinueRun");
        Frames(2);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        // Two more frames let isTeachModel clear after resuming. The right swipe then moving the
        // player shows control is free.
        Frames(2);
        Assert.False(pm.isTeachModel);
        Cmd("swipe right");
        Frames(30);
        Assert.Equal(Enum_PlayerCurrentRoad.Middle, pm.playerCurrentRoad);

        Restart();
        StartStageOne();
        Assert.False(PlayerManager.ins.isTeachModel);
    }

    // 第一次进选关是界面教学 (SelectStage 组): 第一关亮出来, 点别的关不算; 点第一关到开始界面, 亮出开始按钮; 点开始教学结束, 记下, 再进选关没有教学
    [Fact]
    public void FirstStageSelectTeachesTapStageOneThenStart()
    {
        ToStageSelect();
        Frames(58);
        Assert.NotNull(GameObject.Find("GodBLL/UI/TeachRoot/transNewParent/StageNode_1"));
        // Tapping stage 2 must not advance; the highlighted StageNode_1 under TeachRoot is still
        // there afterwards.
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode1/StageNode_2");
        Frames(60);
        Assert.NotNull(GameObject.Find("GodBLL/UI/TeachRoot/transNewParent/StageNode_1"));
        Cmd("click GodBLL/UI/TeachRoot/transNewParent/StageNode_1");
        Frames(60);
        Assert.NotNull(GameObject.Find("GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode0/StageNode_1"));
        Assert.NotNull(GameObject.Find("GodBLL/UI/TeachRoot/transNewParent/ClickButton2"));
        Cmd("click GodBLL/UI/GameStartPauseUiRoot/ClickButton2");
        Frames(2);
        Assert.Null(TeachBLL.ins);
        Assert.Null(GameObject.Find("GodBLL/UI/TeachRoot"));

        Restart();
        Start();
        Frames(60);
        // Enters stage select through GodBLL directly, skipping the story and role screens that
        // MenuToStageSelect clicks through.
        GodBLL.GoToSelectStageUI();
        Frames(60);
        Assert.Null(TeachBLL.ins);
    }
}
