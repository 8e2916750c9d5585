/*
 * Hero skill projectile that flies straight ahead and ends on its first hit. Update moves it each
 * frame and despawns it when the view model leaves HuanJing, when it strays beyond
 * fDistanceFromPlayer of the player or when it has travelled past fDistanceFromStart.
 * OnItemCollider applies fSkillDamage to an active enemy or boss or knocks obstacles away, and
 * FinishAimed then stops and despawns it.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;

public class HuanJingAttack : HeroSkill {
	
	/// <summary>
	/// 幻境攻击种类
	/// </summary>
	public enum Enum_HJ_AttackType
	{
		/// <summary>
		/// 箭矢
		/// </summary>
		normal , 
	}

	public Enum_HJ_AttackType eAttackType ;

	void Start () 
	{
		transSelf = transform ;
	}

	private bool bOver ;
	void OnSpawned()
	{
		// Reset per spawn because pooled instances are reused.
		fDeleteDelay = 8 ;
		fDistanceTotal = 0 ;
		bOver = false ;
		base.OnSpawned();
	}

	private Transform transSelf ;
	private float fDelta ;
	void Update()
	{
		if( GameMainBLL.viewModel != Enum_ViewModel.HuanJing ) {
			DestroySelf() ; return ; }

		// bOver blocks further movement once a hit has finished the projectile.
		if( bOver )
		{
			return ;
		}
		fDelta = fRunSpeed * Time.smoothDeltaTime ;
		transSelf.Translate( Vector3.forward * fDelta );
		fDistanceTotal += fDelta ;

		if( ( transSelf.position - PlayerManager.ins.transform.position ).magnitude > fDistanceFromPlayer )
		{
			DestroySelf();
		}

		if( fDistanceTotal > fDistanceFromStart )
		{
			DestroySelf();
		}
	}

	public override void OnItemCollider(ItemNode item, ItemTrigger trigger)
	{
		bool bFinish = false ;
		switch (item.type)
		{
		// Coins, props and colliders do not stop it.
		case Enum_ItemType.JinBi://金币
    		break;
		case Enum_ItemType.ZhangAi://障碍物
			trigger.ItemFly() ;
			bFinish = true ;
			break;
		case Enum_ItemType.Enemy:
			switch (trigger.type)
			{
			case Enum_ItemTriggerType.Attack:
				break;
			case Enum_ItemTriggerType.DestroyEnemy:
				// Only an enemy that is still active takes damage and ends the projectile; other
				// trigger types leave it flying.
				EnemyAction enemyAction = (EnemyAction)item.transform.GetComponent("EnemyAction") ;
				if(enemyAction != null )
				{ 
					if( enemyAction.bActive )
					{
						enemyAction.SubHP( fSkillDamage );
						bFinish = true ;
					}
				}
				break;
			case Enum_ItemTriggerType.HitBoss:
				if( item.transform.GetComponent<ZhutianTongzi>().IsActive())
				{
					item.transform.GetComponent<ZhutianTongzi>().SufferHit( fSkillDamage ) ;
					bFinish = true ;
				}
				break;
			}
			break;
		case Enum_ItemType.Collider:
			//这是触发器的类型，不会进入触发器的检测
            break;
		case Enum_ItemType.DaoJu:
			break;

		default:
            break;
		}

		if( bFinish ){ FinishAimed() ; }
	}

	private void FinishAimed()
	{
		switch (eAttackType)
		{
		case Enum_HJ_AttackType.normal:
			bOver = true ;
			DestroySelf();
			break;
		default:
			dradevan.Tools.Debug.Log( "喂喂，搞错了！！" );
			break;
		}
	}
}
