// Stand-in of EasyTouch's Gesture: the touch that raised an event.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
    }
}
