// Stand-in for UnityEngine's Camera: draws nothing, but keeps its settings and converts between screen and world
// points from its transform, viewport rect, Screen size and projection (orthographic or perspective).
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    /// <summary>
    /// View onto the scene; its view looks down its local +Z with +Y up.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>
        /// First enabled, active camera tagged "MainCamera"; failing that, the first enabled, active camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    if (first == null)
                    {
                        first = camera;
                    }
                }
                return first;
            }
        }

        /// <summary>
        /// Viewport rect as fractions of the screen, each edge clamped to [0, 1].
        /// </summary>
        public Rect rect
        {
            get { return m_Rect; }
            set
            {
                float xMin = Mathf.Clamp01(value.x);
                float yMin = Mathf.Clamp01(value.y);
                float xMax = Mathf.Clamp01(value.x + value.width);
                float yMax = Mathf.Clamp01(value.y + value.height);
                m_Rect = new Rect(xMin, yMin, Math.Max(0f, xMax - xMin), Math.Max(0f, yMax - yMin));
            }
        }

        /// <summary>
        /// The viewport rect in screen pixels.
        /// </summary>
        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
        }

        /// <summary>
        /// Width over height of the pixel rect.
        /// </summary>
        public float aspect
        {
            get
            {
                Rect pixels = pixelRect;
                return pixels.height > 0f ? pixels.width / pixels.height : 1f;
            }
        }

        /// <summary>
        /// Half extents of the view at distance depth in front of the camera.
        /// </summary>
        private Vector2 HalfView(float depth)
        {
            float halfHeight = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        /// <summary>
        /// The world point seen at screen pixel (x, y), position.z world units in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            float nx = pixels.width > 0f ? (position.x - pixels.x) / pixels.width * 2f - 1f : 0f;
            float ny = pixels.height > 0f ? (position.y - pixels.y) / pixels.height * 2f - 1f : 0f;
            Vector2 half = HalfView(position.z);
            Vector3 local = new Vector3(nx * half.x, ny * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>
        /// Screen pixel of a world point; z is its depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(local.z);
            float nx = half.x != 0f ? local.x / half.x : 0f;
            float ny = half.y != 0f ? local.y / half.y : 0f;
            Rect pixels = pixelRect;
            return new Vector3(pixels.x + (nx + 1f) * 0.5f * pixels.width, pixels.y + (ny + 1f) * 0.5f * pixels.height, local.z);
        }
    }
}
