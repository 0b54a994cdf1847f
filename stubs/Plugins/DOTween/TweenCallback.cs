// Stand-in of DOTween's TweenCallback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
