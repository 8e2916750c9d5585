/*
 * Debug buttons for the "TestLoad" pool: spawn a "Bus" prefab, despawn every item, despawn the
 * item at the highest index, or unload unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class TestPoolManager : MonoBehaviour {

	public Transform testPrefab;
	
	ObjectManager om;
	
	List<Transform> list = new List<Transform>();
	
	Hashtable table = new Hashtable();
	
	string key = "luzhang_02";
	
	void Start () {
		SpawnPool pool = transform.GetComponent<SpawnPool>();
	}
	
	void OnDestroy() {
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI() {
		int x = 100;
		int y = 100;
		int width = 100;
		int height = 70;
		// Buttons step 150 pixels to the right; the fifth button starts a second row at y 170.
		int dx = width + 50;
		if (GUI.Button(new Rect(x,y,width,height), "New Enemy")) {
		}
		x += dx;
		if (GUI.Button(new Rect(x,y,width,height), "New Bus")) {
			CreateItem("Bus");
		}
		
		x += dx;
		if (GUI.Button(new Rect(x,y,width,height), "Destroy all")) {
			PoolManager.Pools["TestLoad"].DespawnAll();
		}
		
		x += dx;
		if (GUI.Button(new Rect(x,y,width,height), "Destroy one")) {
			SpawnPool null_effect_pool = PoolManager.Pools["TestLoad"];
			if( null_effect_pool.Count>0){
				// The item at the highest index is despawned, and only when the pool holds any
				// items.
				Transform item = null_effect_pool[null_effect_pool.Count -1];
				null_effect_pool.Despawn(item);
			}
		}
		x = 100;
		y += height;
		if (GUI.Button(new Rect(x,y,width,height), "DestroyRes")) {
			Resources.UnloadUnusedAssets();
		}
	}
	
	void CreateItem(string name) {
		Transform oldp = PoolManager.Pools["TestLoad"].prefabs[name];
		Transform newp = PoolManager.Pools["TestLoad"].Spawn(oldp);
	}
}
