/*
 * Runs the credit wheel panel: builds one rotated slice per wheel table row, spends a chance to
 * spin, tweens the slice parent so the reward picked by CreditWheelMgr lands at zero rotation,
 * then hands the amount to the row's handler and shows an interstitial ad. m_IsWheeling locks
 * spinning and closing until the tween ends, and the chance and point texts refresh on open, after
 * each spin and on point updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditWheelPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnWheel;
        [SerializeField] private Button m_BtnBack;
        [SerializeField] private GameObject m_ObjItemBase;
        [SerializeField] private Transform m_TrsItemParent;

        [SerializeField] private Text m_TxtPts;
        [SerializeField] private Text m_TxtWheelCount;

        private List<GameObject> m_ObjItems = new List<GameObject>();

        /// <summary>
        /// Every slice is turned by this offset and the spin subtracts the same offset, so the
        /// chosen slice still ends at zero angle.
        /// </summary>
        private float m_Offset = 22.5f;

        private bool m_IsWheeling;
        private int m_RewardId;
        private int m_WheelPiece = 8;

        protected override void OnUIInit()
        {
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnWheel.onClick.AddListener(OnClickWheel);

            // Slice count comes from the table; InitWheelContent and the spin both divide 360 by
            // it.
            m_WheelPiece = TDCreditWheelTable.count;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, UpdateWheelCount);
            InitWheelContent();
            UpdateWheelCount(0);
        }

        protected override void OnClose()
        {
            base.OnClose();

            // Slices are destroyed on close and rebuilt on the next open.
            m_ObjItems.ForEach(p => Destroy(p));
            m_ObjItems.Clear();
        }

        private void InitWheelContent()
        {
            float angle = 360.0f / m_WheelPiece;
            for (int i = 0; i < m_WheelPiece; i++)
            {
                var conf = TDCreditWheelTable.dataList[i];
                var item = Instantiate(m_ObjItemBase, m_TrsItemParent);
                item.transform.localPosition = Vector3.zero;
                // Slice i sits at angle*i plus the offset, e.g. 45*3+22.5 = 157.5 degrees for
                // slice 3 of 8.
                item.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * i + m_Offset));
                item.GetComponent<CreditWheelItemBase>().UpdateItem(this, conf, i);
                m_ObjItems.Add(item);
            }
        }

        private void UpdateWheelCount(int key = 0, params object[] args)
        {
            m_TxtWheelCount.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.wheelData.chance);
            m_TxtPts.text = string.Format("{0}:\n{1}", TDCreditLanguageTable.GetFormat("points_yourpoints"), DataClassHandler<CreditLocalData>.data.strPt);
        }

        private void OnClickBack()
        {
            if (!m_IsWheeling)
            {
                CloseSelfPanel();
            }
        }
    
        private void OnClickWheel()
        {
            if (m_IsWheeling)
            {
                return;
            }

            // Spins only when CalcWheelChance(1) returns true; the count text is refreshed right
            // after.
            if(DataClassHandler<CreditLocalData>.data.wheelData.CalcWheelChance(1))
            {
                UpdateWheelCount();
                GoWheeling(true);
            }
        }

        private void GoWheeling(bool free = true)
        {
            m_IsWheeling = true;
            var angle = 360.0f / m_WheelPiece;
            m_RewardId = TSingleton<CreditWheelMgr>.S.GetRandomTarId();
            Log.i(m_RewardId);
            float tickAngle = m_TrsItemParent.eulerAngles.z;
            // Target is 4 to 6 whole turns minus the reward slice's angle: with 8 slices, reward 3
            // and 5 turns, 1800-135-22.5 = 1642.5 degrees; FastBeyond360 keeps the extra turns.
            m_TrsItemParent.DORotate(new Vector3(0, 0, 360 * UnityEngine.Random.Range(4, 7) - m_RewardId * angle - m_Offset), 4.5f, RotateMode.FastBeyond360)
                .OnUpdate(() =>
                {
                    float curAngle = m_TrsItemParent.eulerAngles.z;
                    float dis = 0;
                    // Distance since the last marker wraps at 360, e.g. marker 350 and current 10
                    // give 20; the marker moves each time 35 degrees pass.
                    if(curAngle >= tickAngle)
                    {
                        dis = curAngle - tickAngle;
                    }
                  
                    else
                    {
                        dis = (360f - tickAngle) + curAngle;
                    }
               
                    if(dis >= 35f)
                    {
                        tickAngle = m_TrsItemParent.eulerAngles.z;
                    }
                
                }).OnComplete(() =>
                {
                    m_IsWheeling = false;
                    OnWheelComplete();
                }).SetEase(Ease.InOutCubic);
        }

        private void OnWheelComplete()
        {
            // Amounts of zero or less, the losing slices, grant nothing and show no ad.
            var conf = TDCreditWheelTable.dataList[m_RewardId];
            if (conf.amount > 0)
            {
                CustomExtensions.CreateHandler<CreditWheelHandler>(conf.handlerName).Handle(conf.amount);
                AdDisplayer.Builder()
                    .SetPlacementID("MainInter")
                    .Show("CreditWheelInter");
            }
            UpdateWheelCount();
        }
    }
}
