// Stand-in for DOTween (not DOTween's code): DOTween.To tweens a float from its getter's value to
// an end value in scaled time, advanced once a frame by the engine stand-in's frame (Host.Step).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Yoyo = 1 }

    public class Tweener
    {
        readonly Action<float> setter;
        readonly float startValue, endValue, duration;
        float elapsed;
        int loops = 1;
        bool backwards;

        internal Tweener(float startValue, Action<float> setter, float endValue, float duration)
        {
            this.startValue = startValue;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        // loops -1 never ends; Yoyo runs each other loop back the other way.
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        // Returns false once its last loop has ended.
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (elapsed >= duration && loops != 1)
            {
                elapsed -= duration;
                if (loops > 0) loops--;
                backwards = !backwards;
            }
            bool ended = elapsed >= duration;
            float t = ended ? 1 : elapsed / duration;
            setter(startValue + (endValue - startValue) * (backwards ? 1 - t : t));
            return !ended;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Host.TweenUpdate += () => tweens.RemoveAll(t => !t.Advance(Time.deltaTime));
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var tween = new Tweener(getter(), setter, endValue, duration);
            tweens.Add(tween);
            return tween;
        }
    }
}
