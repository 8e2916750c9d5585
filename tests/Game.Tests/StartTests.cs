/*
 * Runs the game from its first scene the way the host does and checks startup. The loading screen
 * must hand over to the main menu. Records and coins saved in one run must come back after a
 * Restart on the same prefs file. Each test starts with StartToMenu, so any exception logged while
 * loading fails it.
 */
using System;
using System.IO;
using UnityEngine;
using dradevan.Tools;
using Xunit;

public class StartTests : TestScene
{
    // 第一个场景: 读取条走到头, GodBLL 启动完成, 打开主菜单
    [Fact]
    public void LoadingScreenRunsToTheMainMenu()
    {
        StartToMenu();
        Assert.Null(GameObject.Find("StartLoadingBLL"));
        Assert.NotNull(GodBLL.ins);
        Assert.NotNull(GodBLL.publicData);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenuBLL>());
    }

    // GodBLL 的存档: 一次启动存下的最远距离和关卡星数, 下一次启动读回来; 较低的成绩不覆盖纪录
    [Fact]
    public void SavedRecordsAreLoadedOnTheNextStart()
    {
        StartToMenu();
        GodBLL.ins.SaveHighScore(500);
        // 300 is below the 500 just saved, so isHighMeter stays false and the record stays 500.
        GodBLL.ins.SaveHighScore(300);
        Assert.False(GodBLL.isHighMeter);
        GodBLL.ins.SavePrefab_StageStar(1, 3);
        // 新的进程: 内存里的值没有了
        GodBLL.HighMeter = 0;
        ConstValue.starGetAll = 0;

        Restart();
        StartToMenu();
        Assert.Equal(500, GodBLL.HighMeter);
        Assert.Equal(3, ConstValue.starGetAll);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenuBLL>());
    }

    // EncryptionData: PublicData 存进 PlayerPrefs 的金币是密文, 下一次启动用存下的密钥解回原数
    [Fact]
    public void CoinsAreStoredEncodedAndReadBack()
    {
        StartToMenu();
        GodBLL.publicData.attrJinBi = 1234;
        // The raw stored int differs from 1234, so the coins are not kept as plain numbers.
        Assert.NotEqual(1234, PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyMoneyNum.ToString()));

        Restart();
        StartToMenu();
        Assert.Equal(1234, GodBLL.publicData.attrJinBi);
    }

    // 启动一次, 跑到主菜单; 控制台上不能有异常
    void StartToMenu()
    {
        WithoutExceptions(() => { Start(); Frames(60); });
    }
}
