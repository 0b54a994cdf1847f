/*
 * Empty MonoBehaviour whose only member, m_IsGame, nothing reads.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class GameplayRoot : MonoBehaviour
    {
        private bool m_IsGame;
    }
}
