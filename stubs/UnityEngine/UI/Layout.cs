// Stand-in for UnityEngine.UI's CanvasScaler, ContentSizeFitter, LayoutElement, GraphicRaycaster, BaseMeshEffect,
// Shadow and Outline: components that keep the settings the game writes; no layout or raycast is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scales a Canvas to the screen; the game sets only how width and height are weighed.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// 0 matches the reference width, 1 the reference height.
        /// </summary>
        public float matchWidthOrHeight { get; set; }
    }

    /// <summary>
    /// Sizes its RectTransform to the content.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2,
        }

        public FitMode horizontalFit { get; set; } = FitMode.Unconstrained;
    }

    /// <summary>
    /// Per-element overrides for layout groups.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
    }

    /// <summary>
    /// Finds the Graphics of its Canvas under a pointer.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }

    /// <summary>
    /// Base of the effects that change a Graphic's mesh.
    /// </summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    /// <summary>
    /// Drop shadow of a Graphic.
    /// </summary>
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    /// <summary>
    /// Outline of a Graphic (a shadow in four directions).
    /// </summary>
    public class Outline : Shadow
    {
    }
}
