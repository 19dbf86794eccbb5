// Stand-in for DOTween (DG.Tweening): a tween moves its value over simulated time, frame by frame, and then fires OnComplete; the start values are taken when it starts, after any delay.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        public object target;
        internal float duration;
        internal float elapsed;
        internal float delay;
        internal Func<Action<float>> begin;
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

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The mode argument is ignored in this stub, and the rotation always slerps to endValue,
        /// unlike DOTween, where the Add modes turn by endValue from the current rotation.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Start(target, duration, () =>
            {
                Quaternion from = target.localRotation, to = Quaternion.Euler(endValue);
                return t => target.localRotation = Quaternion.Slerp(from, to, t);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Start(target, duration, () =>
            {
                float from = target.localPosition.x;
                return t =>
                {
                    float x = Mathf.LerpUnclamped(from, endValue, t);
                    target.localPosition = new Vector3(snapping ? Mathf.Round(x) : x, target.localPosition.y, target.localPosition.z);
                };
            });
        }

        /// <summary>The Add modes turn by endValue from where the target is; the others turn to endValue.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Start(target, duration, () =>
            {
                Quaternion from = target.rotation;
                if (mode == RotateMode.LocalAxisAdd) return t => target.rotation = from * Quaternion.Euler(endValue * t);
                if (mode == RotateMode.WorldAxisAdd) return t => target.rotation = Quaternion.Euler(endValue * t) * from;
                Quaternion to = Quaternion.Euler(endValue);
                return t => target.rotation = Quaternion.Slerp(from, to, t);
            });
        }

        /// <summary>
        /// Snapping is ignored in this stub, and the position is never rounded, unlike DOTween,
        /// which snaps it to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Start(target, duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = Vector3.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Start(target, duration, () =>
            {
                float from = target.localScale.x;
                return t => target.localScale = new Vector3(Mathf.LerpUnclamped(from, endValue, t), target.localScale.y, target.localScale.z);
            });
        }

        public static Tweener DOPivot(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Start(target, duration, () =>
            {
                Vector2 from = target.pivot;
                return t => target.pivot = Vector2.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            return DOTween.Start(target.transform, duration, () =>
            {
                float from = target.color.a;
                return t => target.color = new Color(target.color.r, target.color.g, target.color.b, Mathf.LerpUnclamped(from, endValue, t));
            });
        }

        public static Tweener DOColor(this UnityEngine.UI.Graphic target, Color endValue, float duration)
        {
            return DOTween.Start(target.transform, duration, () =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
        }
    }

    public class DOTween : MonoBehaviour
    {
        private static DOTween runner;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Start(object target, float duration, Func<Action<float>> begin) => Start(new Tweener(), target, duration, begin);

        /// <summary>As DOTween does on its first tween, the project's module utilities are initialized once.</summary>
        internal static T Start<T>(T tween, object target, float duration, Func<Action<float>> begin) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTween>();
                DontDestroyOnLoad(runner.gameObject);
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    assembly.GetType("DG.Tweening.DOTweenModuleUtils")?.GetMethod("Init")?.Invoke(null, null);
            }
            tween.target = target;
            tween.duration = duration;
            tween.begin = begin;
            runner.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.delay > 0)
                {
                    tween.delay -= Time.deltaTime;
                    continue;
                }
                if (tween.apply == null) tween.apply = tween.begin();
                tween.elapsed += Time.deltaTime;
                // Progress is linear in this stub, with no easing, unlike DOTween, whose default
                // ease is OutQuad.
                tween.apply(tween.duration <= 0 ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration));
                if (tween.elapsed < tween.duration) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
