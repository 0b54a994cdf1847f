/*
 * Initialising the wheel activity module registers all of its UI panels.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class WheelActivityModule : BaseModule
    {
        public void Init()
        {
            WheelActivityUIDataModule.RegisterAllPanel();
        }
    }
}
