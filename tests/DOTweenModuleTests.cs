/*
 * Checks that DOTweenModuleUtils builds a path tween flagged for the Rigidbody only when rigidbody
 * movement is requested and the target has a Rigidbody. The same request on a target without one
 * gives a tween that is not flagged.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DOTweenModuleTests
    {
        private class Mover : MonoBehaviour { }

        [Fact]
        public void PathTweenMovesTheRigidbodyWhenAskedAndThereIsOneElseTheTransform()
        {
            GameRecorder.ResetEngine();
            // A two-point linear path is enough, since only the plug options are checked.
            var path = new Path(PathType.Linear, new[] { new Vector3(3, 0, 0), new Vector3(3, 4, 0) }, 1);
            var withBody = new GameObject("WithBody").AddComponent<Mover>();
            withBody.gameObject.AddComponent<Rigidbody>();
            var plain = new GameObject("Plain").AddComponent<Mover>();

            var bodyTween = DOTweenModuleUtils.Physics.CreateDOTweenPathTween(withBody, true, false, path, 1f, PathMode.Full3D);
            var plainTween = DOTweenModuleUtils.Physics.CreateDOTweenPathTween(plain, true, false, path, 1f, PathMode.Full3D);

            Assert.True(bodyTween.plugOptions.isRigidbody);
            Assert.False(plainTween.plugOptions.isRigidbody);
        }
    }
}
