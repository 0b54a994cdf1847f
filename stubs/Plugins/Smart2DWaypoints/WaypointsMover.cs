// Stand-in of Smart 2D Waypoints' WaypointsMover: moves its object along a Path at a steady speed.
using System;
using UnityEngine;

namespace Assets.Plugins.Smart2DWaypoints.Scripts
{
    public class WaypointsMover : MonoBehaviour
    {
        public Path Path;
        [SerializeField] float m_Speed = 400f;
        int m_Next = -1;
        bool m_Paused;

        public event EventHandler OneWayFinished;

        // Puts the object on waypoint startIndex and heads for the following ones.
        public void Go(Path path, int startIndex)
        {
            Path = path;
            m_Next = -1;
            if (path == null || startIndex >= path.count)
            {
                return;
            }
            transform.position = path.GetPoint(startIndex);
            m_Next = startIndex + 1;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void Resume()
        {
            m_Paused = false;
        }

        void Update()
        {
            if (m_Paused || m_Next < 0 || Path == null)
            {
                return;
            }
            float step = m_Speed * Time.deltaTime;
            while (m_Next < Path.count)
            {
                Vector3 target = Path.GetPoint(m_Next);
                Vector3 d = target - transform.position;
                float dist = d.magnitude;
                if (dist > step)
                {
                    transform.position = transform.position + d * (step / dist);
                    return;
                }
                transform.position = target;
                step -= dist;
                m_Next++;
            }
            m_Next = -1;
            OneWayFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
