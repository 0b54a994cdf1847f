/*
 * A source of key input: listeners are registered per key and polled from LateUpdate.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public interface IInputter
    {
        void RegisterKeyCodeMonitor(KeyCode code, Action onDown, Action onUp);

        void LateUpdate();
    }
}
