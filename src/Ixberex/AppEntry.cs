using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The entry component that the first scene's root object carries: it shows the logo, runs
    /// the start process and, when the process has finished, starts the gameplay.
    /// </summary>
    public class AppEntry : MonoBehaviour
    {
        private StartProcessModule m_StartProcess;
        private bool m_IsGameplayInited;

        private void Start()
        {
            UIDataModule.RegisterStaticPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LogoPanel);
            m_StartProcess = GameMgr.S.AddCom<StartProcessModule>();
        }

        private void Update()
        {
            if (!m_IsGameplayInited && m_StartProcess != null && m_StartProcess.isFinish)
            {
                m_IsGameplayInited = true;
                TMonoSingleton<GameplayMgr>.S.InitGameplay();
            }
        }
    }
}
