/*
 * Plays whole stages frame by frame, answering tutorial swipe prompts and dialogs along the way.
 * ToStoryBeforeStage writes a save before the main menu is reached, so stage n's story comes up
 * next; QuitStoryAndPlay and PlayStage then start stage n from stage select. RunUntil and
 * PlayUntil form the main loop: each frame, PlayUntil handles skills, prompts and dialogs and then
 * tests the condition, with a cap of 5000 frames before the final assert. After a run, tests check
 * stars, items, coins, unlocks, QTE results and boss state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Item;
using dradevan.Tools;

public class StageTests : TestScene
{
    const string strSelect = "GodBLL/UI/NSNSSelectStageRoot_33/";
    const string strAccount = "GodBLL/UI/GameAccountUiRoot_33/";

    // 之前的游戏留下的存档: 前 n-1 关都已三星通过, 教学关已玩过, 第 n 关前的剧情还没看; 开游戏, 主菜单点进关卡, 先出来这段剧情
    void ToStoryBeforeStage(int n)
    {
        // Every key is written before ToMainMenu, so the session starts from this save.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
        // Story index n-1 makes the story before stage n the next unread one; for n=3 it saves 2.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryIndex.ToString(), n - 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), n);
        // Stages 1 to n-1 get 3 stars each; for n=2 only stage 1 is written.
        for (int i = 1; i < n; i++) PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStageStarSave.ToString() + i, 3);
        ToMainMenu();
        Cmd("click " + strMenu + "ClickStage_EnterGame");
    }

    // 关掉剧情, 到选关界面玩第 n 关
    void QuitStoryAndPlay(int n)
    {
        Cmd("click GodBLL/UI/StoryRoot/Quit");
        // Five frames let stage select appear after the story closes.
        Frames(5);
        PlayStage(n);
    }

    // 选关界面点第 n 关, 开始界面点"开始", 读取条走完
    void PlayStage(int n)
    {
        // Node arrays count from 0, so stage n is under arrStageNode(n-1); stage 3, for example,
        // is arrStageNode2/StageNode_3.
        Cmd("click " + strSelect + "arrStageNode" + (n - 1) + "/StageNode_" + n);
        Frames(2);
        Cmd("click GodBLL/UI/GameStartPauseUiRoot/ClickButton2");
        // After 150 frames for loading, the stage name and running state are asserted, so an
        // unfinished load fails here rather than later.
        Frames(150);
        Assert.Equal("Stage_" + n, GameMainBLL.ins.strStageName);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
    }

    /// <summary>
    /// Recurses to the root and joins the names with '/', giving the full path that click and touch
    /// commands take.
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // 跑到条件成立为止
    void RunUntil(System.Func<bool> done)
    {
        // Stops as soon as done holds, or after 5000 frames. done is evaluated once more for the
        // assert; when done is PlayUntil, that extra call also runs one more handling step.
        for (int i = 0; i < 5000 && !done(); i++) Frames(1);
        Assert.True(done());
    }

    // 像玩家一样跑完这一关: 教学停下来要划就照屏幕上的提示 (Teach_…) 划, 对话框点屏幕继续; 过关触发器和终点柱子是跑过去碰到的; 到结算
    static readonly string[,] arrTeachSwipe = { { "Teach_MoveLeft", "left" }, { "Teach_MoveRight", "right" }, { "Teach_Jump", "up" }, { "Teach_Slide", "down" } };
    void PlayToTheEnd()
    {
        // Prompts and dialogs are handled every frame until the game state becomes Account.
        RunUntil(() => PlayUntil(() => GodBLL.gameState == Enum_GameState.Account));
        Frames(300);   // 结算界面: 时间、星、金币一项项出来
    }

    bool PlayUntil(System.Func<bool> done)
    {
        SkillAtTheBoss();
        // The screen dump is read only while the player waits for input. Each Teach_ sprite found
        // maps to its swipe through arrTeachSwipe; for example, Teach_Jump sends swipe up.
        if (PlayerManager.ins != null && PlayerManager.ins.waitForInput)
        {
            string screen = Cmd("screen");
            for (int i = 0; i < arrTeachSwipe.GetLength(0); i++)
                if (screen.Contains(arrTeachSwipe[i, 0])) Cmd("swipe " + arrTeachSwipe[i, 1]);
            // Ten frames let the swipe take effect before the next check.
            Frames(10);
        }
        TeachDialog dialog = Object.FindObjectOfType<TeachDialog>();
        // The dialog's ContinueRun child is clicked by the dialog's full path.
        if (dialog != null && dialog.gameObject.activeInHierarchy) Cmd("click " + PathOf(dialog.transform) + "/ContinueRun");
        // done is tested after this frame's handling, and its result goes back to RunUntil.
        return done();
    }

    // 新玩家第一次过第一关, 两个特殊任务 (放技能, 吃磁铁) 都做到: 首次通关奖励有第一个冲客要的 10 个粉丝碎片;
    // 结算的教学带去冲客界面, 解锁它 (150 金币和碎片), 选上它
    [Fact]
    public void StageOneFirstPassRewardUnlocksTheFirstCharacter()
    {
        ToStageSelect();
        PlayStage(1);
        Transform pm = PlayerManager.ins.transform;
        ItemNode magnet = Object.FindObjectsOfType<ItemNode>().First(n => n.itemID == Enum_ItemID.CiTie);
        // The dot product of the offset with forward is the distance ahead of the player, so this
        // stops once the magnet is less than 2 units ahead, which also covers a magnet already
        // behind.
        RunUntil(() => PlayUntil(() => Vector3.Dot(magnet.transform.position - pm.position, pm.forward) < 2f));
        // The player is made to touch the magnet's Eat trigger, and then the skill button is
        // clicked.
        Cmd("touch " + strPlayer + " " + Trigger(n => n == magnet, "Eat"));
        Cmd("click GodBLL/God/GameMainRoot/GameMain/ClickSkill");
        PlayToTheEnd();
        Assert.Equal(10, GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian));
        // Coins after the account screen are the baseline for the 150 charged by the unlock.
        int coins = GodBLL.publicData.attrJinBi;
        Cmd("click " + strAccount + "ClickHuaZuangJian");
        Frames(60);
        string strRoot = "GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/";
        // Cmd must return an empty string for the tutorial's unlock button.
        Assert.Equal("", Cmd("click " + strRoot + "objFirstStep_TeachUnlock/UnLockFirstChongke"));    // 教学里标记出来了
        Frames(60);
        Assert.True(GameObject.Find(strRoot + "objXZ_atTeach").activeInHierarchy);
        Assert.Equal("", Cmd("click GodBLL/UI/TeachRoot/transNewParent/Click_XZ"));     // 教学把它移到高亮处, 就在那里点
        Assert.Null(Message());
        // Form 0 becomes the selected character, all fragments are spent and 150 coins are
        // charged.
        Assert.Equal((RoleData.NSNS_FormType)0, GodBLL.formType_NSNS);
        Assert.Equal(0, GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian));
        Assert.Equal(coins - 150, GodBLL.publicData.attrJinBi);
    }

    // 三星过关: 结算界面上时间从 111 数到用时, 进度条走满, 三颗星都亮
    [Fact]
    public void ThreeStarWinShowsThreeStars()
    {
        StartRun();
        PlayToTheEnd();
        GameAccountUiRoot_33 account = Object.FindObjectOfType<GameAccountUiRoot_33>();
        // Every star object must be active, the star bar full, and 3 stars saved for stage 1.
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
            PlayToTheEnd();
            Assert.Equal(3, GodBLL.ins.GetPrefab_StageStar(n));
            // starGetAll grows by 3 per stage, so it is 3n after stage n; after stage 3 it is 9.
            Assert.Equal(3 * n, ConstValue.starGetAll);
            Cmd("click " + strAccount + "ClickSelectStage");
            Frames(5);
            // Each win raises iStageIndexMax to n+1, which opens the next node for the following
            // PlayStage.
            Assert.Equal(n + 1, ConstValue.iStageIndexMax);
        }
        Cmd("click " + strSelect + "rootStatic/ClickWuJinMoShi");
        Frames(150);
        // No message means the endless button was not refused after stage five.
        Assert.Null(Message());
        Assert.Equal("Stage_Endless", GameMainBLL.ins.strStageName);
    }

    // 第三关 (答题模式) 第一次玩是最强大脑教学: 跑到 QTE 出箭头题 (答案向上, 屏幕上只有左边的上箭头); 教学要左划, 左道的上箭头吃到, 答对;
    // 教学要右划回中间, 第二道题两边的箭头都没吃到就过去了, 答错. 再玩一次, 题是随机的: 划到屏幕上箭头那一边, 答对; 下一题划到另一边, 答错
    [Fact]
    public void QteInARunIsAnsweredRightThenWrong()
    {
        ToStoryBeforeStage(3);
        QuitStoryAndPlay(3);
        PlayerManager pm = PlayerManager.ins;
        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        QTEViewBLL view = Object.FindObjectOfType<QTEViewBLL>();

        RunUntil(() => view.objRoot.activeSelf);
        Assert.Contains("spriteArrowLeft [QTE_Up]", Cmd("screen"));
        Assert.DoesNotContain("spriteArrowRight", Cmd("screen"));
        // After the arrows appear, the run stops for the tutorial prompt.
        RunUntil(() => pm.waitForInput);
        Assert.Contains("Teach_MoveLeft", Cmd("screen"));
        Cmd("swipe left");
        RunUntil(() => !view.objRoot.activeSelf);
        // QTE_GetPrevResult gives the last answer: true after the left lane's up arrow is eaten.
        Assert.True(ui.QTE_GetPrevResult());
        Assert.Equal(Enum_PlayerCurrentRoad.Left, pm.playerCurrentRoad);

        RunUntil(() => pm.waitForInput);
        Assert.Contains("Teach_MoveRight", Cmd("screen"));
        Cmd("swipe right");
        RunUntil(() => view.objRoot.activeSelf);
        // The second question appears and closes with no swipe made; staying in the middle lane
        // gives a wrong answer.
        RunUntil(() => !view.objRoot.activeSelf);
        Assert.False(ui.QTE_GetPrevResult());
        Assert.Equal(Enum_PlayerCurrentRoad.Middle, pm.playerCurrentRoad);

        PlayToTheEnd();
        Cmd("click " + strAccount + "ClickSelectStage");
        Frames(5);
        PlayStage(3);
        pm = PlayerManager.ins;
        ui = GameMainBLL.ins.uiRootBLL;
        view = Object.FindObjectOfType<QTEViewBLL>();
        foreach (bool bRight in new[] { true, false })
        {
            RunUntil(() => view.objRoot.activeSelf);
            // bLeft is true when the arrow sprite is on the left side of the screen.
            bool bLeft = Cmd("screen").Contains("spriteArrowLeft [QTE_");
            // To answer right, the lane on the arrow's side is chosen; to answer wrong, the other
            // lane. For example, arrow left with bRight false gives Right.
            Enum_PlayerCurrentRoad road = bLeft == bRight ? Enum_PlayerCurrentRoad.Left : Enum_PlayerCurrentRoad.Right;
            // One lane per swipe, with 10 frames each, until the lane matches. The direction comes
            // from the enum order, with Left before Right.
            while (pm.playerCurrentRoad != road) { Cmd(road < pm.playerCurrentRoad ? "swipe left" : "swipe right"); Frames(10); }
            RunUntil(() => !view.objRoot.activeSelf);
            Assert.Equal(bRight, ui.QTE_GetPrevResult());
        }
    }

    // 第二关: 刀兵到跟前 (4 米内) 英雄出刀 (刀兵的攻击触发器没有盒子, touch 就是碰到), 打死的刀兵掉出粉丝碎片, 碎片飞到英雄身上, 存下;
    // 十个了, 跑到关底过关; 回主菜单进冲客界面, 李教练要 10 个粉丝碎片和 150 金币, 解锁
    [Fact]
    public void KilledDaoBingDropFanFragmentsThatUnlockACharacter()
    {
        ToStoryBeforeStage(2);
        QuitStoryAndPlay(2);
        Transform pm = PlayerManager.ins.transform;
        // lstMet holds enemies already attacked, so each one is hit only once while it is still on
        // the ground.
        System.Collections.Generic.List<ItemNode> lstMet = new System.Collections.Generic.List<ItemNode>();
        RunUntil(() =>
        {
            SkillAtTheBoss();
            // An enemy qualifies if it is a grounded Enemy1 not yet met that lies between 0 and 4
            // units ahead along the player's forward direction.
            ItemNode enemy = Object.FindObjectsOfType<ItemNode>().FirstOrDefault(n => n.strPrefabName == "Enemy1" && !n.GetComponent<Enemy1>().bFly && !lstMet.Contains(n) && Vector3.Dot(n.transform.position - pm.position, pm.forward) is > 0 and < 4);
            if (enemy != null)
            {
                lstMet.Add(enemy);
                // The player touches the enemy's Attack trigger, and the run then continues until
                // that enemy is flying.
                Cmd("touch " + strPlayer + " " + Trigger(n => n == enemy, "Attack"));
                RunUntil(() => enemy.GetComponent<Enemy1>().bFly);
                lstMet.Remove(enemy);   // 飞出去了, 对象池再拿出来就是新的刀兵
            }
            // The outer run ends when 10 fan fragments are held.
            return GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian) == 10;
        });
        PlayToTheEnd();

        Cmd("click " + strAccount + "ClickSelectStage");
        Frames(5);
        Cmd("click " + strSelect + "ClickBack");
        Frames(5);
        Cmd("click " + strMenu + "ClickJueSe");
        Frames(5);
        int coins = GodBLL.publicData.attrJinBi;
        Cmd("click GodBLL/UI/HuaZhuangJianRoot_33/HuaZhuangJianRoot/Click_UnLock");
        Frames(2);
        // After the unlock, form 0 is owned, the fragments are spent and 150 coins are charged.
        Assert.True(GodBLL.IsHaveChongKe((RoleData.NSNS_FormType)0));
        Assert.Equal(0, GodBLL.publicData.GetItemNum(Enum_ItemID.FenSiSuiPian));
        Assert.Equal(coins - 150, GodBLL.publicData.attrJinBi);
    }

    // 第三关 (答题模式) 过关得关卡凭证, 开启寻宝; 选关界面进寻宝, 花凭证进第一个寻宝关卡 (1001), 跑完:
    // 1001 进入冷却 (再来一次不让进, 重开游戏也还在冷却), 下一个 (1002) 开启
    [Fact]
    public void TreasureStageIsPlayedCoolsDownAndOpensTheNext()
    {
        ToStoryBeforeStage(3);
        QuitStoryAndPlay(3);
        PlayToTheEnd();
        // Clearing stage 3 gives 2 vouchers; entering 1001 later spends both, leaving 0.
        Assert.Equal(2, GodBLL.publicData.GetItemNum(Enum_ItemID.GuanQianPingZheng));
        Cmd("click " + strAccount + "ClickSelectStage");
        Frames(5);
        Cmd("click " + strSelect + "rootStatic/ClickXunBaoMoShi");
        Frames(5);
        Cmd("click GodBLL/UI/BaoXiangModel/objParent/1001/ClickEnter");
        Frames(150);
        Assert.Equal("Xunbao_1001", GameMainBLL.ins.strStageName);
        Assert.Equal(0, GodBLL.publicData.GetItemNum(Enum_ItemID.GuanQianPingZheng));
        PlayToTheEnd();
        Cmd("click " + strAccount + "ClickOnceMore");
        // Replaying right away is refused with a cooldown message.
        Assert.Contains("冷却", Message());
        Frames(300);

        // Restart checks that the cooldown and the opened next node are still there in a new
        // session.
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
        // Node 1001 shows its cooldown and hides its enter button, 1002 has its cover removed, and
        // 1003 is still covered.
        Assert.True(first.objCD.activeSelf);
        Assert.False(first.objEnter.activeSelf);
        Assert.StartsWith("冷却时间:4分", first.label_3.text);
        Assert.False(second.objZheDang.activeSelf);
        Assert.True(nodes.Single(n => n.name == "1003").objZheDang.activeSelf);
    }

    // 两个 Boss 在各自的关卡: 第二关的独魔将, 第四关的诸天童子2 (进关前的剧情里出场的 Boss); 跑到 Boss 跟前它出场 (血条满),
    // 近身砍掉英雄一颗心; 英雄放技能 (开跑时怒气是满的), 技能物体碰到 Boss 的受击盒子, 掉血, 打死了血条收起
    [Fact]
    public void TwoBossesAreMetInTheirStagesAttackLoseLifeAndDie()
    {
        foreach (int n in new int[] { 2, 4 })
        {
            // Each pass restarts and rewrites the save for its own stage before playing.
            Restart();
            ToStoryBeforeStage(n);
            Assert.NotNull(GameObject.Find("GodBLL/UI/StoryRoot/obj3D_parent/" + (n == 2 ? "Boss_DuMoJiang" : "Boss_ZhutianTongzi")));
            QuitStoryAndPlay(n);
            GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
            // BasicBoss.ins is read only once a boss is alive and active.
            RunUntil(() => BasicBoss.AliveAndActive());
            BasicBoss boss = BasicBoss.ins;
            Assert.IsType(n == 2 ? typeof(DuMoJiang) : typeof(ZhutianTongzi2), boss);
            Assert.True(ui.objBossBlood.activeSelf);
            Assert.Equal(1f, ui.spriteBossBlood.fillAmount);
            int iHeart = PlayerManager.ins.iHeart;
            // Waits until the boss's close attack costs the hero a heart.
            RunUntil(() => PlayerManager.ins.iHeart < iHeart);

            Cmd("click GodBLL/God/GameMainRoot/GameMain/ClickSkill");
            // The skill object can take frames to appear, so the run continues until an active
            // HeroSkill exists.
            RunUntil(() => Object.FindObjectsOfType<HeroSkill>().Any(h => h.gameObject.activeInHierarchy));
            HeroSkill skill = Object.FindObjectsOfType<HeroSkill>().First(h => h.gameObject.activeInHierarchy);
            // The active skill is made to touch the HitBoss trigger under the boss's Triggers
            // child, both given by full path.
            Cmd("touch " + PathOf(skill.transform) + " " + PathOf(boss.transform) + "/Triggers/HitBoss");
            Frames(2);
            // One hit leaves 0 life: the boss goes inactive, its health bar hides and its node is
            // flagged dead.
            Assert.Equal(0f, boss.fBossLife);
            Assert.False(boss.IsActive());
            Assert.False(ui.objBossBlood.activeSelf);
            Assert.True(boss.GetComponent<ItemNode>().isBossDead);
        }
    }

    // 第四关过了 (没有第五关前的剧情, 剧情表只有四行): 主菜单直接到选关; 第五关换到右道, 跑上弹跳蘑菇, 英雄弹到 9 米高, 落回路面接着跑
    [Fact]
    public void JumpPadLaunchesTheHeroWhoLandsAgain()
    {
        ToStoryBeforeStage(5);
        Frames(5);
        PlayStage(5);
        PlayerManager pm = PlayerManager.ins;
        Cmd("swipe right");
        // After the right-lane swipe, the run continues until the hero is above 9 units, then
        // until sprint resumes; the height must then be back between 0 and 0.01.
        RunUntil(() => pm.transform.position.y > 9f);
        RunUntil(() => pm.GetMoveState() == Enum_PlayerMoveState.sprint);
        Assert.InRange(pm.transform.position.y, 0f, 0.01f);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
    }
}
