// Stand-in for DOTween (DG.Tweening): the Transform and Component shortcuts (DOMove, DOScale, DOKill...), written for this project.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3> Vector3To(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            TweenerCore<Vector3> t = new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
            t.target = target;
            return TweenManager.Add(t);
        }

        static Tweener FloatTo(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener t = DOTween.To(getter, setter, endValue, duration);
            t.target = target;
            return t;
        }

        /// <summary>
        /// DOTween's DOMove also takes an optional snapping flag, which this stub does not offer.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3To(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTo(target, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTo(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTo(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Rotates the local euler angles to endValue; Fast takes the short way round on each axis.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Vector3> t = Vector3To(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration);
            // Only Fast changes the end value here. LocalAxisAdd, which in DOTween adds endValue
            // to the current rotation about the local axes, tweens straight to endValue like
            // FastBeyond360.
            if (mode == RotateMode.Fast)
            {
                t.adjustEnd = (start, end) => new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y), start.z + DeltaAngle(start.z, end.z));
            }
            return t;
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        // Tweens a value from zero to byValue and hands each frame's change to apply, so it blends with other tweens of the target.
        static Tweener BlendBy(Transform target, Vector3 byValue, float duration, System.Action<Vector3> apply)
        {
            Vector3 to = Vector3.zero;
            return Vector3To(target, () => to, x =>
            {
                Vector3 diff = x - to;
                to = x;
                apply(diff);
            }, byValue, duration);
        }

        /// <summary>Moves by byValue, adding only its own change each frame, so it blends with other moves.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return BlendBy(target, byValue, duration, diff => target.position = target.position + diff);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return BlendBy(target, byValue, duration, diff => target.localPosition = target.localPosition + diff);
        }

        /// <summary>Turns by byValue (euler degrees) about the local axes, adding only its own change each frame.</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return BlendBy(target, byValue, duration, diff => target.localRotation = target.localRotation * Quaternion.Euler(diff));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DORewind(this Component target)
        {
            return DOTween.Rewind(target);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.Play(target);
        }
    }
}
