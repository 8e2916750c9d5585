using System.Linq;
using UnityEngine;
using dradevan.Item;
using Xunit;

public class BossSkillTests : TestScene
{
    const string strItems = "GodBLL/God/GameMainRoot/objBaseViewParent/itemManager/";
    const string strBoss = strItems + "ItemGroup001/000/TempRoot/004/001";     // 第一关 100 米处的 Boss (Stage_1_01)

    PlayerManager StartRun()
    {
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);   // 教学关已通过, 自由操作
        StartStageOne();
        return PlayerManager.ins;
    }

    // 英雄前方, 自己这条道上的距离 (不在这条道上是 -1)
    static float AheadInLane(PlayerManager pm, Transform t)
    {
        Vector3 d = t.position - pm.transform.position;
        return Mathf.Abs(Vector3.Dot(d, pm.transform.right)) < 1f ? Vector3.Dot(d, pm.transform.forward) : -1f;
    }

    // Boss 的远程技能把车扔到英雄这条道上 (小技能 FarNormal1_Zhutian 的小车, 大招 BusGo_Posture 的大巴): 撞上扣一颗心
    [Fact]
    public void BossFarSkillThrowsItsItemsAtTheHero()
    {
        PlayerManager pm = StartRun();
        Cmd("touch " + strPlayer + " " + strBoss + "/Triggers/BossActive");
        // 扔在英雄前方 (Boss 那里), 英雄这条道上, 迎面而来 (转弯时扔出的落在路外, 不算)
        ItemNode item = null;
        for (int i = 0; i < 120 && item == null; i++)
        {
            Frames(10);
            item = Object.FindObjectsOfType<ItemNode>().FirstOrDefault(n => (n.strPrefabName == "Car" || n.strPrefabName == "Bus") && AheadInLane(pm, n.transform) > 5f);
            float fDis = item != null ? AheadInLane(pm, item.transform) : 0f;
            Frames(5);
            if (item != null && !(fDis < 15f && AheadInLane(pm, item.transform) < fDis - 1f && AheadInLane(pm, item.transform) > 0f)) item = null;
        }
        Assert.NotNull(item);

        int iHeart = pm.iHeart;
        Cmd("touch " + strPlayer + " " + Trigger(n => n == item, "Hurt"));
        Assert.Equal(iHeart - 1, pm.iHeart);
    }

    // 英雄的技能撞上左道 45 米处的箱子: 箱子被撞飞, 爆出金币 (每颗心的伤害 1~5 个)
    [Fact]
    public void HeroSkillHittingABoxBurstsCoins()
    {
        PlayerManager pm = StartRun();
        Cmd("swipe left");
        Frames(20);
        Cmd("click GodBLL/God/GameMainRoot/ClickSkill");
        ItemNode box = GameObject.Find(strItems + "ItemGroup001/000/TempRoot/005").GetComponent<ItemNode>();
        HeroSkill skill = null;
        for (int i = 0; i < 120 && (skill == null || AheadInLane(pm, skill.transform) < AheadInLane(pm, box.transform) - 1f); i++)
        {
            Frames(1);
            skill = Object.FindObjectOfType<HeroSkill>();
        }
        Assert.InRange(AheadInLane(pm, skill.transform) - AheadInLane(pm, box.transform), -1f, 1f);
        Cmd("touch GodBLL/God/GameMainRoot/" + skill.name + " " + strItems + "ItemGroup001/000/TempRoot/005/Triggers/Hurt");
        Frames(2);
        int iCoins = Object.FindObjectsOfType<Money_EnemyBurst>().Count(m => m.name.StartsWith("Item_Money_EnemyBurst"));
        Assert.InRange(iCoins, 1, 5);
        Assert.False(box.transform.Find("Triggers").gameObject.activeSelf);
    }
}
