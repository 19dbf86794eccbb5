// Stand-in for UnityEngine.UI's graphics (Graphic, Image, RawImage, Text, Mask and effects): they hold what is set on them; nothing is drawn.

namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        /// <summary>
        /// Null here; Unity's graphics, Image and RawImage included, fall back to the material's
        /// texture or a white one when they have nothing to show.
        /// </summary>
        public virtual Texture mainTexture => null;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public override Texture mainTexture => sprite?.texture;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => texture;
    }

    public class Text : MaskableGraphic
    {
        private string value = "";

        public virtual string text { get => value; set => this.value = value ?? ""; }
    }

    public class Mask : UIBehaviour
    {
    }

    public class Shadow : UIBehaviour
    {
    }

    public class Outline : Shadow { }
}

namespace UnityEngine
{
}
