// Stand-in of spine-unity's SkeletonDataAsset: the skeleton art asset (a placeholder; nothing is read from it).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }
}
