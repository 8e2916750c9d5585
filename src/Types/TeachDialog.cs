/*
 * Shows one tutorial popup and freezes play while it is up. SetDialog picks the message, voice
 * object and panel for a dialog type, sets the time scale to 0, marks the game as UI-paused, sets
 * the hide-UI flag and pauses the timers. DestroySelf undoes all of that and returns the object to
 * the "Teach" pool. ContinueRun, UseSkill and ContinueRun_Revive are the exits, and the type
 * stored by SetDialog decides which of them may close the dialog. Start shows the girl or boy
 * figure according to the chosen role.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 提示信息
/// </summary>
public class TeachDialog : MonoBehaviour
{
    Enum_TeachDialogType type;

    public UILabel labelText;
    public UILabel labelControlInfo;
    public GameObject objUseSkill;

    public GameObject objUserInputDialog;
    public GameObject objArrowWarning;

    bool isInit;
    public GameObject objOtherBorder;
    public GameObject objReviveBorder;
    public UISprite spriteTouchContinue;

    public GameObject objBoy;
    public GameObject objGirl;

    /// <summary>
    /// Becomes true once StopTimeCounter runs, so DestroySelf knows it must also resume the current
    /// timed-game counter.
    /// </summary>
    bool isPauseTimeCounter;

    public GameObject objSound19XingXing;
    public GameObject objSound20JiNengLengQue;
    public GameObject objSound21JiaShiDaoJu;
    public GameObject objSound22MeiLiZhiShu;
    public GameObject objSound23ShiFangJiNeng;

    /// <summary>
    /// The panels that ShowDialogType switches between; Init fills it once.
    /// </summary>
    List<GameObject> list = new List<GameObject>();

    void Start()
    {
        // Init may already have run if ShowDialogType was called before Start; the isInit guard
        // keeps the two panels from being added twice.
        Init();

        if (GodBLL.roleType_NSNS == RoleData.NSNS_RoleType.Wanglele)
        {
            objBoy.SetActive(false);
            objGirl.SetActive(true);
        }
        else
        {
            objBoy.SetActive(true);
            objGirl.SetActive(false);
        }
    }

    void Init()
    {
        if (isInit == false)
        {
            isInit = true;

            list.Add(objArrowWarning);
            list.Add(objUserInputDialog);
        }
    }

    /// <summary>
    /// 提示信息
    /// </summary>
    /// <param name="type"></param>
    public void SetDialog(Enum_TeachDialogType type)
    {
        // Resets to the plain border first; only the Revive case switches to the revive border
        // afterwards.
        ShowBackBorder(false, true);
        ShowHideInfo(true);
        this.type = type;

        // Every named case keeps this pause and only the default case undoes it, so an unhandled
        // type shows the plain border without pausing.
        GodBLL.gameState = Enum_GameState.Game_UI_Pause;
        dradevan.Tools.ConstValue.isHideUI = true;

        switch (type)
        {
            case Enum_TeachDialogType.EatEnergy:
                // Each message uses horizontal spacing 0 and vertical spacing 20, and colours
                // words with bracketed tags such as [ff0000]...[-].
                SetLabel("收集星星获得[ff0000]魅力值[-]，\n当左侧魅力指数达到峰值，\n会有[ff0000]冲客[-]出现接替您进行比赛", 0, 20);
                objSound19XingXing.SetActive(true);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();

                StopTimeCounter();
                break;
            case Enum_TeachDialogType.UseSkill:
                SetLabel("技能冷却已结束，\n点击[00ffff]技能[-]即可产生爆发速度", 0, 20);
                objSound20JiNengLengQue.SetActive(true);
                ShowDialogType(objUserInputDialog);
                // Shows the skill button so the player can finish this step; ContinueRun ignores
                // taps for this type.
                ShowHideSkillObject(true);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击右下角技能按钮");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();
                if (PlayerManager.ins != null)
                {
                    PlayerManager.ins.KeepRoleSafe();
                }
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.Archer:
                SetLabel("弓兵的[ff0000]箭支[-]虽然强大，        但却可以通过\n[00ff00]跳跃[-]或[00ff00]下滑[-]进行闪避", 0, 20);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.AllowInput:
                SetLabel("恭喜你！\n已经完成了[00ffff]基础操作[-]教学。\n后面会有更多的[ff0000]惊喜[-]等着你！", 0, 20);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.Boss:
                SetLabel("注意躲避Boss的技能攻击，[FF0000]释放技能[-]才可以给Boss造成[FF0000]伤害[-]", 0, 20);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.Revive:
                // Switches to the revive border. Because objReviveBorder is not in list,
                // ShowDialogType then hides both text panels.
                ShowBackBorder(true, false);

                ShowDialogType(objReviveBorder);
                GameRootBLL.SetTimeScale(0f);

                ShowHideInfo(false);
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.EndlessInGame:
                SetLabel("请注意路上的[00ff00]加时道具[-]，\n[ff0000]计时结束[-]，本次比赛也将结束\n坚持的时间越长，奖励越丰厚", 0, 20);
                objSound21JiaShiDaoJu.SetActive(true);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.AfterJieli:
                SetLabel("请维持您的[00ffff]魅力指数[-]，\n当魅力指数[ff0000]归零[-]时，\n您的冲客就会离开", 0, 20);
                objSound22MeiLiZhiShu.SetActive(true);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.DirectReverse:
                SetLabel("挑战失败后,进入反向惩罚。\n上下、左右操作对调。", 0, 20);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();
                StopTimeCounter();
                break;
            case Enum_TeachDialogType.AllowInput_Brain:
                SetLabel("恭喜你！\n已经完成了[00ffff]最强大脑[-]教学。\n操作解锁，更多[ff0000]惊喜[-]等着你！", 0, 20);
                ShowDialogType(objUserInputDialog);
                GameRootBLL.SetTimeScale(0f);

                SetControlInfo("点击屏幕继续");
                spriteTouchContinue.spriteName = Enum_TeachDialogSprite.DJJX.ToString();
                StopTimeCounter();
                break;
            default:
                GodBLL.gameState = Enum_GameState.Game_Running;
                dradevan.Tools.ConstValue.isHideUI = false;
                break;
        }
    }
    /// <summary>
    /// 游戏暂停
    /// </summary>
    void StopTimeCounter()
    {
        // Pauses the shared counters and, when a game main instance exists, the current timed game
        // in the UI root.
        TimeCounter.PauseSomeCounter();

        if (GameMainBLL.ins != null)
        {
            GameMainBLL.ins.uiRootBLL.Pause_TimeGame_Curr();
        }

        isPauseTimeCounter = true;
    }

    /// <summary>
    /// The null checks let a prefab leave out either border.
    /// </summary>
    void ShowBackBorder(bool showRevive, bool showOther)
    {
        if (objReviveBorder != null)
        {
            objReviveBorder.SetActive(showRevive);
        }

        if (objOtherBorder != null)
        {
            objOtherBorder.SetActive(showOther);
        }
    }
    void ShowHideInfo(bool show)
    {
    }
    void SetControlInfo(string text)
    {
    }
    /// <summary>
    /// 选中需要显示的物体;并隐藏其他物体
    /// </summary>
    /// <param name="showObj"></param>
    void ShowDialogType(GameObject showObj)
    {
        Init();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                // Equals compares references here, so only the panel passed in stays active.
                // Passing objReviveBorder, which is not listed, turns off both objArrowWarning and
                // objUserInputDialog.
                list[i].SetActive(list[i].Equals(showObj));
            }
        }
    }

    /// <summary>
    /// 设置提示信息
    /// </summary>
    /// <param name="text"></param>
    /// <param name="spacingX"></param>
    /// <param name="spacingY"></param>
    void SetLabel(string text, int spacingX, int spacingY)
    {
        // Spacing is written only together with the text, and nothing happens when no label is
        // assigned.
        if (labelText != null)
        {
            labelText.text = text;
            labelText.spacingX = spacingX;
            labelText.spacingY = spacingY;
        }
    }
    /// <summary>
    /// 技能按钮
    /// </summary>
    /// <param name="show"></param>
    void ShowHideSkillObject(bool show)
    {
        if (objUseSkill != null)
        {
            objUseSkill.SetActive(show);
        }
    }

    /// <summary>
    /// 游戏运行
    /// </summary>
    void DestroySelf()
    {
        // Restores time scale 1 and the running state even if SetDialog never paused anything.
        TimeCounter.ResumeSomeCounter();
        GameRootBLL.SetTimeScale(1f);
        // Despawns into the "Teach" pool with no delay; the code after this still runs in the same
        // call.
        ObjectManager.Destroy(Enum_PoolName.Teach.ToString(), this.transform, 0f);

        GodBLL.gameState = Enum_GameState.Game_Running;
        dradevan.Tools.ConstValue.isHideUI = false;

        // The current timed game is resumed only if this dialog paused it, matching
        // StopTimeCounter.
        if (isPauseTimeCounter)
        {
            if (GameMainBLL.ins != null)
            {
                GameMainBLL.ins.uiRootBLL.Resume_TimeGame_Curr();
            }

            TimeCounter.ResumeSomeCounter();
        }
    }
    //继续游戏
    public void ContinueRun()
    {
        // UseSkill and Revive dialogs stay open here; they close through UseSkill and
        // ContinueRun_Revive.
        switch (type)
        {
            case Enum_TeachDialogType.UseSkill:
                return;
            case Enum_TeachDialogType.EndlessInGame:
                // For the endless-mode hint, InitChongCi on the UI root runs before the dialog
                // closes.
                GameMainBLL.ins.uiRootBLL.InitChongCi();
                break;
            case Enum_TeachDialogType.Revive:
                return;
        }

        DestroySelf();
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    public void UseSkill()
    {
        // Fires the skill with false, hides the button and closes, whatever type is stored.
        if (PlayerManager.ins != null)
        {
            PlayerManager.ins.UseSkill(false);
        }
        ShowHideSkillObject(false);
        DestroySelf();
    }

    /// <summary>
    /// Makes UseSkillStep1 act once per instance; nothing in this class sets it back to false.
    /// </summary>
    bool bClicked;
    public GameObject objArraw;
    public GameObject objHand;
    public GameObject objLeftArraw;
    /// <summary>
    /// 使用技能_新手引导_阶段1
    /// </summary>
    public void UseSkillStep1()
    {
        if (bClicked)
        {
            return;
        }

        bClicked = true;

        // Replaces the cooldown hint with the double-tap prompt, swaps the voice object and the
        // sprite, and trades the arrow for the hand marker. The dialog stays open.
        SetLabel("[00ffff]双击屏幕[-]也可以快速释放技能\n现在请尝试用[ff0000]双击[-]来放技能吧", 0, 0);

        objSound20JiNengLengQue.SetActive(false);
        objSound23ShiFangJiNeng.SetActive(true);

        spriteTouchContinue.spriteName = Enum_TeachDialogSprite.SFJN.ToString();

        objArraw.SetActive(false);
        objHand.SetActive(true);
    }

    /// <summary>
    /// 选择了复活
    /// </summary>
    public void ContinueRun_Revive()
    {
        // Only the Revive dialog closes here; for any other type this call is ignored.
        if (type == Enum_TeachDialogType.Revive)
        {
            DestroySelf();
        }
    }
}
