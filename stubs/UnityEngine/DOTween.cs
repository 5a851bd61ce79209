// Stand-in for DOTween, written for this project: local moves of a Transform, advanced each frame by
// the engine. A tween whose target is destroyed stops, with no callback.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    /// <summary>
    /// An empty component, unlike DOTween Pro's, which builds and plays the tween set on it.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour { }

    public class Tweener
    {
        internal static List<Tweener> all = new List<Tweener>();

        private Transform target;
        private int axis;
        private Vector3 from, to;
        private float duration, elapsed;
        private Ease ease = Ease.OutQuad;
        private int loops = 1;
        private LoopType loopType;
        private TweenCallback onComplete;
        private bool playing = true, fresh = true;

        /// <summary>axis 0 or 1 moves x or y alone; -1 moves all three.</summary>
        internal Tweener(Transform target, int axis, Vector3 to, float duration)
        {
            this.target = target;
            this.axis = axis;
            this.from = target.localPosition;
            this.to = to;
            this.duration = duration;
            all.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>-1 loops for ever.</summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public void Play() => playing = true;

        public void Pause() => playing = false;

        /// <summary>A tween made during a frame starts moving in the next one.</summary>
        internal static void Step(float dt)
        {
            foreach (var t in all.ToArray())
            {
                if (t.target == null)
                {
                    all.Remove(t);
                }
                else if (t.fresh)
                {
                    t.fresh = false;
                }
                else if (t.playing)
                {
                    t.Advance(dt);
                }
            }
        }

        private void Advance(float dt)
        {
            elapsed += dt;
            if (loops > 0 && elapsed >= duration * loops - 1e-4f)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                all.Remove(this);
                onComplete?.Invoke();
                return;
            }
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
        }

        private void Apply(float t)
        {
            float e = ease == Ease.Linear ? t : t * (2 - t);
            Vector3 value = from + (to - from) * e;
            Vector3 p = target.localPosition;
            if (axis < 0)
            {
                p = value;
            }
            else
            {
                p[axis] = value[axis];
            }
            target.localPosition = p;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, 0, new Vector3(endValue, 0), duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, 1, new Vector3(0, endValue), duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, -1, endValue, duration);
    }
}
