/*
 * Base for the game tests. Each instance points PlayerPrefs at its own temporary JSON file and
 * resets the static flags a fresh process starts with. It wraps Program and Engine so tests can
 * build scenes, step frames and send host commands. Restart keeps the prefs file, so saved data
 * carries over; Dispose resets the engine and deletes the file. Parallel tests are turned off for
 * the assembly because this state is static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Item;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 每个测试: 新场景, 自己的 PlayerPrefs 文件; 和 host 一样搭场景、跑帧、执行命令
public abstract class TestScene : IDisposable
{
    /// <summary>
    /// A new GUID per instance gives each test its own prefs file, so saves never leak between
    /// tests.
    /// </summary>
    protected readonly string strPrefsFile = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N") + ".json");

    protected TestScene()
    {
        // Set before any scene is built, so startup reads this test's file.
        PlayerPrefs.strFilePath = strPrefsFile;
        dradevan.Tools.ConstValue.isGeted = false; // 新的进程: 还没看过今天的签到 (主菜单据此弹签到或推礼包)
        LiBaoPushBLL.bPushForbidden = false;        // 新的进程: 冲客界面的解锁教学还没禁过推礼包
        GodBLL.isGameStartView = false;             // 新的进程: 没有开着的关卡开始界面 (开着时暂停键不管用)
        dradevan.Tools.ConstValue.isEndless = false;  // 新的进程: 还没进过无尽
        dradevan.Tools.ConstValue.enumLoadStageMode = Enum_StageMode.普通关卡;   // 新的进程: 读取时按它定是否无尽 (BossSkillLoadBLL)
    }

    // 和 host 一样: 没有类名就是第一个场景
    protected void Start(params string[] names) { Program.BuildScene(names); }

    protected void Frames(int n) { Engine.RunFrames(n); }

    protected const string strMenu = "GodBLL/God/MainMenuRoot_33/MainMenu/";
    protected const string strPlayer = "GodBLL/God/GameMainRoot/GameMain/Role_Yusheng";

    protected void ToMainMenu() { Start(); Frames(60); }

    // 第一次进选关: 主菜单 → 开场剧情, 关掉 → 先选主角 → 选关界面
    protected void ToStageSelect()
    {
        ToMainMenu();
        MenuToStageSelect();
    }

    // 开着的主菜单第一次进选关
    protected void MenuToStageSelect()
    {
        Cmd("click " + strMenu + "ClickStage_EnterGame");
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        Cmd("click GodBLL/UI/SelectRoleRoot_33/FirstSelectRole/ClickNext");
        Frames(2);
    }

    // 金币和转盘给的道具
    protected static int Owned()
    {
        int n = GodBLL.publicData.attrJinBi;
        // Adds the counts of four item ids to the coins, so one number shows whether any reward
        // was paid out.
        foreach (int id in new int[] { 40000, 40001, 40003, 40009 }) n += GodBLL.publicData.Get_JiangLi_DaoJu_Num(id);
        return n;
    }

    // 最后弹出的提示框
    protected string Message() { MessageBox[] arr = UnityEngine.Object.FindObjectsOfType<MessageBox>(); return arr.Length == 0 ? null : arr[arr.Length - 1].labelInfo.text; }

    // 路上第一个这样的物件的触发器, 路径 (touch 用)
    protected static string Trigger(Func<ItemNode, bool> match, string trigger)
    {
        string path = "/Triggers/" + trigger;
        // Walks up from the first matching ItemNode, prefixing each parent's name. For item B
        // under A with trigger T this builds /A/B/Triggers/T, returned as A/B/Triggers/T. First
        // throws if nothing matches.
        for (Transform t = UnityEngine.Object.FindObjectsOfType<ItemNode>().First(match).transform; t != null; t = t.parent) path = "/" + t.name + path;
        return path.Substring(1);
    }

    // 主菜单 → 选关界面 → 点第一关 → 开始界面点"开始", 读取条走完, 英雄在跑
    protected void StartStageOne()
    {
        Start();
        Frames(60);
        GodBLL.GoToSelectStageUI();
        Frames(5);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode0/StageNode_1");
        Frames(2);
        Cmd("click GodBLL/UI/GameStartPauseUiRoot/ClickButton2");
        Frames(150);
    }

    // 教学关已通过 (存档), 自由操作: 第一关读取条走完, 关卡 (StreamStage/Stage_1.btb) 建好, 英雄在跑
    protected PlayerManager StartRun()
    {
        // Marking the tutorial done before starting skips the swipe tutorial, so the run takes
        // free input.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
        StartStageOne();
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        return PlayerManager.ins;
    }

    protected string Cmd(string line)
    {
        string res = Program.Command(line);
        // A reply starting with "error" fails the test and shows that reply; a null reply passes.
        Assert.False(res != null && res.StartsWith("error"), res);
        return res;
    }

    // Boss 出场了, 怒气满就放技能 (Boss 会把车扔到英雄道上, 不打它会被打死)
    protected void SkillAtTheBoss()
    {
        // Does nothing unless a boss is alive and active and anger is full, so it can be called
        // every frame.
        if (BasicBoss.AliveAndActive() && PlayerManager.ins.IsAngerFull()) Cmd("click GodBLL/God/GameMainRoot/GameMain/ClickSkill");
    }

    // 做这些时控制台上不能有异常 (引擎把 Start/Update 里的异常打在控制台上)
    protected static void WithoutExceptions(Action action)
    {
        // Console output goes to a StringWriter and is restored in finally, even if the action
        // throws. Only then is the log scanned.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception:", log.ToString());
    }

    // 同一个存档文件再开一次游戏
    protected void Restart() { PlayerPrefs.Save(); PlayerPrefs.strFilePath = strPrefsFile; }

    /// <summary>
    /// Engine.Reset clears the scene for the next test; the prefs file is deleted only if it was
    /// written.
    /// </summary>
    public void Dispose() { Engine.Reset(); if (File.Exists(strPrefsFile)) File.Delete(strPrefsFile); }
}
