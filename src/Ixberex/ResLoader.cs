using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads assets for one owner from Resources: names queued with Add2Load are loaded by LoadSync
    /// and kept while the loader lives.
    /// </summary>
    public class ResLoader
    {
        private string m_Name;
        private List<string> m_WaitLoad = new List<string>();
        private List<Object> m_Assets = new List<Object>();

        private ResLoader(string name)
        {
            m_Name = name;
        }

        public static ResLoader Allocate(string name)
        {
            return new ResLoader(name);
        }

        public void Add2Load(string assetName)
        {
            if (!m_WaitLoad.Contains(assetName))
            {
                m_WaitLoad.Add(assetName);
            }
        }

        public void LoadSync()
        {
            foreach (string assetName in m_WaitLoad)
            {
                Object asset = Resources.Load(assetName);
                if (asset == null)
                {
                    Log.w("ResLoader " + m_Name + ": no asset " + assetName);
                    continue;
                }
                m_Assets.Add(asset);
            }
            m_WaitLoad.Clear();
        }

        /// <summary>
        /// spritesData is the folder of a sprite set under Resources.
        /// </summary>
        public Sprite FindSprite(string spritesData, string spriteName)
        {
            return Resources.Load<Sprite>(spritesData + "/" + spriteName);
        }
    }
}
