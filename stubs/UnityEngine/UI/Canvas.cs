// Stand-in for UnityEngine's Canvas: the root of a UI tree; it keeps the camera the game assigns.

namespace UnityEngine
{
    /// <summary>
    /// Root of a UI hierarchy.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Camera that renders a screen-space-camera or world-space canvas.
        /// </summary>
        public Camera worldCamera { get; set; }
    }
}
