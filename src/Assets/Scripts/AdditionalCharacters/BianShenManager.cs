/*
 * Returns this pooled effect to the Effect pool once its particle system psHuaBan stops, polling
 * once per second from spawn.
 */
using UnityEngine;
using PathologicalGames ;

public class BianShenManager : MonoBehaviour {
	public ParticleSystem psHuaBan ;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnSpawned()
	{
		InvokeRepeating("CheckedPlayModel" , 0 , 1.0f);
	}
	
	void CheckedPlayModel()
	{
		if( psHuaBan.isStopped )
		{
			CancelInvoke();
			PoolManager.Pools[Enum_PoolName.Effect.ToString()].Despawn(this.transform) ;
		}
	}
}
