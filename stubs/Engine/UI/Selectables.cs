// Stand-in for UnityEngine.UI's controls: a tap is the example or a test invoking onClick or setting isOn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool value;
        private ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.UnregisterToggle(this);
                toggleGroup = value;
                toggleGroup?.RegisterToggle(this);
                if (value != null && isOn) value.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get => value;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool on) => Set(on, false);

        private void Set(bool on, bool notify)
        {
            if (this.value == on) return;
            // The group's rule is applied whether or not the toggle and its group are active;
            // Unity applies it only when both are.
            if (!on && toggleGroup != null && !toggleGroup.allowSwitchOff && toggleGroup.ActiveToggles().Count() == 1 && toggleGroup.ActiveToggles().First() == this) return;
            this.value = on;
            if (on) toggleGroup?.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(on);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        internal void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);

        public void NotifyToggleOn(Toggle toggle) => NotifyToggleOn(toggle, true);

        /// <summary>
        /// A toggle that is not in this group is accepted here; Unity throws for it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle || !t.isOn) continue;
                if (sendCallback) { bool keep = allowSwitchOff; allowSwitchOff = true; t.isOn = false; allowSwitchOff = keep; }
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        private string value = "";

        public string text
        {
            get => value;
            set
            {
                this.value = value ?? "";
                if (textComponent != null) textComponent.text = this.value;
                onValueChanged.Invoke(this.value);
            }
        }

        public Text textComponent { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private Vector2 normalized = new Vector2(0, 1);

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>
        /// The getters give the value last set, not one read back from where the content sits as
        /// Unity's do, so moving the content directly leaves them unchanged.
        /// </summary>
        public float horizontalNormalizedPosition { get => normalized.x; set => SetAxis(0, value); }
        public float verticalNormalizedPosition { get => normalized.y; set => SetAxis(1, value); }

        /// <summary>As in Unity, 0 puts the content's low edge on the view's, 1 its high edge on the view's.</summary>
        private void SetAxis(int axis, float value)
        {
            normalized[axis] = value;
            if (content != null)
            {
                Rect view = (viewport ?? (RectTransform)transform).rect;
                Rect own = content.rect;
                Vector2 position = content.anchoredPosition;
                position[axis] = view.min[axis] - value * (own.size[axis] - view.size[axis]) - own.min[axis];
                content.anchoredPosition = position;
            }
            onValueChanged.Invoke(normalized);
        }
    }
}
