/*
 * Shows whether a part-time job is running and refreshes itself when the job's remaining offset
 * elapses. UpdateItems runs on enable and on the PartItemChange event. It asks PartTimeData for an
 * executing item id, where a negative id means none, and reads that item's Offset. It then toggles
 * the enabled and disabled objects and the label. If the offset is positive, it schedules a timer
 * that reruns UpdateItems after that delay. The pending timer is cancelled on disable and at the
 * start of every update. A click opens the part-time panel only when HttpTime reports server time.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Ixberex;
    using UnityEngine.UI;

    public class GamingBtnPartTime : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ObjEnable;
        [SerializeField]
        private GameObject m_ObjDisable;
        [SerializeField]
        private Text m_TxtName;
        [SerializeField]
        private Button m_BtnBg;

        /// <summary>
        /// -1 means no refresh timer is pending.
        /// </summary>
        private int m_CdTime = -1;

        #region Lifecycle
        private void Awake()
        {
            TSingleton<EventSystem>.S.Register(PartTimeEventId.PartItemChange, UpdateItems);
            m_BtnBg.onClick.AddListener(() =>
            {
                if (TSingleton<HttpTime>.S.IsServerTime())
                {
                    UIMgr.S.OpenTopPanel(PartTimeUIID.PartTimePanel);
                }
            });
        }

        private void OnEnable()
        {
            UpdateItems(0);
        }

        private void OnDisable()
        {
            // Cancelling here stops the refresh while the button is hidden; OnEnable re-reads the
            // state.
            CancleCd();
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(PartTimeEventId.PartItemChange, UpdateItems);
        }
        #endregion

        #region Main Functions
        private void UpdateItems(int key, params object[] parms)
        {
            CancleCd();
            int outId = DataClassHandler<PartTimeData>.data.IsExistExcute();
            // Offset is read only when a job exists, and defaults to 0 so no timer is scheduled.
            int offset = outId >= 0 ? DataClassHandler<PartTimeData>.data.GetDicItemData()[outId].Offset() : 0;
            if (outId >= 0)
            {
                // For example, job id 2 with offset 120 shows the disabled object and schedules a
                // refresh after 120. An offset of 0 or less shows the enabled object.
                m_ObjDisable.SetActive(offset > 0);
                m_ObjEnable.SetActive(offset <= 0);
                m_TxtName.text = "打工中";
            }
            else
            {
                m_ObjEnable.SetActive(false);
                m_ObjDisable.SetActive(true);
                m_TxtName.text = "去打工";
            }
            SetStateUpdate(offset);
        }

        private void SetStateUpdate(int offset)
        {
            if (offset > 0)
            {
                // The offset is the timer's delay and the count argument is 0; the callback
                // ignores its parameter and rebuilds the whole state.
                m_CdTime = TMonoSingleton<Timer>.S.Post2Really((a) =>
                {
                    UpdateItems(0);
                }, offset, 0);
            }
        }

        private void CancleCd()
        {
            if (m_CdTime != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CdTime);
                m_CdTime = -1;
            }
        }
        #endregion
    }
}
