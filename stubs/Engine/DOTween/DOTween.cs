// Stand-in for DOTween (DG.Tweening): a tween moves its value over simulated time, frame by frame, and then fires OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = target.localRotation, to = Quaternion.Euler(endValue);
            return DOTween.Start(target, duration, t => target.localRotation = Quaternion.Slerp(from, to, t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.x;
            return DOTween.Start(target, duration, t =>
            {
                float x = Mathf.LerpUnclamped(from, endValue, t);
                target.localPosition = new Vector3(snapping ? Mathf.Round(x) : x, target.localPosition.y, target.localPosition.z);
            });
        }
    }

    public class DOTween : MonoBehaviour
    {
        private static DOTween runner;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Start(Transform target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTween>();
                DontDestroyOnLoad(runner.gameObject);
            }
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                tween.apply(tween.duration <= 0 ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration));
                if (tween.elapsed < tween.duration) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
