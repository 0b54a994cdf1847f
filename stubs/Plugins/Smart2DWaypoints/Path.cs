// Stand-in of Smart 2D Waypoints' Path: its child Transforms, in order, are the waypoints.
using UnityEngine;

namespace Assets.Plugins.Smart2DWaypoints.Scripts
{
    public class Path : MonoBehaviour
    {
        internal int count => transform.childCount;

        internal Vector3 GetPoint(int index)
        {
            return transform.GetChild(index).position;
        }
    }
}
