/*
 * Keeps named pools of prefabs. Spawn reuses the object most recently handed back to that pool,
 * else instantiates the prefab and records which pool the copy belongs to. Despawn moves the
 * object under this manager and pushes it on its pool's stack. Only copies made by Spawn are
 * recorded, so any other object is moved but never reused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BraraNex.Pools
{
    /// <summary>
    /// 对象池管理: holds the pools set in the inspector and the objects handed back to them.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        /// <summary>
        /// One pool: its name and the prefab it copies.
        /// </summary>
        [System.Serializable]
        public class PoolItem
        {
            public string name;
            public GameObject prefab;
        }

        [Tooltip("对象池")]
        [SerializeField]
        private PoolItem[] m_Pools = new PoolItem[0];

        private readonly Dictionary<string, Stack<GameObject>> m_Despawned = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> m_PoolNames = new Dictionary<GameObject, string>();

        internal GameObject Spawn(string poolName)
        {
            // Array.Find takes the first pool with the name, so a later pool of the same name is
            // never used.
            PoolItem pool = System.Array.Find(m_Pools, p => p.name == poolName);
            if (pool == null)
            {
                Debug.LogError("对象池不存在: " + poolName);
                return null;
            }
            GameObject go;
            if (m_Despawned.TryGetValue(poolName, out Stack<GameObject> despawned) && despawned.Count > 0)
            {
                go = despawned.Pop();
            }
            else
            {
                go = Instantiate(pool.prefab);
                m_PoolNames[go] = poolName;
            }
            // A reused object comes back active but still parented under this manager, where
            // Despawn put it.
            go.SetActive(true);
            return go;
        }

        internal void Despawn(GameObject go)
        {
            go.transform.SetParent(transform);
            if (m_PoolNames.TryGetValue(go, out string poolName))
            {
                if (!m_Despawned.ContainsKey(poolName))
                {
                    m_Despawned[poolName] = new Stack<GameObject>();
                }
                m_Despawned[poolName].Push(go);
            }
        }
    }
}
