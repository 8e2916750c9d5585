/*
 * Pooled effect that returns itself to its pool once its particle system stops or, with no
 * particle system, after fDeleteDelay seconds. A repeating check started on spawn or enable drives
 * this, and isStartInvoke keeps the two entry points from starting it twice.
 */
using System.Collections.Generic ;
using UnityEngine ;
using PathologicalGames ;

public class EffectParent : MonoBehaviour 
{
	private static int iMaxDeleTime = 10 ;
	/// <summary>
	/// The f delete delay.
	/// </summary>
	public float fDeleteDelay ;

	/// <summary>
	/// The poolname.
	/// 必填项 ， 注意 ， Enemy请选择EnemyPool ， 其他播放默认特效请选择Effect
	/// </summary>
	public Enum_PoolName poolName = Enum_PoolName.Effect;

	public ParticleSystem particle ;

	private float fTakenTime ;

	public float fCheckDeltaTime = 1.0f ;

	private int iCounterKey ;

	protected bool isStartInvoke ;
	void Start () 
	{
		
	}
	
	protected void OnSpawned()
	{
		fTakenTime = 0.0f ;
		// With no particle and a delay of about zero, 10 seconds is used so the object still
		// despawns.
		if( particle == null && fDeleteDelay < 0.00001f){ fDeleteDelay = iMaxDeleTime ; }

		StartInvoke();
	}
	
	void OnDespawned()
	{
		CancelMyInvoke();
	}
	
	void StartInvoke()
	{
		if( isStartInvoke ){ return ; }
		isStartInvoke = true ;
		InvokeRepeating("CheckedPlayModel" , 0 , fCheckDeltaTime);
	}
	
	protected void CancelMyInvoke()
	{
		if( isStartInvoke )
		{
			isStartInvoke = false ;
			CancelInvoke();
		}
	}
	
	void OnEnable()
	{
		StartInvoke();
	}
	
	protected void OnDisable()
	{
		CancelMyInvoke();
	}
	
	void CheckedPlayModel()
	{
		if( particle != null )
		{
			if( particle.isStopped )
			{
				DestroySelf();
			}
		}
		else
		{
			// Counts elapsed time in check steps: with a step of 1 and a delay of 10, the check at
			// about 10 seconds brings the total to 11 and despawns.
			fTakenTime += fCheckDeltaTime ;
			if( fTakenTime > fDeleteDelay )
			{
				DestroySelf();
			}
		}

	}
	void CheckCounter( List<object> list )
	{
		DestroySelf();
	}
	void CheckParticleSystemCounter( List<object> list )
	{ 
		if( particle != null )
		{
			if( particle.isStopped )
			{
				DestroySelf();
			}
			else
			{
				// Reschedules itself each step until the particle system stops.
				iCounterKey = TimeCounter.AddTimeData(this.fCheckDeltaTime , CheckParticleSystemCounter ) ;
			}
		}
	}
	protected void DestroySelf()
	{
		CancelMyInvoke();
		ObjectManager.Destroy(poolName.ToString() , this.transform , true );
	}
}
