/*
 * One prize slot on the wheel. SetReward parses a comma-separated prize entry, loads the
 * background, highlight and icon images and the name from remote config, and keeps the entry's
 * fourth field as the reward id. WheelRoot compares that id against a spin result. SetHighLight
 * toggles the slot's selection frame.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelPrefeb : MonoBehaviour
    {
        [SerializeField]
        private Text m_TxtName;

        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private GameObject m_ObjHighlight;

        /// <summary>
        /// The reward id this slot stands for. A spin lands here when its reward id matches this
        /// value.
        /// </summary>
        private int m_Reward;

        public void SetReward(ResLoader loader, string rewardInfo)
        {
            CacheImageMgr.S.SetCDNIcon(GetComponent<Image>(), CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_rewardBg);
            CacheImageMgr.S.SetCDNIcon(m_ObjHighlight.GetComponent<Image>(), CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_rewardBgSelect);
            List<string> data = Helper.String2ListString(rewardInfo);
            int id = int.Parse(data[0]);
            // The first field is a 1-based index into the remote reward list.
            CDNReward reconf = CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_rewards[id - 1];
            string iconUrl = reconf.rewardImg;
            string name = reconf.rewardName;
            // For example, the entry "5,...,3" stores reward 3.
            m_Reward = int.Parse(data[3]);
            CacheImageMgr.S.SetCDNIcon(m_ImgIcon, iconUrl, true);
            m_ImgIcon.SetNativeSize();
            // Every slot starts unselected after SetReward.
            m_ObjHighlight.gameObject.SetActive(false);
            // If no Text is set in the inspector, the first Text among the children is used.
            if (m_TxtName == null)
            {
                m_TxtName = GetComponentInChildren<Text>();
            }
            m_TxtName.text = name;
        }

        public int GetReward()
        {
            return m_Reward;
        }

        public void SetHighLight(bool highlight)
        {
            m_ObjHighlight.gameObject.SetActive(highlight);
        }
    }
}
