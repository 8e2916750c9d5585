/*
 * Boss controller that enforces a single instance on wake and on spawn. It wires its animator, AI
 * and four skill arrays from the "shudun" and "skill" children, hides the model, and reveals its
 * BossView one second after setup. Each frame it moves only when active and unpaused. CastSkill
 * picks a random ready skill of a given type, ChangeAnimator maps generic animator states onto
 * this boss's own enum, and the effect loaders attach intro, ultimate and skill-text effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZhutianTongzi : BasicBoss 
{
	public BossView scriptBossView;

	
	void Awake()
	{
		UniqueBoss();
	}
	
	/// <summary>
	/// Calling Start again re-runs the whole setup each time the boss is spawned, not only when it
	/// first loads.
	/// </summary>
	void OnSpawned()
	{
		UniqueBoss();
		Start();
	}
	
	// Use this for initialization
	 void Start()
	 {		
		// On quality levels below 1 the move effect is switched off and dropped, so later code
		// sees it as null.
		if(BasicBoss.ins.effectBossMove != null)
		{
			BasicBoss.ins.EffectBossMove(false);			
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
		
		// The model stays hidden after setup; only scriptBossView is shown, one second later,
		// through ShowView.
		bossObject = transform.FindChild("shudun").gameObject;
		bossObject.SetActive(false);

		ShowView();

		base.Start();
    }
	
	public void ShowView()
	{
		StartCoroutine(ShowBossViewMethod());
	}
	
	/// <summary>
	/// Waits one second of scaled time before activating the view; a null view is skipped.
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
	/// Tries every skill of the type once, starting at a random index and wrapping around. With 3
	/// skills and a start of 2 it checks 2, 0, 1, casts the first one not in cooldown and records
	/// its type and index. It returns false if the type has no skills or all of them are cooling
	/// down.
	/// </summary>
	public bool CastSkill(Enum_BossSkillType skillType)
	{
		BossSkill[] pSelectBossSkills = GetSkillsByType(skillType);
		
		if (pSelectBossSkills.Length == 0 )
		{
			return false;
		}

        int skillNum = Random.Range(0, pSelectBossSkills.Length);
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
		Enum_ZhutianAnimatorState eBossBearState = GetZhutianAnimatorState(eState);
				
		animatorManager.ChangeAnimatorState((int)eBossBearState);
	}

	/// <summary>
	/// States without a case log a message and fall back to idle.
	/// </summary>
	Enum_ZhutianAnimatorState GetZhutianAnimatorState(Enum_BossAnimatorState eState)
	{
		switch(eState)
		{
		case Enum_BossAnimatorState.idle:
		{
			return Enum_ZhutianAnimatorState.idle;
		}
			
		case Enum_BossAnimatorState.bossShow:
		{
			return Enum_ZhutianAnimatorState.bossShow;
		}
			
		case Enum_BossAnimatorState.attacked:
		{
			return Enum_ZhutianAnimatorState.attacked;
		}
			
		case Enum_BossAnimatorState.dead:
		{
			return Enum_ZhutianAnimatorState.dead;
		}
			
		default:
        {
	        dradevan.Tools.Debug.Log("这尼玛绝逼搞错了，程序员快来查查");
            return Enum_ZhutianAnimatorState.idle;
        }
		}
	}

	public override void ChangeAnimator_DoAttack(int iState)
	{
		animatorManager.ChangeAnimatorState(iState);
	}
	
	public override void LoadEffect_chuchang()
	{
		string sEffectName = "BOSS_ZTTZ_chuchang";
		
		// The prefab is instantiated unparented at the origin, then reparented, and its local
		// position and rotation are zeroed so it sits centred on the boss.
		GameObject boss_BuleScreen_Prefab = Resources.Load("Prefabs/Effect/" + sEffectName) as GameObject;
		//boss_BuleScreen_Prefab为继承来的预设体，transform.parent==null
		//设置父物体，居中显示
		GameObject boss_BuleScreen_sence = Object.Instantiate(boss_BuleScreen_Prefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		boss_BuleScreen_sence.transform.parent = transform;
		boss_BuleScreen_sence.transform.localPosition = Vector3.zero;
		boss_BuleScreen_sence.transform.localRotation = Quaternion.identity;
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
        // The skill text is parented to the boss camera, so it follows that view rather than the
        // boss.
        Transform tranEffect_CureCircle = EffectManager.LoadEffect("SkillText_ZTTZ_0", GameMainBLL.ins.bossCamera.transform);
        tranEffect_CureCircle.localPosition = Vector3.zero;
        tranEffect_CureCircle.localRotation = Quaternion.identity;
    }
}
