/*
 * Shows one part-time job from its PartItemData and lets the player start it. Init fills the fixed
 * texts and the icon from the job's table row and hooks up the start button. UpdateItem then sets
 * the reward line, the state label and the button. PartTimeGroup calls UpdateItem again on every
 * PartItemChange event. Starting a job only flags it and sends that event, so the group redraws
 * all items or pays a job whose time is up.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// One part-time job in the list. Only one job runs at a time; the state label comes from the
    /// table: StateName1 while free to start, StateName2 while this job runs, StateName3 while
    /// another job runs.
    /// </summary>
    public class PartTimeItem : MonoBehaviour
    {
        [SerializeField] Image m_ImgIcon;
        [SerializeField] Text m_TxtName;
        [SerializeField] Text m_TxtDesc;
        [SerializeField] Text m_TxtTime;
        [SerializeField] Text m_TxtReward;
        [SerializeField] Text m_TxtState;
        [SerializeField] Button m_BtnStart;

        private PartItemData m_Data;

        public void Init(PartItemData data)
        {
            m_Data = data;
            TDPartTimeActivity conf = m_Data.GetConf();
            m_TxtName.text = conf.name;
            m_TxtDesc.text = conf.desc;
            m_TxtTime.text = HttpTime.FormatTimeEx2(conf.time);
            m_ImgIcon.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("PartTimeSpritesData", conf.iconName);
            // Init runs once per clone; calling it again would add a second listener.
            m_BtnStart.onClick.AddListener(OnClickStart);
            UpdateItem();
        }

        public void UpdateItem()
        {
            TDPartTimeActivity conf = m_Data.GetConf();
            // With m_ShowReward at 50, a Coin job shows "+50元宝"; every other reward type shows 铜钱.
            m_TxtReward.text = string.Format("+{0}{1}", m_Data.m_ShowReward, (PropertyType)conf.rewardType == PropertyType.Coin ? "元宝" : "铜钱");
            // IsExistExcute gives the id of the running job, or a negative value when none runs.
            int executeId = DataClassHandler<PartTimeData>.data.IsExistExcute();
            if (executeId < 0)
            {
                m_TxtState.text = conf.stateName1;
            }
            else if (executeId == m_Data.m_Id)
            {
                m_TxtState.text = conf.stateName2;
            }
            else
            {
                m_TxtState.text = conf.stateName3;
            }
            // No job can start while any job is running, this one included.
            m_BtnStart.interactable = executeId < 0;
        }

        private void OnClickStart()
        {
            // Checked again on click, so a second job cannot start even if the button was not
            // refreshed.
            if (DataClassHandler<PartTimeData>.data.IsExistExcute() >= 0)
            {
                return;
            }
            m_Data.SetIsExecuting(true);
            TSingleton<EventSystem>.S.Send<PartTimeEventId>(PartTimeEventId.PartItemChange);
        }
    }
}
