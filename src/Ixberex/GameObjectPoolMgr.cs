using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Named pools of GameObjects; pooled clones live under this object while they wait.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();
        private Dictionary<GameObject, GameObjectPool> m_Allocated = new Dictionary<GameObject, GameObjectPool>();

        /// <summary>
        /// A pool that Allocate(poolName) and Recycle use; it replaces a pool of the same name.
        /// </summary>
        public void AddPool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            m_Pools[poolName] = CreatePool(poolName, prefab, maxCount, initCount);
        }

        /// <summary>
        /// A pool for the caller alone, used through its own Allocate and Recycle.
        /// </summary>
        public GameObjectPool CreatePool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            return new GameObjectPool(prefab, transform, maxCount, initCount);
        }

        public GameObject Allocate(string poolName)
        {
            GameObjectPool pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
            {
                Log.e("GameObjectPoolMgr: no pool " + poolName);
                return null;
            }
            GameObject obj = pool.Allocate();
            m_Allocated[obj] = pool;
            return obj;
        }

        public void Recycle(GameObject obj)
        {
            GameObjectPool pool;
            if (!m_Allocated.TryGetValue(obj, out pool))
            {
                Log.w("GameObjectPoolMgr: " + obj.name + " was not allocated here");
                return;
            }
            m_Allocated.Remove(obj);
            pool.Recycle(obj);
        }
    }
}
