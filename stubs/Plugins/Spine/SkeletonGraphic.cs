// Stand-in of spine-unity's SkeletonGraphic, a UI renderer of a skeleton: keeps its data asset and its animation state.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        AnimationState m_AnimationState;

        public AnimationState AnimationState
        {
            get
            {
                if (m_AnimationState == null)
                {
                    Initialize(false);
                }
                return m_AnimationState;
            }
        }

        // Builds the state for the current data asset; overwrite starts again from a fresh state.
        public void Initialize(bool overwrite)
        {
            if (overwrite || m_AnimationState == null)
            {
                m_AnimationState = new AnimationState();
            }
        }
    }
}
