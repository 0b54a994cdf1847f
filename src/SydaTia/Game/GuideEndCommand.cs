/*
 * Finishes the step m_WaitTime seconds after start. At a fifth of that wait, it turns a button
 * node off and back on. For example, with a wait of 5 the toggle runs at 1 second and the step
 * finishes at 5.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class GuideEndCommand : AbstractGuideCommand
    {
        private float m_WaitTime;

        private Transform trsBtn = null;

        public override void SetParam(object[] pv)
        {
            if (pv == null || pv.Length == 0)
            {
                Log.w("GuideHandCommand Init With Invalid Param.");
                return;
            }

            // Needs three entries: pv[0] is the wait as float text, pv[1] a finder for the parent
            // node, and pv[2] the child name. Only an empty array is caught above.
            m_WaitTime = float.Parse(pv[0].ToString());

            var trsList = (pv[1] as IUINodeFinder).FindNode() as RectTransform;
            trsBtn = trsList.Find(pv[2].ToString());
        }

        protected override void OnStart()
        {
            TMonoSingleton<Timer>.S.Post2Really(count =>
            {
                FinishStep();
            }, m_WaitTime);
            TMonoSingleton<Timer>.S.Post2Really(count =>
            {
                if (trsBtn != null)
                {
                    trsBtn.gameObject.SetActive(false);
                    // Turning the object off and then on runs its OnDisable and OnEnable in the
                    // same frame.
                    trsBtn.gameObject.SetActive(true);
                }
            }, m_WaitTime*0.2f);
        }

        protected override void OnFinish(bool forceClean)
        {
        }
    }
}
