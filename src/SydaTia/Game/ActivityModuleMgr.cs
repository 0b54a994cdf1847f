using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Starts the activity modules and ticks them once a frame. TimeActivityModule() is null until
    /// Init has run.
    /// </summary>
    public class ActivityModuleMgr : TSingleton<ActivityModuleMgr>
    {
        private List<BaseModule> m_LstModule = new List<BaseModule>();
        private TimeActivityModule m_TimeActivityModule;
        private DateTime m_Today = DateTime.Now.Date;

        /// <summary>
        /// Registers the wheel, time and part-time panels; must run before any of them is opened.
        /// </summary>
        public void Init()
        {
            WheelActivityModule wheelModule = new WheelActivityModule();
            wheelModule.Init();
            m_LstModule.Add(wheelModule);

            m_TimeActivityModule = new TimeActivityModule();
            m_TimeActivityModule.Init();
            m_LstModule.Add(m_TimeActivityModule);

            TSingleton<PartTimeModuleMgr>.S.Init();
        }

        public void Tick()
        {
            // A day that changes while playing resets the activities' daily data.
            if (DateTime.Now.Date != m_Today)
            {
                m_Today = DateTime.Now.Date;
                ActivityDataMgr.GetWheelActivityData().CheckTime();
                ActivityDataMgr.GetTimeActivityData().CheckTime();
            }
            for (int i = 0; i < m_LstModule.Count; i++)
            {
                m_LstModule[i].Tick();
            }
        }

        public TimeActivityModule TimeActivityModule()
        {
            return m_TimeActivityModule;
        }
    }
}
