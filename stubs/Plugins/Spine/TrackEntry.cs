// Stand-in of the Spine runtime's TrackEntry: the animation set on one track (state only, nothing is played).
namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, string animationName, bool loop)
        {
            TrackIndex = trackIndex;
            AnimationName = animationName;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public string AnimationName { get; private set; }
        public bool Loop { get; private set; }
    }
}
