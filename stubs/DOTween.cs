// Stand-in for DOTween, not DOTween itself: the one tween the game's scripts call, run in frame time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Action complete;

        public Tweener OnComplete(Action action)
        {
            complete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Scales evenly from the current scale to endValue over duration, active or not.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var tweener = new Tweener();
            float from = target.localScale.x, start = Time.time;
            Engine.tweens.Add(() =>
            {
                float k = Math.Min(1, (Time.time - start) / duration);
                target.localScale = Vector3.one * (from + (endValue - from) * k);
                if (k < 1)
                {
                    return false;
                }
                tweener.complete?.Invoke();
                return true;
            });
            return tweener;
        }
    }
}
