using UnityEngine;

namespace BraraNex.Pools
{
    /// <summary>
    /// 对象池: spawns from and hands back to the pools of the scene's PoolManager.
    /// </summary>
    public static class Pool
    {
        private static PoolManager m_Manager;

        private static PoolManager manager
        {
            get
            {
                if (m_Manager == null)
                {
                    m_Manager = Object.FindObjectOfType<PoolManager>();
                }
                return m_Manager;
            }
        }

        /// <summary>
        /// An object handed back to the pool, else a new copy of its prefab; null for an unknown pool.
        /// </summary>
        public static GameObject Spawn(string poolName)
        {
            return manager.Spawn(poolName);
        }

        /// <summary>
        /// Keeps the object under the PoolManager for the next Spawn; the caller deactivates it.
        /// </summary>
        public static void Remove(GameObject go)
        {
            manager.Despawn(go);
        }
    }
}
