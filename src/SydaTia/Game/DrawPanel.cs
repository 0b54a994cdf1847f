/*
 * Shows the draw table's prizes, the draws left today, and a draw button that is disabled at zero.
 * A draw plays the button sound, picks a prize by weight, records it in the local draw data, pays
 * gas here or points through the server's egg mission, shows the prize, sends OnDrawComplete and
 * refreshes the count. Closing runs the hide animation, and the panel closes only when it ends.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Daily draw: the prizes of the draw rule table, the draws left today and a draw button. A draw
    /// picks a prize by weight among those still under their limit, pays it (gas here, points
    /// through the server's "egg" mission), spends one daily draw and sends OnDrawComplete.
    /// </summary>
    public class DrawPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnDraw;
        [SerializeField] private Text m_TxtCount;
        [SerializeField] private Text m_TxtResult;
        [SerializeField] private Image[] m_ImgPrizes;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnDraw.onClick.AddListener(OnClickDraw);
            // Fills only as many images as both the array and the table have, image i showing row
            // i.
            for (int i = 0; i < m_ImgPrizes.Length && i < TDDrawRuleTable.count; i++)
            {
                TDDrawRule rule = TDDrawRuleTable.dataList[i];
                m_ImgPrizes[i].sprite = FindSprite(rule.desIcon);
                m_ImgPrizes[i].GetComponentInChildren<Text>().text = rule.tips;
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // The mask sits just below this panel and closes with it.
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            m_TxtResult.text = "";
            UpdateCount();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing waits for the hide animation, so the panel stays open while it plays.
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClose();
            // The back key closes the panel and goes no further.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        private void OnClickClose()
        {
            HideSelfWithAnim();
        }

        private void OnClickDraw()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            CreditDrawData drawData = DataClassHandler<CreditLocalData>.data.drawData;
            TDDrawRule rule = PickRule(drawData);
            // Records the draw, passing whether the row has a win limit.
            drawData.DoDraw(rule.id, rule.limitCount > 0);
            if (rule.type == PropertyType.Gas.ToString())
            {
                PlayerInfoMgr.AddGas(rule.amount);
            }
            else
            {
                // Non-gas prizes are paid as points through the server's egg mission.
                TSingleton<CreditServerMgr>.S.MissionSubmit("egg", TSingleton<RewardStepControl>.S.GetEgg(rule.amount), 0, 1);
            }
            m_TxtResult.text = string.Format("恭喜获得{0}", rule.tips);
            TSingleton<EventSystem>.S.Send(EventID.OnDrawComplete);
            UpdateCount();
        }

        /// <summary>
        /// A row with LimitCount 0 has no limit; the others drop out once won that many times.
        /// </summary>
        private TDDrawRule PickRule(CreditDrawData drawData)
        {
            // Rows at their limit drop out, so their weight no longer counts.
            List<TDDrawRule> rules = TDDrawRuleTable.dataList.FindAll(r => r.limitCount == 0 || drawData.GetWinCount(r.id) < r.limitCount);
            int total = 0;
            for (int i = 0; i < rules.Count; i++)
            {
                total += rules[i].weight;
            }
            // Weights 5, 3, 2 give total 10; a value of 6 gives 1 after the first row and -2 after
            // the second, so the second row wins.
            int value = RandomHelper.Range(0, total);
            for (int i = 0; i < rules.Count; i++)
            {
                value -= rules[i].weight;
                if (value < 0)
                {
                    return rules[i];
                }
            }
            return null;
        }

        private void UpdateCount()
        {
            int count = DataClassHandler<CreditLocalData>.data.drawData.dailyCount;
            m_TxtCount.text = string.Format("今日剩余次数: {0}", count);
            // The button turns off once today's draws are used up.
            m_BtnDraw.interactable = count > 0;
        }
    }
}
