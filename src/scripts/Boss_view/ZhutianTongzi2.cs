/*
 * Boss controller that enforces a single instance on wake and on spawn. It wires its animator, AI
 * and four skill arrays from the "shudun" and "skill" children and leaves the model hidden. Unlike
 * ZhutianTongzi, its Start does not reveal the BossView; that happens only when ShowView is
 * called. CastSkill picks a random ready skill of a type, ChangeAnimator maps generic states onto
 * Enum_Zhutian2AnimatorState, and the loaders attach intro, ultimate and skill-text effects
 * through EffectManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZhutianTongzi2 : BasicBoss 
{
	public BossView scriptBossView;

	
	void Awake()
	{
		UniqueBoss();
	}
	
	void OnSpawned()
	{
		UniqueBoss();
		// Calling Start here re-runs the whole setup, including base.Start, each time the boss is
		// spawned.
		Start();
	}
	
	// Use this for initialization
	 void Start()
	 {		
		if(BasicBoss.ins.effectBossMove != null)
		{
			BasicBoss.ins.EffectBossMove(false);			
			// Below quality level 1 the move effect is hidden and its reference cleared, so later
			// checks treat it as absent.
			if ((int)GodBLL.quality < 1)
			{
				BasicBoss.ins.effectBossMove.SetActive(false);			
				BasicBoss.ins.effectBossMove = null;
			}
		}
		
		fBossLife = fBossMaxLife;
        animatorManager = transform.FindChild("shudun").GetComponent<BossAnimator>();
		
		//分解后的skill脚本
		fsSkills = transform.FindChild("skill").GetComponents<FarStrikeSkill>();
		fnSkills = transform.FindChild("skill").GetComponents<FarNormalSkill>();
		msSkills = transform.FindChild("skill").GetComponents<MeleeStrikeSkill>();
		mnSkills = transform.FindChild("skill").GetComponents<MeleeNormalSkill>();				
		
		myAI = transform.FindChild("skill").GetComponent<BossAI>();
		
		bossObject = transform.FindChild("shudun").gameObject;
		bossObject.SetActive(false);

		base.Start();
    }
	public void ShowView()
	{
		StartCoroutine(ShowBossViewMethod());
	}
	
	/// <summary>
	/// Activates the view after one second of scaled time, skipping a null view.
	/// </summary>
	IEnumerator ShowBossViewMethod()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(scriptBossView != null)
		{
			scriptBossView.gameObject.SetActive(true);
		}
	}		
	
	// Update is called once per frame
	 void Update () 
	{		
		if(!IsActive())
		{
			return;
		}
		
		if(GameMainBLL.isPauseAllExceptHero)
		{
			return;
		}
		
		if(Time.timeScale == 0.0f)
		{
			return;
		}

		UpdateBossPosition();
    }
	
	public override void DestroyCars()
	{
		if(scriptBossView != null)
		{
			scriptBossView.KnockFly();
		}
	}
	
	public override void BeijiEnd()
	{
        ChangeAnimator(Enum_BossAnimatorState.idle);
        myAI.IncompleteReset();
	}
	

	/// <summary>
	/// Scans each skill of the type once from a random start, wrapping by modulo: with 4 skills and
	/// a start of 3 the order is 3, 0, 1, 2. The first skill not in cooldown is cast and its type
	/// and index are stored. A false result means the type has no skills or all of them are cooling
	/// down.
	/// </summary>
	public bool CastSkill(Enum_BossSkillType skillType)
	{
		BossSkill[] pSelectBossSkills = GetSkillsByType(skillType);
		
		if (pSelectBossSkills.Length == 0 )
		{
			return false;
		}

        int skillNum = UnityEngine.Random.Range(0, pSelectBossSkills.Length);
        for (int i = 0; i < pSelectBossSkills.Length; ++i)
        {
            if (!pSelectBossSkills[(skillNum + i) % pSelectBossSkills.Length].IsInCoolDown())
            {
                eCurSkillType = skillType;
                nSkillIndex = (skillNum + i) % pSelectBossSkills.Length;
                pSelectBossSkills[(skillNum + i) % pSelectBossSkills.Length].CastSkill();
                return true;
            }
        }
		return false;
	}

	public override void ChangeAnimator(Enum_BossAnimatorState eState)
	{		
		Enum_Zhutian2AnimatorState eBossBearState = GetZhutianAnimatorState(eState);
				
		animatorManager.ChangeAnimatorState((int)eBossBearState);
	}

	/// <summary>
	/// Any state without a case logs a message and maps to idle.
	/// </summary>
	Enum_Zhutian2AnimatorState GetZhutianAnimatorState(Enum_BossAnimatorState eState)
	{
		switch(eState)
		{
		case Enum_BossAnimatorState.idle:
		{
			return Enum_Zhutian2AnimatorState.idle;
		}
			
		case Enum_BossAnimatorState.bossShow:
		{
			return Enum_Zhutian2AnimatorState.bossShow;
		}
			
		case Enum_BossAnimatorState.attacked:
		{
			return Enum_Zhutian2AnimatorState.attacked;
		}
			
		case Enum_BossAnimatorState.dead:
		{
			return Enum_Zhutian2AnimatorState.dead;
		}
			
		default:
        {
	        dradevan.Tools.Debug.Log("这尼玛绝逼搞错了，程序员快来查查");
            return Enum_Zhutian2AnimatorState.idle;
        }
		}
	}

	public override void ChangeAnimator_DoAttack(int iState)
	{
		animatorManager.ChangeAnimatorState(iState);
	}
	
	public override void LoadEffect_chuchang()
	{
		// The intro effect is parented to the boss and centred with zero local position and
		// rotation.
		Transform tranEffect_BossChuchang = EffectManager.LoadEffect("BOSS_ZTTZ_chuchang", transform);
        tranEffect_BossChuchang.localPosition = Vector3.zero;
        tranEffect_BossChuchang.localRotation = Quaternion.identity;
	}
    public override void LoadEffect_Ultimate()
    {
        Transform tranEffect_CureCircle = EffectManager.LoadEffect("BOSS_ZTTZ_Ultimate", transform);
        tranEffect_CureCircle.localPosition = Vector3.zero;
        tranEffect_CureCircle.localRotation = Quaternion.identity;
        tranEffect_CureCircle.localScale = new Vector3(1, 1, 1);
    }
    public override void LoadText_Ultimate()
    {
        // The skill text hangs off the boss camera rather than the boss.
        Transform tranEffect_CureCircle = EffectManager.LoadEffect("SkillText_ZTTZ_0", GameMainBLL.ins.bossCamera.transform);
        tranEffect_CureCircle.localPosition = Vector3.zero;
        tranEffect_CureCircle.localRotation = Quaternion.identity;
    }
}
