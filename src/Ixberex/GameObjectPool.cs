using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Clones of one prefab. Recycled clones wait inactive under the pool's root; at most maxCount
    /// of them are kept (-1: no limit), the others are destroyed.
    /// </summary>
    public class GameObjectPool
    {
        private GameObject m_Prefab;
        private Transform m_Root;
        private int m_MaxCount;
        private Stack<GameObject> m_Cache = new Stack<GameObject>();

        public GameObjectPool(GameObject prefab, Transform root, int maxCount, int initCount)
        {
            m_Prefab = prefab;
            m_Root = root;
            m_MaxCount = maxCount;
            for (int i = 0; i < initCount; i++)
            {
                Recycle(Object.Instantiate(m_Prefab, m_Root));
            }
        }

        /// <summary>
        /// An active clone, still under the pool's root: the caller puts it where it belongs.
        /// </summary>
        public GameObject Allocate()
        {
            GameObject obj = m_Cache.Count > 0 ? m_Cache.Pop() : Object.Instantiate(m_Prefab, m_Root);
            obj.SetActive(true);
            return obj;
        }

        public void Recycle(GameObject obj)
        {
            if (m_Cache.Contains(obj))
            {
                return;
            }
            if (m_MaxCount >= 0 && m_Cache.Count >= m_MaxCount)
            {
                Object.Destroy(obj);
                return;
            }
            obj.SetActive(false);
            obj.transform.SetParent(m_Root, false);
            m_Cache.Push(obj);
        }
    }
}
