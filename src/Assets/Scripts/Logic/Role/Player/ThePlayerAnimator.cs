using UnityEngine;
using System.Collections;

/// <summary>
/// 角色模型（qingjia/zhongjia）上的动画组件：包装 Animator，
/// 并把动画片段上的事件（起跳结束、出刀、收刀、胜利动作结束……）转给父节点的 PlayerManager。
/// </summary>
public class ThePlayerAnimator : MonoBehaviour
{
    /// <summary>
    /// Each timer below is started when the matching state is entered. It only fires if no other
    /// state was entered while it waited, because iStateIndex must be unchanged.
    /// </summary>
    public float fJumpTime = 0.6f;      //jump 片段长度，结束时 JumpEnd
    public float fAttackTime = 0.4f;    //attackBegin 一刀的片段长度，中点 HurtPoint，结束 AttackEnd
    public float fSheathTime = 0.3f;    //attackEnd 片段长度，结束 SheathEnd
    public float fShowTime = 1.5f;      //胜利、出场等展示片段长度

    Animator animator;
    PlayerManager manager;
    int iStateIndex = 0;    //每进入新状态加一，原片段上未到的事件不再发生

    void Awake()
    {
        animator = GetComponent<Animator>();
        // Requires the parent transform to carry a PlayerManager, because every event is sent to
        // it.
        manager = transform.parent.GetComponent<PlayerManager>();
    }

    public void SetInteger(string name, int value)
    {
        animator.SetInteger(name, value);
        // Only the state parameter invalidates pending timers. Other Animator parameters leave
        // them running.
        if (name != "iAnimatorState")
            return;

        // The index is bumped for every state value, including ones with no case below. That alone
        // cancels any timer still waiting from the previous state.
        iStateIndex++;
        switch ((Enum_PlayerAnimatorState)value)
        {
            case Enum_PlayerAnimatorState.jump:
                StartCoroutine(FireEvent("JumpEnd", fJumpTime));
                break;
            case Enum_PlayerAnimatorState.attackBegin:
                StartCoroutine(Attack(iStateIndex));
                break;
            case Enum_PlayerAnimatorState.attackEnd:
                StartCoroutine(FireEvent("SheathEnd", fSheathTime));
                break;
            case Enum_PlayerAnimatorState.VictoryShow:
                StartCoroutine(FireEvent("VictoryShowEnd", fShowTime));
                break;
            case Enum_PlayerAnimatorState.SGShow:
                StartCoroutine(FireEvent("SGShowEnd", fShowTime));
                break;
        }
    }

    public void Play(string name)
    {
        animator.Play(name);
        switch (name)
        {
            case "HeroShow":
                iStateIndex++;
                StartCoroutine(FireEvent("HeroShowEnd", fShowTime));
                break;
            case "Skill":
                //技能片段：出招、收镜头、恢复奔跑、技能加速（整段播完，不被状态打断）
                StartCoroutine(FireEvent("DoSkill", fShowTime / 2f, -1));
                StartCoroutine(FireEvent("EndSkillCamera", fShowTime, -1));
                StartCoroutine(FireEvent("EndSkillShow", fShowTime, -1));
                StartCoroutine(FireEvent("DoSkillShow", fShowTime, -1));
                break;
            case "JieLi.JieLi":
                if (manager.isLoadInGame)
                {
                    // No index bump here, so this timer belongs to the current state and is
                    // dropped if the state changes first.
                    StartCoroutine(FireEvent("JieLiEnd", fShowTime));
                }
                break;
        }
    }

    public void SetSpeed(float fSpeed)
    {
        animator.speed = fSpeed;
    }

    //出刀片段：中点 HurtPoint，结束 AttackEnd；状态没变（连击 ContinueAttack）就接着出下一刀
    IEnumerator Attack(int iIndex)
    {
        // With fAttackTime 0.4, HurtPoint fires at 0.2 and AttackEnd at 0.4. The next swing's
        // HurtPoint follows at 0.6, as long as the state was not changed.
        while (iIndex == iStateIndex)
        {
            yield return new WaitForSeconds(fAttackTime / 2f);
            if (iIndex != iStateIndex) yield break;
            manager.SendMessage("HurtPoint");
            yield return new WaitForSeconds(fAttackTime / 2f);
            if (iIndex != iStateIndex) yield break;
            manager.SendMessage("AttackEnd");
        }
    }

    IEnumerator FireEvent(string strEvent, float fTime)
    {
        // This captures the index as it is now, after SetInteger or Play has already incremented
        // it.
        return FireEvent(strEvent, fTime, iStateIndex);
    }

    IEnumerator FireEvent(string strEvent, float fTime, int iIndex)
    {
        yield return new WaitForSeconds(fTime);
        if (iIndex == -1 || iIndex == iStateIndex)
        {
            manager.SendMessage(strEvent);
        }
    }
}
