// Stand-in for the Unity engine (not Unity's code): UI graphics (Graphic, MaskableGraphic, Text, Image) that hold values and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the UI graphics: colour.</summary>
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>A UI label: text, font, size and style.</summary>
    public class Text : MaskableGraphic
    {
        private string text_ = "";

        /// <summary>The text shown; null reads back as "".</summary>
        public virtual string text
        {
            get => text_;
            set => text_ = value ?? "";
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
    }

    /// <summary>A UI image: sprite.</summary>
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        /// <summary>Sizes the RectTransform to the sprite's pixel size (reference 100 pixels per unit).</summary>
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite == null || rt == null)
            {
                return;
            }
            float scale = 100f / sprite.pixelsPerUnit;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
        }
    }
}

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }
}
