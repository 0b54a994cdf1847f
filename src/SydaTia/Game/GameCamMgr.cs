using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Owns the gameplay camera, made on an object of its own under the manager.
    /// </summary>
    public class GameCamMgr : TMonoSingleton<GameCamMgr>
    {
        private Camera m_GameplayCamera;

        public Camera gameplayCamera
        {
            get { return m_GameplayCamera; }
        }

        public override void OnSingletonInit()
        {
            GameObject obj = new GameObject("GameplayCamera");
            obj.transform.SetParent(transform);
            m_GameplayCamera = obj.AddComponent<Camera>();
        }
    }
}
