using UnityEngine;
using Xunit;
using dradevan.Tools;

public class RunTests : TestScene
{
    // 选第一关, 开始界面点"开始", 读取条走完: 关卡 (StreamStage/Stage_1.btb) 建好, 英雄在跑
    PlayerManager StartStageOne()
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);   // 教学关已通过, 自由操作
        Start();
        Frames(60);
        GodBLL.GoToSelectStageUI();
        Frames(5);
        Object.FindObjectOfType<NSNSSelectStageRoot_Dynamic>().ClickStage(1);
        Frames(2);
        Cmd("click GodBLL/UI/GameStartPauseUiRoot/ClickButton2");
        Frames(150);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        return PlayerManager.ins;
    }

    // 向左划: 换到左边的跑道, 一直向前跑
    [Fact]
    public void SwipeLeftChangesLane()
    {
        PlayerManager pm = StartStageOne();
        Vector3 pos = pm.transform.position;
        Cmd("swipe left");
        Frames(30);
        Assert.Equal(Enum_PlayerCurrentRoad.Left, pm.playerCurrentRoad);
        Assert.True(pm.transform.position.x < pos.x);
        Assert.True(pm.transform.position.z > pos.z);
    }
}
