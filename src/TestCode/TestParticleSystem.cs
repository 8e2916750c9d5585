/*
 * Spawns the "bianshen" effect from the "Effect" pool on Start, on spawn when ps1 is unset, or
 * from the "New" button. An instance with ps1 set checks once a second and despawns itself when
 * its particle system has stopped.
 */
using UnityEngine;
using dradevan;
using PathologicalGames;

public class TestParticleSystem : MonoBehaviour {	
	public ParticleSystem ps1;

	void Start() {
		if( !ps1 ){
			Transform oldp = PoolManager.Pools["Effect"].prefabs["bianshen"];
			Transform newp = PoolManager.Pools["Effect"].Spawn(oldp);
			newp.name = oldp.name;
		}
	}
	
	void OnSpawned() {
				
		if( ps1 ){
			InvokeRepeating("CheckedPlayModel",0,1);
		}else{
			Transform oldp = PoolManager.Pools["Effect"].prefabs["bianshen"];
			Transform newp = PoolManager.Pools["Effect"].Spawn(oldp);
			newp.name = oldp.name;
		}
		
	}
	
	void CheckedPlayModel() {
		{
			
			if ( ps1.isStopped )
			{
				CancelInvoke();
				PoolManager.Pools["Effect"].Despawn(transform);
			}
		}
	}
	
	
	void OnGUI() {
		if (GUI.Button(new Rect(100, 100, 100, 70), "New")) {
			Transform oldp = PoolManager.Pools["Effect"].prefabs["bianshen"];
			Transform newp = PoolManager.Pools["Effect"].Spawn(oldp);
			
			newp.name = oldp.name;
		}
	}
	
}
