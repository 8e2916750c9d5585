/*
 * Plays runs in which the boss throws cars or buses at the hero and the hero's skill flies down
 * the track, then checks hearts, coins and how far the skill travels. AheadInLane supplies the
 * geometry for the throw and box checks by projecting an object's offset onto the hero's right and
 * forward axes. Thrown polls frames for a Car or Bus that is in the hero's lane and a short way
 * ahead, and the throw tests wait on it before swiping and counting hearts. Where the boss's
 * random choice of move can keep a throw from coming, the tests start fresh runs, up to four
 * times.
 */
using System.Linq;
using UnityEngine;
using dradevan.Item;
using Xunit;

public class BossSkillTests : TestScene
{
    /// <summary>
    /// Path prefix of the item manager; tests append item group and slot names to it to reach
    /// placed objects and their triggers.
    /// </summary>
    const string strItems = "GodBLL/God/GameMainRoot/GameMain/objBaseViewParent/itemManager/";

    // 在英雄前方, 他这条道上的距离 (不在这条道上是 -1)
    static float AheadInLane(PlayerManager pm, Transform t)
    {
        Vector3 d = t.position - pm.transform.position;
        // A sideways offset under 1 unit counts as the same lane, and the result is then the
        // signed forward distance, so objects behind give negatives. Example: 0.4 right and 10
        // ahead gives 10, while 2 right gives -1.
        return Mathf.Abs(Vector3.Dot(d, pm.transform.right)) < 1f ? Vector3.Dot(d, pm.transform.forward) : -1f;
    }

    // Boss 扔到英雄这条道上、迎面而来的车 (一趟跑完还没有: null)
    ItemNode Thrown(PlayerManager pm)
    {
        for (int i = 0; i < 150; i++)
        {
            Frames(5);
            // The 8 to 15 window catches an oncoming item before it reaches the hero: one 20 ahead
            // is skipped until it closes in, and an item out of the lane fails through the -1.
            ItemNode item = Object.FindObjectsOfType<ItemNode>().FirstOrDefault(n => (n.strPrefabName == "Car" || n.strPrefabName == "Bus") && AheadInLane(pm, n.transform) > 8f && AheadInLane(pm, n.transform) < 15f);
            if (item != null) return item;
        }
        return null;
    }

    // Boss 的远程技能把车扔到英雄这条道上 (小技能 FarNormal1_Zhutian 的小车, 大招 BusGo_Posture 的大巴), 迎面而来:
    // 撞上扣一颗心, 换道就躲开. Boss 随机出招 (近身或远程), 转弯时扔的落在路外, 手势关卡里换不了道: 一趟没碰上就再跑一趟
    [Fact]
    public void BossFarSkillThrowsItsItemsAtTheHero()
    {
        foreach (bool bDodge in new bool[] { false, true })
        {
            bool bMet = false;
            for (int iRun = 0; iRun < 4 && !bMet; iRun++)
            {
                PlayerManager pm = StartRun();
                // Touching the BossActive trigger on the player wakes the boss without running to
                // it.
                Cmd("touch " + strPlayer + " " + strItems + "ItemGroup001/000/TempRoot/004/001/Triggers/BossActive");
                // Takes thrown items one after another in the same run until one counts or Thrown
                // returns null.
                for (ItemNode item = Thrown(pm); item != null && !bMet; item = Thrown(pm))
                {
                    Vector3 v3Forward = pm.transform.forward;
                    int iHeart = pm.iHeart;
                    if (bDodge) Cmd("swipe left");
                    // Waits at most 60 frames, until the item is 3 units behind the hero along the
                    // saved forward or the item reference becomes null.
                    for (int i = 0; i < 60 && item != null && Vector3.Dot(item.transform.position - pm.transform.position, v3Forward) > -3f; i++) Frames(1);
                    // A throw counts only when the hero did not turn and ended in the left lane
                    // exactly when dodging.
                    bMet = pm.transform.forward == v3Forward && (pm.playerCurrentRoad == Enum_PlayerCurrentRoad.Left) == bDodge;   // 手势关卡里划动不换道
                    if (bMet) Assert.Equal(bDodge ? iHeart : iHeart - 1, pm.iHeart);
                    else if (pm.playerCurrentRoad == Enum_PlayerCurrentRoad.Left) Cmd("swipe right");
                }
            }
            Assert.True(bMet);
        }
    }

    // 独魔将 (第二关) 的远程技能照招式文件 (StreamingAssets/PostureData) 扔车: 落在英雄所在的道上 (他换到了左道),
    // 朝他飞来 (比他自己跑得快), 撞上扣一颗心
    [Fact]
    public void DuMoJiangsPosturesThrowAtTheHerosLane()
    {
        // 之前的游戏留下的存档: 教学关玩过, 第一关三星过了, 第二关前的剧情看过了
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString(), 1);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryIndex.ToString(), 2);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 2);
        // The star key is the key name with the stage number appended, here 3 stars for stage 1.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStageStarSave.ToString() + 1, 3);
        ToMainMenu();
        GodBLL.GoToSelectStageUI();
        Frames(5);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/arrStageNode1/StageNode_2");
        Frames(2);
        Cmd("click GodBLL/UI/GameStartPauseUiRoot/ClickButton2");
        for (int i = 0; i < 1200 && !(BasicBoss.ins is DuMoJiang && BasicBoss.AliveAndActive()); i++) Frames(1);     // 跑到 Boss 跟前, 它出场
        PlayerManager pm = PlayerManager.ins;
        Cmd("swipe left");

        ItemNode item = Thrown(pm);
        Assert.Equal(Enum_PlayerCurrentRoad.Left, pm.playerCurrentRoad);
        // Example: read at 12 ahead, the item must be under 9.5 ahead five frames later.
        float fDis = AheadInLane(pm, item.transform);
        Frames(5);
        Assert.True(fDis - AheadInLane(pm, item.transform) > 2.5f);     // 英雄自己 5 帧跑 1.5 米
        int iHeart = pm.iHeart;
        for (int i = 0; i < 60 && pm.iHeart == iHeart; i++) Frames(1);     // 大招的第二辆随后就到, 只看这一辆
        Assert.Equal(iHeart - 1, pm.iHeart);
        Assert.True(Vector3.Dot(item.transform.position - pm.transform.position, pm.transform.forward) < 5f);      // 它到了跟前 (大巴长 8 米)
    }

    // 英雄的技能撞上左道 45 米处的箱子: 箱子被撞飞, 爆出金币 (一颗心的伤害 1~5 个, 同刀兵), 金币飞到英雄身上, 算进金币
    [Fact]
    public void HeroSkillHittingABoxBurstsCoins()
    {
        PlayerManager pm = StartRun();
        Cmd("swipe left");
        Frames(20);
        Cmd("click GodBLL/God/GameMainRoot/GameMain/ClickSkill");
        string strBox = strItems + "ItemGroup001/000/TempRoot/005";
        HeroSkill skill = null;
        // Loops until a skill exists and has come within 1 unit of the box's in-lane distance, for
        // at most 120 frames.
        for (int i = 0; i < 120 && (skill == null || AheadInLane(pm, skill.transform) < AheadInLane(pm, GameObject.Find(strBox).transform) - 1f); i++)
        {
            Frames(1);
            skill = Object.FindObjectOfType<HeroSkill>();
        }
        Cmd("touch GodBLL/God/GameMainRoot/GameMain/" + skill.name + " " + strBox + "/Triggers/Hurt");     // 箱子的触发器没有给盒子, 接触由 touch 送
        Frames(2);
        Assert.False(GameObject.Find(strBox).transform.Find("Triggers").gameObject.activeSelf);
        int iCoins = Object.FindObjectsOfType<Money_EnemyBurst>().Count(m => m.name.StartsWith("Item_Money_EnemyBurst"));
        Assert.InRange(iCoins, 1, 5);
        Frames(200);                                                 // 金币追上英雄, 被吃掉
        Assert.Equal(iCoins, GameMainBLL.ins.iStageEarnMoney);
    }

    // 技能物体向前飞, 离英雄 120 米 (fDistanceFromPlayer) 才回到对象池; 池子再发出去的那个 (暂停界面点"重新开始", 再放一次) 也飞到头
    [Fact]
    public void ASkillHandedOutAgainByThePoolFliesItsWholeWay()
    {
        StartRun();
        foreach (bool bAgain in new bool[] { false, true })
        {
            if (bAgain)
            {
                Cmd("click GodBLL/God/GameMainRoot/GameMain/objPauseRoot/Pause");
                Frames(5);
                Cmd("click GodBLL/UI/GamePauseUiRoot/ClickButton1");
                Frames(200);
            }
            Cmd("click GodBLL/God/GameMainRoot/GameMain/ClickSkill");
            float fFar = 0f;
            for (int i = 0; i < 300; i++)
            {
                Frames(1);
                HeroSkill skill = Object.FindObjectOfType<HeroSkill>();
                if (skill != null) fFar = Mathf.Max(fFar, Vector3.Distance(skill.transform.position, PlayerManager.ins.transform.position));
            }
            // A maximum between 110 and 121 shows that each pass's skill reached about the 120
            // unit distance before it went away.
            Assert.InRange(fFar, 110f, 121f);
        }
    }
}
