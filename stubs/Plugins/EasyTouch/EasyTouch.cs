// Stand-in of EasyTouch's EasyTouch: the touch-start event, raised by the device's touch (FireTouchStart).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;

        public static void FireTouchStart(Vector2 position)
        {
            On_TouchStart?.Invoke(new Gesture { position = position });
        }
    }
}
