/*
 * Wraps PathologicalGames PoolManager so that prefabs are spawned and despawned by pool name. A
 * static Hashtable caches prefab transforms by name. GetItem looks in that cache first, then in
 * the pool's own prefab list, and otherwise loads the prefab from Resources and registers a new
 * PrefabPool through AddPrefabPool. The Destroy overloads and CheckContains look up the pool and
 * forward to Despawn or IsSpawned, and CreatePool builds and places a named pool under a given
 * parent.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;
using dradevan.Tools;

public class ObjectManager
{
	public ObjectManager()
	{

	}

	//-----------------------------------------
	//【创建对象池】
	// 创建对象池工厂 setparent 
	//-----------------------------------------
	public void CreatePool(string poolName, Transform parent, Vector3 localPosition)
	{
		SpawnPool spawnPool = PoolManager.Pools.Create(poolName);
		// The group gets identity rotation and unit scale, so besides localPosition it adds
		// nothing to the parent's transform.
		spawnPool.group.parent = parent;
		spawnPool.group.localPosition = localPosition;
		spawnPool.group.localRotation = Quaternion.identity;
		spawnPool.group.localScale = Vector3.one;
	}

	//------------------------------------
	//【添加单个预制件到对象池】
	// 【使用到这个地方，说明发现对象池没有资源，所以添加一次】
	//------------------------------------
	private static Transform AddPrefabPool(string poolName, string prefabName, Enum_PrefabType type)
	{
		// A name that is already cached returns null rather than the prefab; GetItem only calls
		// this after a cache miss.
		if (tablePrefabs.ContainsKey(prefabName))
		{
			//不要重复添加！
			return null;
		}

		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			//找不到对象池
			return null;
		}

		// Resources.Load gives null for a missing path, and the method then returns null.
		string path = ConstTools.GetPrefabPath(prefabName, type);
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab)
		{
			// 加入本地预载的字典-----
			Transform myTransform = prefab.transform;
			// The name is cached before the pool is created, so a second call for the same name
			// returns null.
			tablePrefabs.Add(prefabName, myTransform);

			// 创建预制件池----
			PrefabPool prefabPool = new PrefabPool(myTransform);
			// With these settings the pool preloads one instance, culls despawned instances once
			// more than 30 exist, waits 5 seconds between passes, removes at most 5 per pass and
			// puts no cap on spawning.
			prefabPool.preloadAmount = 1;	//预加载的数量建议设置1就可以
			prefabPool.cullDespawned = true;	
			prefabPool.cullAbove = 30;	
			prefabPool.cullDelay = 5;	
			prefabPool.cullMaxPerPass = 5;	
			prefabPool.limitInstances = false;
			
			spawnPool.CreatePrefabPool(prefabPool);

			return myTransform;
		}

		return null;
		
	}

	//------------------------------------
	//获取一个界面上UI
	//------------------------------------
	public Transform GetUIObject(string prefabName, Enum_PrefabType type, Transform parent)
	{
		// Always uses the pool named after Enum_PoolName.God and loads the prefab from Resources
		// on every call, without using the cache.
		SpawnPool spawnPool = PoolManager.Pools[Enum_PoolName.God.ToString()];
		if (spawnPool == null)
		{
			//找不到对象池
			return null;
		}
		string path = ConstTools.GetPrefabPath(prefabName, type);
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab)
		{
			// spawn a clone to do some work with
			Transform trans = spawnPool.Spawn(prefab.transform, parent);
			return trans;
		}
		return null;
	}

	//------------------------------------
	//【从对象池中取得一个对象】 每次取出的坐标都为Vector3.zero
	//------------------------------------
	public static Transform GetItem(string poolName, string prefabName, Enum_PrefabType type, Transform parent)
	{
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			//找不到对象池
			return null;
		}

		Transform prefabTransform = null;
		// Lookup order is the static cache, then the prefabs this pool already holds (which are
		// then copied into the cache), then a Resources load through AddPrefabPool.
		if (tablePrefabs.ContainsKey(prefabName))
		{
			prefabTransform = tablePrefabs[prefabName] as Transform;
		}
		else if (spawnPool.prefabs.ContainsKey(prefabName))
		{
			prefabTransform = spawnPool.prefabs[prefabName];
			tablePrefabs.Add(prefabName, prefabTransform);
		}
		else
		{
			//【添加单个预制件到对象池】添加一次
			prefabTransform = AddPrefabPool(poolName, prefabName, type);
		}

		if (prefabTransform == null || spawnPool == null)
		{
			//不存在该预制件
			return null;
		}

		Transform target = spawnPool.Spawn(prefabTransform, parent);

		// Each spawned instance is reset to the parent's origin with unit scale and no rotation,
		// whatever the prefab stored.
		target.localScale = Vector3.one;
		target.localRotation = Quaternion.identity;
		target.localPosition = Vector3.zero;
		return target;
	}

	//--------------【销毁操作】---------
	public static void Destroy(string poolName, Transform target, Transform parent, float delayTime)
	{
		ShowLog(poolName, target);
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return;
		}
		
		spawnPool.Despawn(target, delayTime, parent);
	}

	public static void Destroy(string poolName, Transform target, float delayTime)
	{
		ShowLog(poolName, target);
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return;
		}
		spawnPool.Despawn(target, delayTime);
	}


	//--------------【销毁操作】---------
	public static void Destroy(string poolName, Transform target, Transform parent)
	{
		ShowLog(poolName, target);
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return;
		}
		spawnPool.Despawn(target, parent);
	}
	
	public static void Destroy(string poolName, Transform target)
	{
		ShowLog(poolName, target);
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return;
		}
		spawnPool.Despawn(target);
	}

	public static void Destroy(string poolName, Transform target, bool reparent)
	{
		ShowLog(poolName, target);
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return;
		}
		// When reparent is true, the instance is moved under the parent of the pool's own
		// transform.
		if (reparent)
		{
			spawnPool.Despawn(target, spawnPool.transform.parent); 
		}
		else
		{
			spawnPool.Despawn(target);
		}
	}

	public static void Destroy(string poolName, Transform target, float delayTime, bool reparent)
	{
		ShowLog(poolName, target);
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return;
		}
		if (reparent)
		{
			spawnPool.Despawn(target, delayTime, spawnPool.transform.parent); 
		}
		else
		{
			spawnPool.Despawn(target, delayTime);
		}
	}
	

	/// <summary>
	/// Has no body, so the call at the start of each Destroy overload does nothing.
	/// </summary>
	private static void ShowLog(string poolName, Transform target)
	{
	}

	//--------------------------------
	//---【判断对象池中是否存活过对象】
	//--------------------------------
	public static bool CheckContains(string poolName, Transform target)
	{
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return false;
		}
		return spawnPool.IsSpawned(target);
	}

	//------------------------------
	//-------【释放对象池】
	//-------------------------------
	public void OnDestroy()
	{
		// Sets the shared static cache to null. After this, any call that touches it, such as
		// GetItem or AddPrefabPool, fails, and nothing here creates it again.
		tablePrefabs.Clear();
		tablePrefabs = null;
	}


	public static Transform LoadPrefab(string poolName, string prefabName)
	{
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return null;
		}
		// Only looks at prefabs the pool already holds and, unlike GetItem, does not reset the
		// spawned transform.
		Transform prefab = spawnPool.prefabs[prefabName];
		if (prefab == null)
		{
			return null;
		}
		// spawn a clone to do some work with
		Transform myself = spawnPool.Spawn(prefab);
		return myself;
	}

	public static Transform LoadPrefab(string poolName, string prefabName, Transform parent)
	{
		SpawnPool spawnPool = PoolManager.Pools[poolName];
		if (spawnPool == null)
		{
			return null;
		}
		Transform prefab = spawnPool.prefabs[prefabName];
		if (prefab == null)
		{
			return null;
		}
		// spawn a clone to do some work with
		Transform myself = spawnPool.Spawn(prefab, parent);
		return myself;
	}

	//全局变量声明--------------------------
	private static Hashtable tablePrefabs = new Hashtable();	//本地对象池
}
