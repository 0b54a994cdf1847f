/*
 * Marks its GameObject to survive scene loads as soon as it wakes, so this component stays alive
 * for the whole session.
 */
using LitJson;
using Ixberex;
using System.Security.Cryptography;
using UnityEngine;

namespace SydaTia.Game
{
    public class HttpAppInit : MonoBehaviour
    {
        private float tempTime = 0;
        private int m_TimeInterval = 60 * 1;
        // Use this for initialization
        void Awake()
        {
            // Without this, loading a new scene would destroy the object along with this
            // component.
            DontDestroyOnLoad(this.gameObject);
        }

        private void Start()
        {
        }

        private void LateUpdate()
        {
        }
    }
}
