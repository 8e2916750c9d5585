// Stand-in for PoolManager (Path-o-logical Games): SpawnPool and its PrefabsDict.
// Spawn clones a prefab under the pool (or reuses a despawned clone) and broadcasts OnSpawned; Despawn broadcasts OnDespawned and deactivates it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public PrefabsDict prefabs = new PrefabsDict();
        private List<PrefabPool> lstPrefabPools = new List<PrefabPool>();
        private List<Transform> lstSpawned = new List<Transform>();

        public Transform group { get { return transform; } }
        public int Count { get { return lstSpawned.Count; } }
        public Transform this[int index] { get { return lstSpawned[index]; } }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPool.spawnPool = this;
            lstPrefabPools.Add(prefabPool);
            prefabs.dic[prefabPool.prefab.name] = prefabPool.prefab;
            prefabPool.PreloadInstances();
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, null);
        }

        public Transform Spawn(Transform prefab, Transform parent)
        {
            PrefabPool prefabPool = lstPrefabPools.Find(p => p.prefab == prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                CreatePrefabPool(prefabPool);
            }
            Transform inst = prefabPool.SpawnInstance();
            inst.parent = parent != null ? parent : group;
            lstSpawned.Add(inst);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool = lstPrefabPools.Find(p => p.lstSpawned.Contains(instance));
            if (prefabPool == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " wasn't spawned by this pool.");
                return;
            }
            lstSpawned.Remove(instance);
            prefabPool.DespawnInstance(instance, true);
        }

        public void Despawn(Transform instance, Transform parent)
        {
            instance.parent = parent;
            Despawn(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DoDespawnAfterSeconds(instance, seconds, null));
        }

        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            StartCoroutine(DoDespawnAfterSeconds(instance, seconds, parent));
        }

        IEnumerator DoDespawnAfterSeconds(Transform instance, float seconds, Transform parent)
        {
            GameObject go = instance.gameObject;
            while (seconds > 0f)
            {
                yield return null;
                if (!go.activeInHierarchy) yield break;     // despawned meanwhile
                seconds -= Time.deltaTime;
            }
            if (parent != null) instance.parent = parent;
            Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform inst in new List<Transform>(lstSpawned)) Despawn(inst);
        }

        public bool IsSpawned(Transform instance)
        {
            return lstSpawned.Contains(instance);
        }
    }

    // The pool's prefabs by name. The scene's lists of a pool's prefabs aren't written: a name not yet in the pool
    // is looked up as Resources.Load does (a blank placeholder when it isn't there).
    public class PrefabsDict
    {
        internal Dictionary<string, Transform> dic = new Dictionary<string, Transform>();

        public bool ContainsKey(string prefabName) { return dic.ContainsKey(prefabName); }

        public Transform this[string prefabName]
        {
            get
            {
                Transform prefab;
                // A name found neither in the pool nor in Resources gives null here and stays
                // cached as null, so it is never loaded again, whereas PoolManager's PrefabsDict
                // throws KeyNotFoundException for an unknown name.
                if (!dic.TryGetValue(prefabName, out prefab))
                {
                    GameObject obj = Resources.Load(prefabName) as GameObject;
                    prefab = obj != null ? obj.transform : null;
                    dic[prefabName] = prefab;
                }
                return prefab;
            }
        }
    }
}
