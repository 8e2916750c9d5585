// Stand-in for PoolManager (Path-o-logical Games): PoolManager.Pools, the dictionary of the scene's SpawnPools.
// The scene's pool objects aren't written: a pool asked for by a name that no SpawnPool has is created then, as Pools.Create does.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private Dictionary<string, SpawnPool> dicPools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!dicPools.TryGetValue(poolName, out pool) || pool == null) pool = Create(poolName);
                return pool;
            }
        }

        // 要的名字就是池的名字 (物体名 poolName + "Pool"); 先设好名字再醒
        public SpawnPool Create(string poolName)
        {
            GameObject owner = new GameObject(poolName + "Pool");
            owner.SetActive(false);
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            owner.SetActive(true);
            return pool;
        }

        internal void Add(SpawnPool pool) { dicPools[pool.poolName] = pool; }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (dicPools.TryGetValue(pool.poolName, out current) && current == pool) dicPools.Remove(pool.poolName);
        }
    }
}
