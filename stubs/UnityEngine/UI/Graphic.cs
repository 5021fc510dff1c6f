// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic, Image and Text: nothing is drawn; each keeps the
// colour, sprite and text settings the game sets and reads back.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the drawn UI elements; it lives on a RectTransform.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    /// <summary>
    /// A Graphic that a mask can clip.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// Shows a sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        // A Canvas's default reference: how many sprite pixels make one UI unit at 1 pixel per unit.
        private const float ReferencePixelsPerUnit = 100f;

        public Sprite sprite { get; set; }

        /// <summary>
        /// Side or corner a filled image fills from.
        /// </summary>
        public int fillOrigin { get; set; }

        /// <summary>
        /// Sizes the RectTransform to the sprite's pixel size (with both anchors at anchorMin); nothing happens
        /// without a sprite.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            float pixelsPerUnit = sprite.pixelsPerUnit / ReferencePixelsPerUnit;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(sprite.rect.width / pixelsPerUnit, sprite.rect.height / pixelsPerUnit);
        }
    }

    /// <summary>
    /// Shows a string in a font.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        /// <summary>
        /// The string shown; null is kept as "".
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public FontStyle fontStyle { get; set; } = FontStyle.Normal;
        public int fontSize { get; set; } = 14;

        /// <summary>
        /// Largest size best-fit may use.
        /// </summary>
        public int resizeTextMaxSize { get; set; } = 40;
    }
}
