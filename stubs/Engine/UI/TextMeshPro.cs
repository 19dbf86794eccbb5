// Stand-in for TextMeshPro and RTLTMPro: text components that hold their text; RTLTextMeshPro keeps the text as set.
namespace TMPro
{
    public enum TextureMappingOptions { Character, Line, Paragraph, MatchAspect }

    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Midline, Justified }

    public class TMP_FontAsset : UnityEngine.Object { }

    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        private string value = "";

        public virtual string text { get => value; set => this.value = value ?? ""; }
        public TMP_FontAsset font { get; set; }
        public UnityEngine.Material fontMaterial { get; set; }
        public float fontSize { get; set; } = 36;
        public TextAlignmentOptions alignment { get; set; }
        public bool isRightToLeftText { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        public bool richText { get; set; } = true;
        public TextureMappingOptions horizontalMapping { get; set; }
        public float preferredWidth => value.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize;

        public void SetText(string sourceText) => text = sourceText;
        public void ForceMeshUpdate() { }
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
        public UnityEngine.UI.Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();

        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
    }
}

namespace RTLTMPro
{
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI
    {
        public bool Farsi { get; set; } = true;
        public bool FixTags { get; set; } = true;
        public bool PreserveNumbers { get; set; }
        public string OriginalText => text;
    }
}
