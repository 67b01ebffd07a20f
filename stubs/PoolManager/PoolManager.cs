// Stand-in for PoolManager: SpawnPool components register under their name on Awake; Spawn reuses an
// inactive copy of the prefab or instantiates one, and sends it OnSpawned(pool); Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
    public static class PoolManager {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour {
        public string poolName = "";
        readonly Dictionary<Transform, List<Transform>> copies = new Dictionary<Transform, List<Transform>>();

        void Awake() => PoolManager.Pools[poolName.Length > 0 ? poolName : name] = this;
        void OnDestroy() {
            string key = poolName.Length > 0 ? poolName : name;
            if (PoolManager.Pools.TryGetValue(key, out SpawnPool p) && p == this) PoolManager.Pools.Remove(key);
        }

        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot);
        public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
            if (!copies.TryGetValue(prefab, out List<Transform> list)) copies[prefab] = list = new List<Transform>();
            list.RemoveAll(t => t == null);
            Transform inst = list.Find(t => !t.gameObject.activeSelf);
            if (inst == null) {
                inst = Instantiate(prefab, pos, rot);
                inst.SetParent(transform, true);
                list.Add(inst);
            }
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>
        /// Despawn only deactivates the instance in this stub. PoolManager's Despawn also sends
        /// OnDespawned to the instance.
        /// </summary>
        public void Despawn(Transform instance) => instance.gameObject.SetActive(false);
    }
}
