// Stand-in for TextMeshPro and RTLTMPro: text components that hold their text; RTLTextMeshPro keeps the text as set.
namespace TMPro
{
    public enum TextureMappingOptions { Line }

    public class TMP_FontAsset : UnityEngine.Object { }

    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        private string value = "";

        public virtual string text { get => value; set => this.value = value ?? ""; }
        public TMP_FontAsset font { get; set; }
        public UnityEngine.Material fontMaterial { get; set; }
        public TextureMappingOptions horizontalMapping { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public class OnChangeEvent : UnityEngine.Events.UnityEvent<string> { }
        public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }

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

        public TMP_Text textComponent { get; set; }
        public bool isFocused { get; private set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();

        /// <summary>
        /// Focus is set at once; TextMeshPro only activates the field on its next update, so in
        /// Unity isFocused is still false right after.
        /// </summary>
        public void ActivateInputField() => isFocused = true;
    }
}

namespace RTLTMPro
{
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI
    {
        public bool PreserveNumbers { get; set; }
    }
}
