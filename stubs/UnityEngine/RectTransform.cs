// Stand-in for UnityEngine.RectTransform: a Transform with anchors, pivot and size, laid out inside the
// parent's rectangle the way uGUI does (the pivot sits at anchoredPosition from the anchor reference point).
namespace UnityEngine
{
    /// <summary>
    /// Position and size of a UI element relative to its parent's rectangle.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 minAnchor = new Vector2(0.5f, 0.5f);
        private Vector2 maxAnchor = new Vector2(0.5f, 0.5f);
        private Vector2 pivotPoint = new Vector2(0.5f, 0.5f);
        private Vector2 size = new Vector2(100f, 100f);

        public RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return minAnchor; }
            set { KeepAnchored(() => minAnchor = value); }
        }

        public Vector2 anchorMax
        {
            get { return maxAnchor; }
            set { KeepAnchored(() => maxAnchor = value); }
        }

        public Vector2 pivot
        {
            get { return pivotPoint; }
            set { KeepAnchored(() => pivotPoint = value); }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { KeepAnchored(() => size = value); }
        }

        /// <summary>
        /// Position of the pivot relative to the anchor reference point; stored in localPosition.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference();
                Vector3 local = localPosition;
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        /// <summary>
        /// Lower-left corner offset from the lower-left anchor.
        /// </summary>
        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - size.x * pivotPoint.x, a.y - size.y * pivotPoint.y);
            }
            set
            {
                Vector2 current = offsetMin;
                Vector2 change = new Vector2(value.x - current.x, value.y - current.y);
                Vector2 a = anchoredPosition;
                sizeDelta = new Vector2(size.x - change.x, size.y - change.y);
                anchoredPosition = new Vector2(a.x + change.x * (1f - pivotPoint.x), a.y + change.y * (1f - pivotPoint.y));
            }
        }

        /// <summary>
        /// Upper-right corner offset from the upper-right anchor.
        /// </summary>
        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + size.x * (1f - pivotPoint.x), a.y + size.y * (1f - pivotPoint.y));
            }
            set
            {
                Vector2 current = offsetMax;
                Vector2 change = new Vector2(value.x - current.x, value.y - current.y);
                Vector2 a = anchoredPosition;
                sizeDelta = new Vector2(size.x + change.x, size.y + change.y);
                anchoredPosition = new Vector2(a.x + change.x * pivotPoint.x, a.y + change.y * pivotPoint.y);
            }
        }

        /// <summary>
        /// The rectangle in local space: its size is sizeDelta plus the anchor span of the parent's size.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 s = RectSize();
                return new Rect(-pivotPoint.x * s.x, -pivotPoint.y * s.y, s.x, s.y);
            }
        }

        private Vector2 RectSize()
        {
            Rect p = ParentRect();
            Vector2 parentSize = new Vector2(p.width, p.height);
            return new Vector2(size.x + (maxAnchor.x - minAnchor.x) * parentSize.x, size.y + (maxAnchor.y - minAnchor.y) * parentSize.y);
        }

        /// <summary>
        /// The parent's rectangle; a root (or a child of a plain Transform) lays out in the screen.
        /// </summary>
        private Rect ParentRect()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect != null)
            {
                return parentRect.rect;
            }
            return new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
        }

        /// <summary>
        /// The point of the parent's rectangle that anchoredPosition is measured from.
        /// </summary>
        private Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            float ax = minAnchor.x + (maxAnchor.x - minAnchor.x) * pivotPoint.x;
            float ay = minAnchor.y + (maxAnchor.y - minAnchor.y) * pivotPoint.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }

        /// <summary>
        /// Changes a layout value while keeping anchoredPosition, as uGUI does.
        /// </summary>
        private void KeepAnchored(System.Action change)
        {
            Vector2 anchored = anchoredPosition;
            change();
            anchoredPosition = anchored;
        }

        internal override void CopyLocalFrom(Transform source)
        {
            base.CopyLocalFrom(source);
            RectTransform rt = source as RectTransform;
            if (rt != null)
            {
                minAnchor = rt.minAnchor;
                maxAnchor = rt.maxAnchor;
                pivotPoint = rt.pivotPoint;
                size = rt.size;
            }
        }
    }
}
