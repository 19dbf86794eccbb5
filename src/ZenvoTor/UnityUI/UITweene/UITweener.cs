using UnityEngine;
using UnityEngine.Events;

namespace ZenvoTor.UnityUI.UITweene
{
    /// <summary>
    /// Moves tweenFactor between 0 and 1 over duration seconds, forward or in reverse, and raises
    /// onFinished when it gets to the end; subclasses apply the factor.
    /// </summary>
    public abstract class UITweener : MonoBehaviour
    {
        public float duration = 0.3f;
        public UnityEvent onFinished = new UnityEvent();
        private float factor;
        private int direction;

        public float tweenFactor
        {
            get => factor;
            set
            {
                factor = Mathf.Clamp01(value);
                OnUpdate(factor);
            }
        }

        public void PlayForward()
        {
            Play(true);
        }

        public void PlayReverse()
        {
            Play(false);
        }

        public void Play(bool forward)
        {
            direction = forward ? 1 : -1;
        }

        private void Update()
        {
            if (direction == 0)
            {
                return;
            }

            tweenFactor = duration > 0 ? factor + direction * Time.deltaTime / duration : (direction + 1) / 2;
            if (factor > 0 && factor < 1)
            {
                return;
            }

            direction = 0;
            onFinished.Invoke();
        }

        protected abstract void OnUpdate(float factor);
    }
}
