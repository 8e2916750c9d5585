/*
 * Runs scenarios that depend on the scripts and Inspector values set in prefabs: menu screens
 * closing and reopening, the revive timing game, the magnet, endless runs with their end, naming
 * and ranking, the relay, a teaching step and a particle test scene. Endless tests share
 * StartEndless, which writes save keys before going through stage select. They also share
 * RunUntil, which steps frames and fires the skill at any boss on the way. Network waits use
 * Until, which sleeps between frames so replies can arrive. The naming test starts a GameServer,
 * seeds it with twenty other players through OtherPlayer, and stops it in a finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using dradevan.Tools;
using dradevan.Item;

// 预设里写出的脚本和 Inspector 值: 冲客界面, 复活, 磁铁, 无尽的结束和起名, 解锁教学, 测试场景的特效
public class PrefabLineTests : TestScene
{
    /// <summary>
    /// UI path of the revive timing game, shared by every test that plays it.
    /// </summary>
    const string strRevive = "GodBLL/UI/FirstRevive/";

    // 冲客界面的脚本在子物体上: 返回关掉的是界面自己, 主菜单回来了, 还能再打开
    [Fact]
    public void CharacterScreenBackReturnsToAWorkingMenu()
    {
        HuaZhuangJianRoot.ClickBack_Teach = null;     // 进程里的静态 (别的测试第一次过第一关时设下): 从头来
        ToMainMenu();
        Cmd("click " + strMenu + "ClickJueSe");
        Frames(2);
        Assert.DoesNotMatch("objFirstStep_TeachUnlock|objXZ_atTeach", Cmd("screen"));     // 解锁教学的标记只在教学里出
        Cmd("click GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/ClickBack");
        Frames(2);
        Assert.Null(Object.FindObjectOfType<HuaZhuangJianRoot>());
        // No root object listed in Engine.lstRoot may have a name starting with Role_ once the
        // screen is gone.
        Assert.DoesNotContain(Engine.lstRoot, go => go.name.StartsWith("Role_"));     // 界面的 3D 模型在它自己里面, 随它去掉
        Assert.False(GodBLL.ins.objUi == null);     // 界面的池还在
        Assert.False(MainMenuBLL.ins.objUI == null);
        Cmd("click " + strMenu + "ClickJueSe");
        Frames(2);
        Assert.NotNull(Object.FindObjectOfType<HuaZhuangJianRoot>());
    }

    // 无尽模式里暂停, 点回主页: 这一跑 (GameMainRoot) 拆掉, 主菜单回来, 照样打开界面
    [Fact]
    public void EndlessPauseHomeReturnsToAWorkingMenu()
    {
        StartEndless();
        Cmd("click GodBLL/God/GameMainRoot/GameMain/objPauseRoot/Pause");
        Frames(2);
        Cmd("click GodBLL/UI/GamePauseUiRoot_Endless/ClickBack");
        Frames(60);
        Assert.Null(GameObject.Find("GodBLL/God/GameMainRoot"));
        Assert.NotNull(GameObject.Find(strMenu));
        Cmd("click " + strMenu + "ClickJueSe");
        Frames(2);
        Assert.NotNull(Object.FindObjectOfType<HuaZhuangJianRoot>());
    }

    // 第一关撞三下障碍, 心没了: 复活的指针游戏; 开始后指针扫过中间 (±8 度) 时停下就复活, 心满了接着跑; 扫过头再停, 复活失败
    [Theory]
    [InlineData(9, true)]
    [InlineData(30, false)]
    public void TimingGameRevivesOnlyWhenStoppedInTheWindow(int frames, bool revived)
    {
        PlayerManager pm = StartRun();
        string box = Trigger(n => n.strPrefabName == "ZhangAi_Box", "Hurt");
        // Three touches on the same box trigger, 5 frames apart, use up the hearts of a fresh run.
        // The 100 frames that follow let the revive screen appear.
        for (int i = 0; i < 3; i++) { Cmd("touch " + strPlayer + " " + box); Frames(5); }
        Frames(100);
        FirstRevive_CS game = Object.FindObjectOfType<FirstRevive_CS>();
        Cmd("click " + strRevive + "ClickStartPoint");
        // The frame count sets where the pointer is when it is stopped: 9 frames after the start
        // is a success case and 30 frames is a failure case, as the InlineData pairs them.
        Frames(frames);
        Cmd("click " + strRevive + "ClickStop");
        Frames(60);
        // The position is sampled after the 60 frames and compared 30 frames later, so only a hero
        // that is running again shows a larger z.
        Vector3 pos = pm.transform.position;
        Frames(30);
        Assert.Equal(revived ? pm.iMaxHeart : 0, pm.iHeart);
        Assert.Equal(revived, pm.transform.position.z > pos.z);
        // A successful revive removes the game object; a failed one leaves it in place with obj_no
        // showing.
        Assert.Equal(revived, game == null);
        if (!revived) Assert.True(game.obj_no.activeSelf);
    }

    // 无尽 (第五关已过, 存档里): 刀兵到跟前 (6 米内) 就打, 一个接一个, 各在上一个的 10 秒内: 第一段的一个离第二段太远 (过了 10 秒), 第二段的一排四个打倒第四个时出连击;
    // 时间到是第一次死, 指针游戏复活后至少还有 10 秒; 再到时第二次死: 划金币界面倒数完, 出无尽的失败界面
    [Fact]
    public void SecondDeathShowsTheCoinSwipeThenTheFailScreen()
    {
        StartEndless();
        Transform pm = PlayerManager.ins.transform;
        HashSet<ItemNode> hit = new HashSet<ItemNode>();
        // Finds the first enemy not yet struck whose distance along the hero's forward direction
        // is strictly between 0 and 6. The hit set keeps an enemy from being picked twice.
        Func<ItemNode> ahead = () => Object.FindObjectsOfType<ItemNode>().FirstOrDefault(n => n.type == Enum_ItemType.Enemy && !hit.Contains(n) && Vector3.Dot(n.transform.position - pm.position, pm.forward) is > 0f and < 6f);
        for (int i = 1; i <= 5; i++)
        {
            RunUntil(() => ahead() != null, 1500);
            ItemNode enemy = ahead();
            hit.Add(enemy);
            Cmd("touch " + strPlayer + " " + Trigger(n => n == enemy, "Attack"));
            Frames(30);
            // Strikes 1 to 4 must not show objLianJi; only strike 5 must show it.
            Assert.Equal(i == 5, Cmd("screen").Contains("objLianJi"));
        }
        Assert.Contains("[shuzi_4]", Cmd("screen"));
        RunUntil(() => Object.FindObjectOfType<FirstRevive_CS>() != null, 5000);
        Cmd("click " + strRevive + "ClickStartPoint");
        // Stopping 9 frames after the start is the same timing as the revived case of the
        // timing-game theory.
        Frames(9);
        Cmd("click " + strRevive + "ClickStop");
        Frames(60);
        Assert.Equal(PlayerManager.ins.iMaxHeart, PlayerManager.ins.iHeart);
        // After the first death and revive, the endless clock must read between 8 and 10.
        Assert.InRange(GameMainBLL.ins.uiRootBLL.fTimeGame_endless, 8f, 10f);
        RunUntil(() => Object.FindObjectOfType<HuaDongJinBi_CS>() != null, 1000);
        Assert.Null(Object.FindObjectOfType<GameFailBLL_Endless>());
        RunUntil(() => Object.FindObjectOfType<GameFailBLL_Endless>() != null, 400);
        Assert.Null(Object.FindObjectOfType<HuaDongJinBi_CS>());
        Frames(2);
        // Single() fails if a second GameUIRootBLL was created for the fail screen.
        Assert.Same(GameMainBLL.ins.uiRootBLL, Object.FindObjectsOfType<GameUIRootBLL>().Single());
    }

    // 吃到磁铁: 英雄身上出磁铁特效, 它碰到的金币飞向英雄
    [Fact]
    public void MagnetDrawsACoinToTheHero()
    {
        StartRun();
        Cmd("touch " + strPlayer + " " + Trigger(n => n.strPrefabName == "Item_CiTie", "Eat"));
        Frames(2);
        ItemCiTieEffect magnet = Object.FindObjectOfType<ItemCiTieEffect>();
        Assert.Equal(PlayerManager.ins.transform, magnet.transform.parent);
        ItemNode coin = Object.FindObjectsOfType<ItemNode>().First(n => n.strPrefabName == "Item_Money" && n.transform.position.z > PlayerManager.ins.transform.position.z);
        Vector3 pos = coin.transform.position;
        // The touch is made from the magnet object under the hero, found by magnet.name. A lower z
        // for the coin after 10 frames shows it moved back toward the hero.
        Cmd("touch " + strPlayer + "/" + magnet.name + " " + Trigger(n => n == coin, "Eat"));
        Frames(10);
        Assert.True(coin.transform.position.z < pos.z);
    }

    // 无尽 (第五关已过, 存档里): 从 90 秒倒数, 过了弯道, 到 0 这一跑在路上结束; 复活再跑到 0, 放弃: 无尽的结算, 要起名字; 空的和敏感词不行, 好的名字交上去, 排行榜里有它
    [Fact]
    public void EndlessRunEndsOnItsResultAndRanksTheNamedPlayer()
    {
        // The class has no constructor resetting the ranking singleton, so this test clears the
        // static itself before using the server.
        typeof(PaiHangMgr).GetField("ins", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        string url = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Net.txt")).Trim();
        GameServer.Start(new Uri(url).Port);
        try
        {
            // Seeds twenty players, P1 to P20, with scores 100 to 2000 in steps of 100.
            for (int i = 1; i <= 20; i++) OtherPlayer(url, "P" + i, 100 * i);   // 排行榜上别的玩家 (他们玩过, 在服务器上)
            List<string> met = new List<string>();    // 英雄跑上的路段 (物件组和它的第一块路), Boss 出场; 各记第一次
            SortedDictionary<int, string> laid = new SortedDictionary<int, string>();    // 铺下的每一块路 (按编号) 和它上面的物件组
            // Wraps a condition so that each RunUntil step also records progress. met gets each
            // new "group file + road prefab" label or "Boss" once, in first-seen order. laid keeps
            // the first value seen for each road node, keyed by its name parsed as an integer, so
            // node names must be numbers.
            Func<Func<bool>, Func<bool>> record = until => () =>
            {
                dradevan.Road.RoadNode road = PlayerManager.ins.currentRoadNode;
                string now = BasicBoss.AliveAndActive() ? "Boss" : road.boundItemGroup == null ? null : road.boundItemGroup.strFileName + " " + road.strPrefabPath;
                if (now != null && !met.Contains(now)) met.Add(now);
                foreach (dradevan.Road.RoadNode n in dradevan.Road.RoadManager.ins.GetComponentsInChildren<dradevan.Road.RoadNode>())
                    laid.TryAdd(int.Parse(n.name), n.strPrefabPath + (n.boundItemGroup == null ? "" : " " + n.boundItemGroup.strFileName));
                return until();
            };
            WithoutExceptions(() =>     // 随机段落 (ItemGroupNode) 进入时不出错
            {
                StartEndless();
                Assert.InRange(GameMainBLL.ins.uiRootBLL.fTimeGame_endless, 85f, 90f);
                // Allows up to 5000 frames for the clock to run out and the revive game to appear.
                RunUntil(record(() => Object.FindObjectOfType<FirstRevive_CS>() != null), 5000);
                // 三段城市 (01, 02, 02) 之后 Boss 路段, Boss 出场 (倒在技能下), 过渡路段 City2Water, 然后水路的物件组
                Assert.Equal(new[] { "Random_Endless_01.btb Road_City_Straight01", "Random_Endless_02.btb Road_City_Straight01", "Random_Endless_Boss.btb Road_City_Straight01", "Boss",
                    "Random_Endless_City2Water.btb Road_GuoDu_city2Water", "Random_Endless_Water_01.btb Road_Water_Straight01", "Random_Endless_Water_02.btb Road_Water_Straight01" }, met);
                Assert.Equal(0f, GameMainBLL.ins.uiRootBLL.fTimeGame_endless);
                Assert.True(Mathf.Abs(PlayerManager.ins.transform.position.x) > 100);             // 弯道 (CityLeft 或 CityRight) 转过去了: 离开了起点的直路
                Assert.Equal(0f, PlayerManager.ins.transform.position.y, 1);                      // 还在路上跑, 没掉下去
                // 复活了再跑到第二次死: 过渡路 city2Water 之后直到 water2City 铺的都是水路, 最后一块上是水路的 Boss 路段
                Cmd("click " + strRevive + "ClickStartPoint");
                Frames(9);
                Cmd("click " + strRevive + "ClickStop");
                RunUntil(record(() => Object.FindObjectOfType<GameFailBLL_Endless>() != null), 1500);
                // Takes the road entries, in road-number order from the SortedDictionary, strictly
                // after the City2Water transition and before the first water2City road. All of
                // them must be water roads.
                string[] water = laid.Values.SkipWhile(r => r != "Road_GuoDu_city2Water Random_Endless_City2Water.btb").Skip(1).TakeWhile(r => !r.StartsWith("Road_GuoDu_water2City")).ToArray();
                Assert.Contains(laid.Values, r => r.StartsWith("Road_GuoDu_water2City"));
                Assert.All(water, r => Assert.StartsWith("Road_Water_", r));
                Assert.Equal("Road_Water_Straight01 Random_Endless_Water_Boss.btb", water.Last());
                Cmd("click GodBLL/UI/GameFailUiRoot_Endless_33/ClickGiveUp");
                Until(() => Object.FindObjectOfType<InputNameBLL>() != null);     // 结算先取排行 (回包)
                Frames(2);
            });
            // Single() fails if a second endless result screen exists under the naming box.
            AccountRoot_Endless result = Object.FindObjectsOfType<AccountRoot_Endless>().Single();     // 起名字的框里没有第二个结算
            Assert.True(result.iLuCheng > 0);
            // The result's distance must also have become the saved best distance.
            Assert.Equal(result.iLuCheng, GodBLL.HighMeter);

            string input = "GodBLL/UI/InputNameRoot/input";
            // Both names must be refused: the empty one because a name is required, and the second
            // through the sensitive-word check.
            foreach (string name in new[] { "", "笨蛋" })
            {
                // Each attempt sets the UIInput value, clicks the field and sends Return. The
                // naming screen must still be there afterwards.
                Cmd("set " + input + " UIInput value " + name);
                Cmd("click " + input);
                Cmd("key Return");
                Frames(2);
                Assert.Contains(name == "" ? "名字不能为空" : "敏感词", Message());
                Assert.NotNull(Object.FindObjectOfType<InputNameBLL>());
            }
            Cmd("set " + input + " UIInput value Hero");
            Cmd("click " + input);
            Cmd("key Return");
            Until(() => Object.FindObjectOfType<PaiHangRoot>() != null && Cmd("screen").Contains("[00ff00]Hero[-]"));
            Assert.Equal("Hero", PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyPlayerName.ToString()));
            Until(() => PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyUserID.ToString()));     // 1000 到了服务器, 给了玩家 ID
            Cmd("click GodBLL/UI/PaiHangUiRoot/ClickX");      // 关掉排行榜: 结算的路程还是原样 (排行榜的名次写在它自己的数字上)
            // The child sprites of the first number display are read least significant digit
            // first. A distance of 345 must therefore give the sprite name initials "543", the
            // reverse of its string.
            Assert.Equal(string.Concat(result.iLuCheng.ToString().Reverse()), string.Concat(result.numToSprite_CS[0].GetComponentsInChildren<UISprite>(true).Select(s => s.spriteName[0])));
        }
        finally { GameServer.Stop(); }
    }

    // 无尽, 冲客解锁了也选好了 (存档里, 同冲客界面存的): 能量耗完卸下重甲, 右划到能量豆那条道上吃满能量: 接力 (接力弹幕, 接力者跑到前面, 交换, 重甲回来),
    // 第一次接力后的教学对话点继续, 接力者退场, 接着跑, 还有时间
    [Fact]
    public void EndlessRelayAfterTheArmourDropsAndTheEnergyRefills()
    {
        // Saves the character as unlocked and selected before starting, as the character screen
        // would.
        PlayerPrefs.SetString("Unlock_" + RoleData.NSNS_FormType.Nvchongke, "Unlock_");
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyUseForm.ToString(), (int)RoleData.NSNS_FormType.Nvchongke);
        StartEndless();
        PlayerManager pm = PlayerManager.ins;
        // The armour flag drops when the energy runs out. Swiping right then moves the hero onto
        // the lane with energy beans.
        RunUntil(() => !pm.armor, 3000);
        Cmd("swipe right");
        RunUntil(() => pm.bJieliProcessing, 1500);
        Assert.Contains("Eff_DanMu_Center_FansJieli", Cmd("screen"));
        // Finds the one PlayerManager other than the hero; SingleOrDefault throws if more than one
        // other exists.
        Func<PlayerManager> jieli = () => Object.FindObjectsOfType<PlayerManager>().SingleOrDefault(p => p != pm);
        RunUntil(() => jieli() != null, 200);
        Assert.Equal("接力者", jieli().name);
        Assert.True(Vector3.Dot(jieli().transform.position - pm.transform.position, pm.transform.forward) > 0);    // 接力者在前面
        RunUntil(() => pm.armor, 1000);
        // A negative dot product along the hero's forward direction shows the relay runner is now
        // behind, so the two have swapped places.
        Assert.True(Vector3.Dot(jieli().transform.position - pm.transform.position, pm.transform.forward) < 0);    // 换过位置
        RunUntil(() => !pm.bJieliProcessing, 200);
        Cmd("click GodBLL/TeachPool/Teach_Dialog001/ContinueRun");
        Frames(60);
        Assert.Null(jieli());
        Assert.Same(pm, PlayerManager.ins);
        Assert.True(pm.armor);
        // Time must be back at normal speed once the dialog is closed and the relay is over.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameMainBLL.ins.uiRootBLL.fTimeGame_endless > 10f);
        Vector3 pos = pm.transform.position;
        Frames(20);
        Assert.NotEqual(pos, pm.transform.position);
    }

    // 过了第一关 (存档里) 回主菜单: 解锁冲客的教学一秒后亮出"冲客"按钮
    [Fact]
    public void MenuUnlockStepHighlightsTheCharacterButton()
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 2);
        ToMainMenu();
        Frames(60);
        // Single() requires exactly one teaching step in the UnlockFensi_Main group.
        TeachInfo step = Object.FindObjectsOfType<TeachInfo>().Single(t => t.group == Enum_TeachGroup.UnlockFensi_Main);
        Assert.Equal("ClickJueSe", step.name);
        Assert.Equal(TeachBLL.ins.transNewParent, step.transform.parent);
        Assert.True(TeachBLL.ins.transHand.gameObject.activeSelf);
    }

    // 测试场景 TestParticleSystem: 点 New 出一个 bianshen 特效, 粒子放完 (时长加寿命 10 秒) 它回到池里; 池再给出来的同样放完才回去
    [Fact]
    public void TestSceneEffectDespawnsWhenItsParticlesStop()
    {
        Start("TestParticleSystem");
        Frames(1);
        // Two rounds: the second New takes the effect back out of the pool, and it must also
        // despawn once its particles stop.
        for (int i = 0; i < 2; i++)
        {
            Cmd("click New");
            Frames(5);
            Assert.Contains("bianshen", Cmd("screen"));
            Frames(550);
            Assert.DoesNotContain("bianshen", Cmd("screen"));
        }
    }

    // 第五关已过 (存档里, 选关的教学也做过): 选关界面点无尽模式, 读完进无尽; 第一次无尽的说明点继续
    void StartEndless()
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 6);
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeySelectStageFirst.ToString(), Enum_TeachGroup.SelectStage.ToString());
        ToStageSelect();
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/ClickWuJinMoShi");
        // 300 frames let the endless stage load before the first-run dialog is continued.
        Frames(300);
        Cmd("click GodBLL/TeachPool/Teach_Dialog001/ContinueRun");
        Frames(50);
    }

    // 跑到条件成立为止; Boss 出场了, 怒气满就放技能
    void RunUntil(Func<bool> cond, int max)
    {
        // SkillAtTheBoss runs before every frame. If the condition still fails after max frames,
        // the Assert ends the test.
        for (int i = 0; i < max && !cond(); i++)
        {
            SkillAtTheBoss();
            Frames(1);
        }
        Assert.True(cond());
    }

    // 回包在游戏线程的帧里到: 跑帧等到 (最多 10 秒)
    void Until(Func<bool> cond)
    {
        // Up to 1000 rounds of one frame plus a 10 ms sleep.
        for (int i = 0; i < 1000 && !cond(); i++) { Frames(1); Thread.Sleep(10); }
        Assert.True(cond());
    }

    // 别的玩家的客户端发来的 1000: 新玩家, 名字, 最高分 (请求包同 Net)
    static void OtherPlayer(string url, string name, int score)
    {
        // Writes three ints (0, 1000, 3) and then three fields, each prefixed with a byte: (0, int
        // -1), (1, name), (0, score). BinaryWriter writes the string with a length prefix.
        // EnsureSuccessStatusCode throws on a non-success reply, failing the seeding.
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write(0); w.Write(1000); w.Write(3);
        w.Write((byte)0); w.Write(-1);
        w.Write((byte)1); w.Write(name);
        w.Write((byte)0); w.Write(score);
        using (HttpClient client = new HttpClient()) client.PostAsync(url, new ByteArrayContent(ms.ToArray())).Result.EnsureSuccessStatusCode();
    }
}
