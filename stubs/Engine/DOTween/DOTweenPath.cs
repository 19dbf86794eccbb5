// Stand-in for DOTween's path tweens and its physics module: a path tween moves its target through the path's waypoints over simulated time.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathMode { Full3D }

    public static class DOTweenModulePhysics
    {
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(Rigidbody target, Path path, float duration, PathMode pathMode = PathMode.Full3D)
        {
            return PathTween.Start(target, path, duration, () => target.position, p => target.position = p, true);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(Rigidbody target, Path path, float duration, PathMode pathMode = PathMode.Full3D)
        {
            return PathTween.Start(target, path, duration, () => target.transform.localPosition, p => target.transform.localPosition = p, true);
        }
    }

    public static class PathShortcutExtensions
    {
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Path path, float duration, PathMode pathMode = PathMode.Full3D)
        {
            return PathTween.Start(target, path, duration, () => target.position, p => target.position = p, false);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Path path, float duration, PathMode pathMode = PathMode.Full3D)
        {
            return PathTween.Start(target, path, duration, () => target.localPosition, p => target.localPosition = p, false);
        }
    }

    internal static class PathTween
    {
        /// <summary>From where the target stands through every waypoint, at one speed along the way.</summary>
        internal static TweenerCore<Vector3, Path, PathOptions> Start(object target, Path path, float duration, Func<Vector3> get, Action<Vector3> set, bool rigidbody)
        {
            var tween = new TweenerCore<Vector3, Path, PathOptions> { plugOptions = new PathOptions { isRigidbody = rigidbody } };
            return DOTween.Start(tween, target, duration, () =>
            {
                Vector3[] points = new Vector3[path.wps.Length + 1];
                points[0] = get();
                path.wps.CopyTo(points, 1);
                float length = 0;
                for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
                return t =>
                {
                    float left = t * length;
                    for (int i = 1; i < points.Length; i++)
                    {
                        float segment = Vector3.Distance(points[i - 1], points[i]);
                        if (left <= segment || i == points.Length - 1)
                        {
                            set(segment == 0 ? points[i] : Vector3.Lerp(points[i - 1], points[i], left / segment));
                            return;
                        }
                        left -= segment;
                    }
                };
            });
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;
    }

    public static class DOTweenExternalCommand
    {
        public static event Action<PathOptions, Tween, Quaternion, Transform> SetOrientationOnPath;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public Vector3[] wps;

        /// <summary>
        /// The type and subdivisionsXSegment arguments are ignored in this stub, and the path runs
        /// in straight lines through the given array itself.
        /// </summary>
        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            wps = waypoints;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        public bool isRigidbody;
    }
}

namespace DG.Tweening
{
    public enum PathType { Linear }
}

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>
        /// This stub reads and writes the transform directly, with no physics body behind it.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }
}
