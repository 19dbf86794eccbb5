/*
 * Sets the local scale by linear interpolation between from and to as the tweener's clamped factor
 * moves from 0 to 1.
 */
using UnityEngine;

namespace ZenvoTor.UnityUI.UITweene
{
    public class UITweenScale : UITweener
    {
        public Vector3 from = Vector3.zero;
        public Vector3 to = Vector3.one;

        protected override void OnUpdate(float factor)
        {
            transform.localScale = Vector3.LerpUnclamped(from, to, factor);
        }
    }
}
