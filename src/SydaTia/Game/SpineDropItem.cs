/*
 * Switches this object's SkeletonGraphic to the Spine asset for an item level, loaded from
 * Resources and looped on track 0 with animation "2". The loaded asset is kept so DragnDropSlot
 * can show the same asset as its translucent copy.
 */
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
    public class SpineDropItem : MonoBehaviour
    {
        private string SpinePath = "SwordSpine/{0}/{1}";
        SkeletonGraphic m_SpineGriphic;
        SkeletonDataAsset m_SkeletonDataAsset;

        Ixberex.ResLoader m_Loader;
        private void Awake()
        {
            m_SpineGriphic = GetComponent<SkeletonGraphic>();
        }

        public void ChangeSpineByID(int id)
        {
            var conf = TDUpgradeItemTable.GetLvlItem(id);
            // The path is built from the level and its config's spineRes; level 3 with spineRes
            // "x" gives "SwordSpine/3/x".
            string path = string.Format(SpinePath,id, conf.spineRes);
            m_SkeletonDataAsset = Resources.Load(path) as SkeletonDataAsset;
            m_SpineGriphic.skeletonDataAsset = m_SkeletonDataAsset;
            m_SpineGriphic.Initialize(true);
            m_SpineGriphic.AnimationState.SetAnimation(0, "2", true);
        }

        public SkeletonDataAsset GetMySpineAsset
        {
            get
            {
                return m_SkeletonDataAsset;
            }
        }
    }
}
