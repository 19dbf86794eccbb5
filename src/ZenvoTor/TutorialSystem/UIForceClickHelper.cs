/*
 * Guides the player to a UI element by showing a hole over it with an optional arrow, or a
 * full-screen blocker. When that overlay is pressed, a stored callback runs. The Show methods
 * store the callback and the target, and the Pressed_ handlers read them, so ShowHighlight must
 * run before Pressed_Highlight. A single instance is found lazily by its hierarchy path, and any
 * duplicate destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenvoTor.TutorialSystem
{
    public class UIForceClickHelper : MonoBehaviour
    {
        private static UIForceClickHelper instance;

        public enum ArrowPosition
        {
            Non,
            Top,
            Right,
            Bottom,
            Left,
        }

        public static UIForceClickHelper Instance
        {
            get
            {
                // The lookup is by absolute path, so Instance works even before this object's
                // Awake has run.
                if (instance == null)
                {
                    instance = GameObject.Find("/Canvas/TutorialPrefabUI/Highlight").GetComponent<UIForceClickHelper>();
                }

                return instance;
            }
            private set { instance = value; }
        }

        public RectTransform Hole;
        public GameObject Bloker;
        public GameObject AlphaBloker; // Unfortunately Mask component does not block raycasts for alpha lower than 1. This solution prevents it.
        public GameObject TopArrow;
        public GameObject RightArrow;
        public GameObject BottomArrow;
        public GameObject LeftArrow;

        RectTransform currentTarget;

        System.Action onClickResult;
        bool sendClickToTarget;

        void Awake()
        {
            // A second copy whose Awake runs while another instance is found removes itself,
            // leaving the first.
            if (Instance != null && this != Instance)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        void OnEnable()
        {
            Hole.gameObject.SetActive(false);
            Bloker.gameObject.SetActive(false);
        }

        void UpdateAlphaBlockerState()
        {
            // The alpha blocker is on only while neither the hole nor the blocker is showing.
            AlphaBloker.SetActive(Hole.gameObject.activeSelf == false && Bloker.gameObject.activeSelf == false);
        }

        public void ShowHighlight(RectTransform targetTransform, ArrowPosition arrowPosition, System.Action onClick, float sizeMultiplier = 2f, bool sendClickMessageToTarget = true)
        {
            sendClickToTarget = sendClickMessageToTarget;
            onClickResult = onClick;

            currentTarget = targetTransform;
            Hole.position = targetTransform.position;
            // With the default multiplier, a 100x40 target gives a 200x80 hole.
            Hole.sizeDelta = targetTransform.rect.size * sizeMultiplier;

            SetArrowActive(arrowPosition);

            Hole.gameObject.SetActive(true);
            UpdateAlphaBlockerState();
        }

        public void ShowBloker(System.Action onClick)
        {
            Bloker.SetActive(true);
            // This replaces any pending highlight callback and leaves the hole's state unchanged.
            onClickResult = onClick;

            UpdateAlphaBlockerState();
        }

        void SetArrowActive(ArrowPosition arrowPosition)
        {
            // Non turns all four arrows off.
            TopArrow.SetActive(arrowPosition == ArrowPosition.Top);
            RightArrow.SetActive(arrowPosition == ArrowPosition.Right);
            BottomArrow.SetActive(arrowPosition == ArrowPosition.Bottom);
            LeftArrow.SetActive(arrowPosition == ArrowPosition.Left);
        }

        public void Pressed_Highlight()
        {
            Hole.gameObject.SetActive(false);

            if (sendClickToTarget)
            {
                // Each click handler on the target object itself gets a new event, so the target
                // reacts as if it had been clicked directly.
                IPointerClickHandler[] pointerClickHandlers = currentTarget.GetComponents<IPointerClickHandler>();
                foreach (var handler in pointerClickHandlers)
                {
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
            }

            UpdateAlphaBlockerState();
            // The callback runs after the overlay state is updated, so it can show the next
            // highlight. It stays stored afterwards.
            onClickResult?.Invoke();
        }

        public void Pressed_Bloker()
        {
            Bloker.SetActive(false);
            UpdateAlphaBlockerState();
            onClickResult?.Invoke();
        }
    }
}
