/*
 * Wraps the GA analytics calls in static helpers for stage start, finish and fail, payments,
 * purchases, item use, rewards and in-game events. Integer stage numbers go through GetLevelName,
 * while the string overloads pass a level name on unchanged. Enum values are reported by their
 * ToString() names, so renaming an enum member changes the key that gets reported. Event
 * parameters are packed into one comma-separated key=value string.
 */
using dradevan.Item;
using Umeng;

/// <summary>
/// 友盟统计：关卡、消费、奖励和游戏中的事件
/// </summary>
public class CountTools
{
    public enum Enum_BuyType
    {
        升级道具,
        升级冲客,
        解锁冲客,
        跳过任务,
    }

    public enum Enum_UM_EventID
    {
        Event_QuitStage,
        Event_RestartStage,
        Event_UseSkill,
        Event_Revive,
        Event_HeroDead,
    }

    /// <summary>
    /// Example: stage 12 becomes "Stage_12". The int overloads of start, finish and fail all share
    /// this format.
    /// </summary>
    private static string GetLevelName(int iStage)
    {
        return "Stage_" + iStage;
    }

    //---------- 关卡 ----------
    public static void UM_StageStart(int iStage)
    {
        GA.StartLevel(GetLevelName(iStage));
    }

    public static void UM_StageFinish(int iStage)
    {
        GA.FinishLevel(GetLevelName(iStage));
    }

    public static void UM_StageFinish(string strLevel)
    {
        GA.FinishLevel(strLevel);
    }

    public static void UM_StageFail(int iStage)
    {
        GA.FailLevel(GetLevelName(iStage));
    }

    public static void UM_StageFail(string strLevel)
    {
        GA.FailLevel(strLevel);
    }

    //---------- 消费和奖励 ----------
    public static void UM_Pay(SomeCode.Enum_PayCodeType eCode, int iRMB, int iAmount, int iCoin)
    {
        // The first argument is unit price times amount. For example, iRMB 6 and iAmount 2 report
        // 12, and the unit price 6 is also passed separately as the last argument.
        GA.Pay(iRMB * iAmount, GA.PaySource.移动, eCode.ToString(), iAmount, iRMB);
    }

    public static void UM_Buy(Enum_BuyType eType, int iAmount, int iPrice)
    {
        GA.Buy(eType.ToString(), iAmount, iPrice);
    }

    public static void UM_UseItem(Enum_ItemID eItem, int iAmount, int iPrice)
    {
        GA.Use(eItem.ToString(), iAmount, iPrice);
    }

    public static void UM_EarnCoin(int iCoin, GA.BonusSource source)
    {
        GA.Bonus(iCoin, source);
    }

    public static void UM_OtherJiangLi(Enum_ItemID eItem, int iAmount, int iPrice, GA.BonusSource source)
    {
        GA.Bonus(eItem.ToString(), iAmount, iPrice, source);
    }

    //---------- 事件 ----------
    public static void UM_Event_QuitStage(Enum_UM_EventID eID)
    {
        // Reports only the event name, with no parameters. Any member of Enum_UM_EventID can be
        // passed here.
        GA.Event(eID.ToString());
    }

    public static void UM_Event_UseSkill(int iSkillCount, int iEndType)
    {
        // The parameter string reads "count=3,end=1" for 3 skills and end type 1.
        GA.Event(Enum_UM_EventID.Event_UseSkill.ToString(), "count=" + iSkillCount + ",end=" + iEndType);
    }

    public static void UM_Event_Revive(bool bPay, int iChongkeLevel)
    {
        // C# prints bools as True or False, so a paid revive at level 2 gives "pay=True,level=2".
        GA.Event(Enum_UM_EventID.Event_Revive.ToString(), "pay=" + bPay + ",level=" + iChongkeLevel);
    }

    public static void UM_Event_HeroDead(bool bArmor, string strForm, int iChongkeLevel, bool bSkillBuff, bool bSpeedUp, bool bTimeLimited, string strReason)
    {
        // strForm and strReason are inserted as they are, so any comma inside them sits next to
        // the separators.
        GA.Event(Enum_UM_EventID.Event_HeroDead.ToString(), "armor=" + bArmor + ",form=" + strForm + ",level=" + iChongkeLevel
            + ",skill=" + bSkillBuff + ",speedup=" + bSpeedUp + ",timelimited=" + bTimeLimited + ",reason=" + strReason);
    }
}
