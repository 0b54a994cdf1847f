/*
 * Sends a clickable rocket along a waypoint path at timed intervals. Update waits more than 40
 * seconds for the first flight, then a random 45 to 74 seconds between flights. It stops
 * scheduling once the rocket-up counter passes 5. The mover's one-way-finished event stops the
 * trail particles. A click opens the play panel, halts the mover and particles, and moves the
 * rocket to a far local position.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.Smart2DWaypoints.Scripts;
using Ixberex;

namespace SydaTia.Game
{
    public class TimeActRocket : MonoBehaviour
    {
        [SerializeField] private WaypointsMover m_Mover;
        [SerializeField] private ParticleSystem m_Particle;

        private int m_Interval = 40;
        [SerializeField] private Button m_BtnRocket;
        private float m_LastTime;
        protected void Awake()
        {
            m_Mover.Pause();
            m_BtnRocket.onClick.AddListener(OnClickBtn);
            m_LastTime = Time.time;
            m_Mover.OneWayFinished += EndMove;
            // The particle renderer's shader is looked up again by its own name and assigned back
            // to the material.
            var name =  m_Particle.transform.GetComponent<Renderer>().material.shader.name;
            m_Particle.transform.GetComponent<Renderer>().material.shader = Shader.Find(name);
            m_Particle.Stop();
        }

        private void Update()
        {
            // After more than 5 rocket-up times the interval becomes 1000000, so no further flight
            // starts while this component runs.
            if (Time.time - m_LastTime > m_Interval)
            {
                m_LastTime = Time.time;
                if (ActivityDataMgr.RocketUpTimes() > 5)
                {
                    m_Interval = 1000000;
                    return;
                }
                m_Interval = CalcShowInterval();
                StartMove();
            }
        }
        
        private void StartMove()
        {
            m_Mover = GetComponent<WaypointsMover>();
            m_Mover.Pause();
            m_Mover.Resume();
            m_Mover.Go(m_Mover.Path, 0);
            m_Particle.Play();
        }

        private void EndMove(object sender, System.EventArgs e)
        {
            m_Particle.Stop();
            m_Particle.Clear();
        }

        private void OnClickBtn()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("time_open", "by_rocket_enter");
            UIMgr.S.OpenPanel<TimeActUIID>(TimeActUIID.PlayPanel);
            m_Mover.Resume();
            m_Mover.Pause();
            m_Particle.Stop();
            m_Particle.Clear();
            gameObject.SetLocalPos(new Vector3(-10000, 10000, 10000));
        }

        private int CalcShowInterval()
        {
            // Random.Range with ints excludes the upper bound, so this returns 45 to 74.
            return Random.Range(45, 75);
        }
    }
}
