/*
 * Far-range normal skill that plays attack animation 1 on cast and spawns a "Car" item at the
 * boss, raised one unit. StartSkill leads to Attack or PrepareWalk, and AttackEnd returns the boss
 * to idle before the ending step.
 */
using UnityEngine;
using dradevan.Item;

public class FarNormal1_Zhutian : FarNormalSkill 
{
	private Enum_BossHorizonState eCastCondition_HorizonState;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	public override void Update()
	{
		
	}

	public void StartSkill()
	{			
		if(CanAttack())
		{
			eSkillStep = Enum_BossSkillStep.attack;
			Attack();
		}
		else
		{			
			eSkillStep = Enum_BossSkillStep.prepareWalk;
			PrepareWalk();
		}
	}
	
	/// <summary>
	/// Returns true unconditionally, so StartSkill always goes straight to the attack step.
	/// </summary>
	public bool CanAttack()
	{
		return true;
	}	
	
	public void PrepareWalk()
	{
		
	}
	
	public void prepareWalkEnd()
	{       
		eSkillStep = Enum_BossSkillStep.attack;
		Attack();
	}
	
	public void Attack()
	{
		
	}
	
	/// <summary>
	/// Puts the boss back to idle, flags the AI as idle and restarts its common cooldown before
	/// moving to the ending step.
	/// </summary>
	public override void AttackEnd()
	{	
		BasicBoss.ins.ChangeAnimator(Enum_BossAnimatorState.idle);
		BasicBoss.ins.myAI.bIdle = true;
		
		BasicBoss.ins.myAI.ResetCommonCD();
		
		eSkillStep = Enum_BossSkillStep.ending;
		SkillEnding();
	}
	
	public void SkillEnding()
	{		
	}
	
	/// <summary>
	/// Never reports a cooldown, so a boss's random skill picker can choose this skill every time.
	/// </summary>
	public override bool IsInCoolDown()
	{		
		return false;
	}

	public override void CastSkill()
	{
		BasicBoss.ins.ChangeAnimator_DoAttack(1);

		ItemNode tparItem = ItemManager.CreateSingleItem("Car");
		tparItem.transform.position = BasicBoss.ins.transform.position;
		tparItem.transform.Translate(Vector3.up * 1.0f);												
	}
	
	public override void HurtPoint()
	{		
	}
	
	public override void InterruptSkill()
	{
	}
		
	public override void PauseSkill()
	{
		
	}
	
	public override void ResumeSkill()
	{
		
	}	
}
