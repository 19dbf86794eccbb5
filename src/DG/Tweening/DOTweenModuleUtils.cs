/*
 * Connects DOTween path tweens to Unity physics. Init subscribes Physics.SetOrientationOnPath to
 * DOTweenExternalCommand.SetOrientationOnPath. Path rotations then go to the tween's Rigidbody
 * when the path options say so, and to the Transform otherwise. CreateDOTweenPathTween builds a
 * world or local path tween. It drives a Rigidbody when one is requested and attached, and the
 * Transform in every other case.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

#pragma warning disable 1591
namespace DG.Tweening
{
    public static class DOTweenModuleUtils
    {
        private static bool _initialized;

        /// <summary>Initializes the module once and registers the SetOrientationOnPath callback</summary>
        public static void Init()
        {
            // The flag keeps the handler from being subscribed twice, which would make it run
            // twice per orientation update.
            if (_initialized) return;

            _initialized = true;
            DG.Tweening.Core.DOTweenExternalCommand.SetOrientationOnPath += Physics.SetOrientationOnPath;
        } 
        
        
        public static class Physics
        {
            #region Methods

            public static void SetOrientationOnPath(PathOptions options, Tween t, Quaternion newRot, Transform trans)
            {
                // With isRigidbody set, t.target must be a Rigidbody or the cast throws
                // InvalidCastException.
                if (options.isRigidbody) ((Rigidbody) t.target).rotation = newRot;
                else trans.rotation = newRot;
            }

            /// <summary>Returns TRUE if the passed target has a Rigidbody attached</summary>
            public static bool HasRigidbody(Component target)
            {
                return target.GetComponent<Rigidbody>() != null;
            }

            public static TweenerCore<Vector3, Path, PathOptions> CreateDOTweenPathTween(MonoBehaviour target,
                bool tweenRigidbody, bool isLocal, Path path, float duration, PathMode pathMode)
            {
                TweenerCore<Vector3, Path, PathOptions> t;
                // Rigidbody
                Rigidbody rBody = tweenRigidbody ? target.GetComponent<Rigidbody>() : null;
                // If tweenRigidbody is true but no Rigidbody is attached, this falls through to
                // the Transform tween.
                if (tweenRigidbody && rBody != null)
                {
                    t = isLocal ? DOTweenModulePhysics.DOLocalPath(rBody, path, duration, pathMode) : DOTweenModulePhysics.DOPath(rBody, path, duration, pathMode);
                }
                else { // Transform
                    t = isLocal ? target.transform.DOLocalPath(path, duration, pathMode) : target.transform.DOPath(path, duration, pathMode);
                }
                return t;
            }

            #endregion
        }
    }
}
#pragma warning restore 1591
