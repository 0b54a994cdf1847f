/*
 * Guide overlay whose features depend on how many args are passed. Every opening first hides the
 * text and the hand. Then args[1] is a language key for the text, args[2] a node finder whose
 * position the text takes, and args[3] a string offset. args[4] and args[5] are the start and end
 * node finders for a looping hand animation. Hide completion closes the panel.
 */
namespace SydaTia.Game
{
    using DG.Tweening;
    using Ixberex;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtGuide;
        [SerializeField]
        private Image m_ImgGuideHand;

        #region Lifecycle
        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            m_TxtGuide.gameObject.SetActive(false);
            m_ImgGuideHand.gameObject.SetActive(false);

            // args[0] is never read, and each later item needs all earlier ones present.
            if (args.Length > 1)
            {
                m_TxtGuide.gameObject.SetActive(true);
                m_TxtGuide.text = TDLanguageTable.Get(args[1].ToString());
            }
            if (args.Length > 2)
            {
                // The as casts yield null when the argument is not an IUINodeFinder or the node is
                // not a RectTransform.
                var node = (args[2] as IUINodeFinder).FindNode() as RectTransform;
                m_TxtGuide.transform.position = node.position;
            }
            if (args.Length > 3)
            {
                // The offset is added in local space after the world placement above.
                m_TxtGuide.transform.localPosition += Helper.String2Vector3(args[3].ToString());
            }
            // More than four args also reads args[5], so the hand needs a sixth item.
            if (args.Length > 4)
            {
                m_ImgGuideHand.gameObject.SetActive(true);
                var startNode = (args[4] as IUINodeFinder).FindNode() as RectTransform;
                var endNode = (args[5] as IUINodeFinder).FindNode() as RectTransform;
                m_ImgGuideHand.transform.position = startNode.position;
                // Moves the hand from start to end over 1 with linear easing, looping forever and
                // restarting from the start each time.
                m_ImgGuideHand.transform.DOMove(endNode.position, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
        #endregion

        #region Main Functions
        #endregion
        #region Private
        #endregion
        #region Properties
        #endregion
    }
}
