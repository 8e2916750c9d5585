/*
 * Runs one boss in Unity: it claims the unique-boss slot, refills its life, and reads its
 * animator, skill arrays and AI from the children "naza" and "skill" before calling
 * BasicBoss.Start. Each frame it moves only while active, not paused for all but the hero, and not
 * at time scale zero. It casts a random ready skill of a requested type, converts shared animation
 * states to its own enum, and loads effects onto the boss or the boss camera.
 */
using System.Collections;
using System.Collections.Generic;
using dradevan;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

// 常规Boss，无特殊变身形象的
public class DuMoJiang2 : BasicBoss
{
    public BossView scriptBossView;
    void Awake()
    {
        // 单例化
        UniqueBoss();
    }

    /// <summary>
    /// On reuse from a pool, UniqueBoss runs again and Start() is called by hand to restore full
    /// life and re-hide the model.
    /// </summary>
    void OnSpawned()
    {
        // 单例化
        UniqueBoss();
        Start();
    }

    void Start()
    {
        fBossLife = fBossMaxLife;

        // Both child objects must exist; FindChild returns null otherwise and the component
        // lookups throw.
        animatorManager = transform.FindChild("naza").GetComponent<BossAnimator>();
        fsSkills = transform.FindChild("skill").GetComponents<FarStrikeSkill>();
        fnSkills = transform.FindChild("skill").GetComponents<FarNormalSkill>();
        msSkills = transform.FindChild("skill").GetComponents<MeleeStrikeSkill>();
        mnSkills = transform.FindChild("skill").GetComponents<MeleeNormalSkill>();
        myAI = transform.FindChild("skill").GetComponent<BossAI>();

        bossObject = transform.FindChild("naza").gameObject;
        bossObject.SetActive(false);

        base.Start();
    }

    public void ShowView()
    {
        StartCoroutine(ShowBossViewMethod());
    }

    IEnumerator ShowBossViewMethod()
    {
        // This is scaled time: the one-second wait stalls while Time.timeScale is zero.
        yield return new WaitForSeconds(1f);
        if (scriptBossView != null)
        {
            scriptBossView.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (!IsActive())
        {
            return;
        }

        if (GameMainBLL.isPauseAllExceptHero)
        {
            return;
        }

        if (Time.timeScale == 0)
        {
            return;
        }

        UpdateBossPosition();
    }

    //重载接口(撞飞车辆)
    public override void DestroyCars()
    {
        // After KnockFly destroys the view, Unity's null check reports it as null, so repeated
        // calls are skipped.
        if (scriptBossView != null)
        {
            scriptBossView.KnockFly();
        }
    }

    // 被击动画结束
    public override void BeijiEnd()
    {
        ChangeAnimator(Enum_BossAnimatorState.idle);
        myAI.IncompleteReset();
    }

    public bool CastSkill(Enum_BossSkillType skillType)
    {
        BossSkill[] skillList = GetSkillsByType(skillType);
        if(skillList.Length == 0)
        {
            return false;
        }

        // Tries each index once from a random start, wrapping around; for 4 skills starting at 3
        // the order is 3, 0, 1, 2. Returns false if the type has no skills or all are in cooldown.
        int iSelectIndex = UnityEngine.Random.Range(0, skillList.Length);
        for (int i = 0; i < skillList.Length; i++)
        {
            if (!skillList[(iSelectIndex + i) % skillList.Length].IsInCoolDown())
            {
                eCurSkillType = skillType;
                nSkillIndex = (iSelectIndex + i) % skillList.Length;
                skillList[(iSelectIndex + i) % skillList.Length].CastSkill();
                return true;
            }
        }

        return false;
    }

    // 切换动画
    public override void ChangeAnimator(Enum_BossAnimatorState eState)
    {
        Enum_DuMoJiang2AnimatorState eStateTmp = GetDuMoJiangAnimatorState(eState);
        this.animatorManager.ChangeAnimatorState((int)eStateTmp);
    }

    Enum_DuMoJiang2AnimatorState GetDuMoJiangAnimatorState(Enum_BossAnimatorState eState)
    {
        switch (eState)
        {
            case Enum_BossAnimatorState.idle:
                return Enum_DuMoJiang2AnimatorState.idle;
            case Enum_BossAnimatorState.bossShow:
                return Enum_DuMoJiang2AnimatorState.bossShow;
            case Enum_BossAnimatorState.attacked:
                return Enum_DuMoJiang2AnimatorState.attacked;
            case Enum_BossAnimatorState.dead:
                return Enum_DuMoJiang2AnimatorState.dead;
            default:
                // For any state not listed, logs and falls back to idle.
                Debug.Log("这尼玛绝逼搞错了，程序员快来查查");
                return Enum_DuMoJiang2AnimatorState.idle;
        }
    }

    public override void ChangeAnimator_DoAttack(int iState)
    {
        // Attack states arrive as raw animator integers and skip the enum mapping.
        this.animatorManager.ChangeAnimatorState(iState);
    }

    // 出场特效
    public override void LoadEffect_chuchang()
    {
        // The effect is placed under this boss and snapped to its pivot.
        Transform trans = EffectManager.LoadEffect("BOSS_ZTTZ_chuchang", transform);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
    }

    // 大招特效
    public override void LoadEffect_Ultimate()
    {
        Transform trans = EffectManager.LoadEffect("BOSS_DMJ_Ultimate", transform);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = new Vector3(1f, 1f, 1f);
    }

    public override void LoadText_Ultimate()
    {
        // The ultimate text hangs under the boss camera, not the boss.
        Transform trans = EffectManager.LoadEffect("SkillText_DMJ_0", GameMainBLL.ins.bossCamera.transform);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
    }
}
