// Stand-in for PoolManager (Path-o-logical Games): PrefabPool, the clones of one prefab in a SpawnPool.
// Preloading makes preloadAmount clones up front; the cull and limit settings are held as set.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances = false;
        public bool cullDespawned = false;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;

        internal SpawnPool spawnPool;
        internal List<Transform> lstSpawned = new List<Transform>();
        private List<Transform> lstDespawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal void PreloadInstances()
        {
            while (lstSpawned.Count + lstDespawned.Count < preloadAmount) DespawnInstance(SpawnNew(), false);
        }

        internal Transform SpawnInstance()
        {
            lstDespawned.RemoveAll(t => t == null);     // 回收后随父物体一起销毁了的 (关卡的根物体), 不再拿出来
            if (lstDespawned.Count == 0) return SpawnNew();
            Transform inst = lstDespawned[0];
            lstDespawned.RemoveAt(0);
            lstSpawned.Add(inst);
            // Reused clones, like new ones from SpawnNew, start at the prefab's own position and
            // rotation, whereas PoolManager's Spawn without a position puts the clone at the
            // origin with no rotation.
            inst.position = prefab.position;
            inst.rotation = prefab.rotation;
            inst.gameObject.SetActive(true);
            return inst;
        }

        Transform SpawnNew()
        {
            GameObject obj = (GameObject)Object.Instantiate(prefab.gameObject, prefab.position, prefab.rotation);
            Transform inst = obj.transform;
            inst.name = prefab.name + (lstSpawned.Count + lstDespawned.Count + 1).ToString("#000");
            inst.parent = spawnPool.group;
            lstSpawned.Add(inst);
            return inst;
        }

        internal void DespawnInstance(Transform inst, bool bSendMessage)
        {
            lstSpawned.Remove(inst);
            lstDespawned.Add(inst);
            if (bSendMessage) inst.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            inst.gameObject.SetActive(false);
        }
    }
}
