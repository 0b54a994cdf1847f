using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// One withdraw option, on its toggle in the panel's toggle group.
    /// </summary>
    public class CreditWithdrawItemBase : MonoBehaviour
    {
        [SerializeField]
        private Text m_TxtCash;
        [SerializeField]
        private Text m_TxtDesc;

        private int m_Index;
        private int m_NeedPt;

        public int index
        {
            get { return m_Index; }
        }

        public int needPt
        {
            get { return m_NeedPt; }
        }

        public void UpdateItem(int index, CreditWithdrawItemData data)
        {
            m_Index = index;
            m_NeedPt = data.needPt;
            // Options from the local table have no server text, so their cash is shown instead.
            m_TxtCash.text = string.IsNullOrEmpty(data.text) ? string.Format("{0}元", data.cash) : data.text;
            m_TxtDesc.text = data.desc;
            m_TxtDesc.gameObject.SetActive(!string.IsNullOrEmpty(data.desc));
        }
    }
}
