using UnityEngine;

namespace ZenvoTor.UnityUI.UITweene
{
    /// <summary>
    /// Plays every tweener on tweenTarget and its children, forward or in reverse.
    /// </summary>
    public class UIPlayTween : MonoBehaviour
    {
        public GameObject tweenTarget;

        public void Play(bool forward)
        {
            foreach (var tweener in tweenTarget.GetComponentsInChildren<UITweener>(true))
            {
                tweener.Play(forward);
            }
        }
    }
}
