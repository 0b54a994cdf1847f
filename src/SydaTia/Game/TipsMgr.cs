/*
 * Singleton entry point for tips. It maps each TipsType to a prefab name, preloads those prefabs
 * into object pools once, and routes show and remove requests to TipsMsgPanel. When that panel is
 * not found, it opens the panel and plays the tip from the open callback. The waiting helpers use
 * the single-tip path, so only one waiting indicator is shown at a time.
 */
using UnityEngine;
using Ixberex;
using System;
namespace SydaTia.Game
{
    public class TipsMgr : TSingleton<TipsMgr>
    {
        /// <summary>
        /// Set on the first InitTipsPool call so later calls do nothing.
        /// </summary>
        private bool m_IsInitPool;
        public string GetNameByType(TipsType type)
        {
            string objName = "";
            switch (type)
            {
                case TipsType.TxtBottom:
                    objName = "TipsTxtBottom";
                    break;
                case TipsType.Waitting:
                    objName = "TipsWaitting";
                    break;
                case TipsType.Back:
                    objName = "TipsBack";
                    break;
                case TipsType.Boost:
                    objName = "TipsBoost";
                    break;                
              case TipsType.NetCheck:
                    objName = "TipsNetCheck";
                    break;
                default:
                    // Unmapped types log an error and return an empty name.
                    Log.e("Local need to add the name of the generated   type = " + type);
                    break;

            }
            return objName;
        }
        public override void OnSingletonInit()
        {
            InitTipsPool();
        }
        public void InitTipsPool()
        {
            if (m_IsInitPool)
                return;
            m_IsInitPool = true;
            GameObject tipsPrefab = null;
            // Enum values are taken by casting the indices 0 to count-1, so this covers every
            // TipsType only if its values run from 0 without gaps.
            for (int i = 0; i < Enum.GetValues(typeof(TipsType)).Length; i++)
            {
                tipsPrefab = Resources.Load("UI/Panels/TipsPanel" + "/" + GetNameByType((TipsType)i)) as GameObject;
                if (tipsPrefab != null)
                {
                    // Pools are keyed by the same name that TipsMsgPanel.GetObjByName later
                    // allocates by; prefabs that fail to load get no pool.
                    TMonoSingleton<GameObjectPoolMgr>.S.AddPool(GetNameByType((TipsType)i), tipsPrefab, 20, 5);
                }
            }
        }

        public void ShowTipsMsg(params object[] msg)
        {
            TipsMsgPanel uI = TMonoSingleton<UIMgr>.S.FindPanel(UIID.TipsMsgPanel) as TipsMsgPanel;
            if (uI != null)
            {
                uI.PlayTipsMsg(msg);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsMsgPanel, (panel) =>
                {
                    uI = panel as TipsMsgPanel;
                    uI.PlayTipsMsg(msg);
                });
            }
        }
        /// <summary>
        /// 单出TipsMsg。外部不关心Panel是否打开。内部自动根据情况做处理(用于相同内容提示只出现一个的效果。如loading、WiFi提示)
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool ShowSingleTipsMsg(params object[] msg)
        {
            TipsMsgPanel uI = TMonoSingleton<UIMgr>.S.FindPanel(UIID.TipsMsgPanel) as TipsMsgPanel;
            if (uI != null)
            {
                uI.PlaySingleTipsMsg(msg);
                // true means the tip was handled at once; false means the panel was being opened
                // and the tip will be played from its open callback.
                return true;
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TipsMsgPanel, (panel) =>
                {
                    uI = panel as TipsMsgPanel;
                    uI.PlaySingleTipsMsg(msg);
                });
                return false;
            }
        }
        /// <summary>
        ///移除指定的内容显示。如loading、WiFi提示
        /// </summary>
        /// <param name="type"></param>
        public void Recycle(TipsType type)
        {
            TipsMsgPanel uI = TMonoSingleton<UIMgr>.S.FindPanel(UIID.TipsMsgPanel) as TipsMsgPanel;
            if (uI != null)
            {
                // When the panel is not found there is nothing to remove, so the call does
                // nothing.
                uI.Recycle(type);
            }
        }
        /// <summary>
        /// 打开等待动画
        /// </summary>
        public void WaitingOpen()
        {
            this.ShowSingleTipsMsg(TipsType.Waitting);
        }

        /// <summary>
        /// 关闭等待动画
        /// </summary>
        public void WaitingClose()
        {
            this.Recycle(TipsType.Waitting);            
        }

    }
}
