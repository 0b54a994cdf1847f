// Stand-in of DOTween's ShortcutExtensions: the Transform tweens that the game starts, and DOKill on a target.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only the Transform shortcuts the game calls and DOKill; each one registers a tweener that
    /// reads its start value when it first plays, after any delay.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Value(new Tweener(), target, duration, () => target.position, v => target.position = Snap(v, snapping), endValue, TweenManager.LerpVector3);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Value(new Tweener(), target, duration, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, TweenManager.LerpVector3);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Value(new Tweener(), target, duration, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? Mathf.Round(y) : y;
                target.localPosition = p;
            }, endValue, TweenManager.LerpFloat);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Value(new Tweener(), target, duration, () => target.localScale, v => target.localScale = v, endValue, TweenManager.LerpVector3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        // Shakes the local position around where it was at the start, vibrato shakes a second in turning
        // directions (up to randomness degrees off the opposite one), smaller towards the end when fadeOut.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 origin = Vector3.zero;
            Vector3 offset = Vector3.zero;
            int shakes = Math.Max(1, (int)(vibrato * duration));
            int last = -1;
            float angle = (float)(TweenManager.s_Random.NextDouble() * 360.0);
            Tweener t = TweenManager.Register(new Tweener(), target, duration, () => origin = target.localPosition, e =>
            {
                if (e >= 1f)
                {
                    target.localPosition = origin;
                    return;
                }
                int step = (int)(e * shakes);
                if (step != last)
                {
                    last = step;
                    angle += 180f + (float)((TweenManager.s_Random.NextDouble() * 2.0 - 1.0) * randomness);
                    float size = fadeOut ? strength * (1f - (float)step / shakes) : strength;
                    offset = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * size, Mathf.Sin(angle * Mathf.Deg2Rad) * size, 0f);
                }
                target.localPosition = Snap(origin + offset, snapping);
            }, null);
            t.m_Ease = Ease.Linear;
            return t;
        }

        // Fast takes the short way to the end angles, FastBeyond360 turns the full way to them, the
        // AxisAdd modes turn by endValue around the world or the local axes.
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = Quaternion.identity;
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            return TweenManager.Register(new Tweener(), target, duration, () =>
            {
                start = local ? target.localRotation : target.rotation;
                if (mode == RotateMode.Fast || mode == RotateMode.FastBeyond360)
                {
                    from = start.eulerAngles;
                    to = mode == RotateMode.Fast ? from + Shortest(endValue - from) : endValue;
                }
            }, e =>
            {
                Vector3 v = from + (to - from) * e;
                Quaternion q = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(v) * start
                    : mode == RotateMode.LocalAxisAdd ? start * Quaternion.Euler(v)
                    : Quaternion.Euler(v);
                if (local)
                {
                    target.localRotation = q;
                }
                else
                {
                    target.rotation = q;
                }
            }, () =>
            {
                Vector3 change = to - from;
                from = to;
                to += change;
            });
        }

        static Vector3 Shortest(Vector3 d)
        {
            return new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }
}
