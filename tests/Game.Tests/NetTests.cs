/*
 * Checks the ranking screen both against a local GameServer and with no server running. Each test
 * resets the PaiHangMgr singleton, saves a new best for a named player and opens the ranking from
 * the main menu. It then waits, frame by frame with real sleeps, for the replies to land in
 * PlayerPrefs keys that start with KeyPaihangbang_ and end with a row number.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetTests : TestScene
{
    // 排行榜管理是进程里的单例: 每个测试从头来
    public NetTests() { typeof(PaiHangMgr).GetField("ins", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); }

    // 回包在游戏线程的帧里到: 跑帧等到 (最多 5 秒)
    void Until(Func<bool> cond)
    {
        // Each of the 500 rounds runs one frame and sleeps 10 ms. The Assert.True after the loop
        // fails the test if the condition never became true.
        for (int i = 0; i < 500 && !cond(); i++) { Frames(1); Thread.Sleep(10); }
        Assert.True(cond());
    }

    // 起过名字的玩家跑出新纪录, 从主菜单打开排行榜
    void OpenRankingAfterNewBest()
    {
        PlayerPrefs.SetString("KeyPlayerName", "Tester");
        PlayerPrefs.SetInt("KeyUserID", 7);
        Start();
        // Waiting for a nonzero selfPaiMing makes sure the menu's own first ranking request has
        // finished before the new best is saved and the ranking is opened.
        Until(() => MainMenuBLL.ins != null && PaiHangMgr.Singleton().selfPaiMing != 0);    // 主菜单的第一次排行请求有了结果
        GodBLL.ins.SaveHighScore(1234);
        Cmd("click " + strMenu + "ClicPaiHangBang");      // 主菜单的排行榜按钮
        Until(() => PlayerPrefs.HasKey("KeyPaihangbang_1"));
    }

    [Fact]
    public void RankingFromTheServerHasThePlayerAfterANewBest()
    {
        // The port comes from the URL stored in StreamingAssets/Net.txt, so the local server
        // listens where the game sends its requests.
        GameServer.Start(new Uri(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Net.txt")).Trim()).Port);
        try
        {
            OpenRankingAfterNewBest();
            Assert.Equal("Tester,1234,1,0", PlayerPrefs.GetString("KeyPaihangbang_1"));   // 1000 送到了, 1001 带回了自己
            Assert.False(PlayerPrefs.HasKey("KeyPaihangbang_2"));
            Assert.Contains("\"[00ff00]Tester[-]\"", Cmd("screen"));
        }
        finally { GameServer.Stop(); }
    }

    [Fact]
    public void RankingWithTheServerDownShowsTheFallbackList()
    {
        OpenRankingAfterNewBest();
        // With nothing listening, row 20 of the list must exist and the send-failure flag must be
        // set to 1.
        Assert.True(PlayerPrefs.HasKey("KeyPaihangbang_20"));
        Assert.Equal(1, PlayerPrefs.GetInt("NetErrorType_SendPaiHangFailed"));
        Assert.Contains("[-]米\"", Cmd("screen"));       // 排行的行
    }
}
