// Stand-in for UnityEngine's rendering types (Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh, Material,
// Shader, Texture, Texture2D, Sprite, TextMesh, Font, LensFlare, RenderSettings, Gizmos, Rendering.SortingGroup):
// nothing is drawn; each keeps the state the game sets and reads back, and bounds are real geometry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    /// <summary>
    /// Shader asset, known by name only.
    /// </summary>
    public sealed class Shader : Object
    {
        /// <summary>
        /// The shader called name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    /// <summary>
    /// Material: a shader plus named colour properties.
    /// </summary>
    public class Material : Object
    {
        // Colour properties: colorValues[i] is the value of colorNames[i].
        private List<string> colorNames = new List<string>();
        private List<Color> colorValues = new List<Color>();

        /// <summary>
        /// A material without a shader, as the loader makes for a named material asset.
        /// </summary>
        private Material() : this((Shader)null)
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        /// <summary>
        /// A copy of source with the same shader and properties.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            colorNames = new List<string>(source.colorNames);
            colorValues = new List<Color>(source.colorValues);
            name = source.name;
        }

        public Shader shader { get; set; }

        /// <summary>
        /// The main colour ("_Color"); white until set.
        /// </summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            int index = colorNames.IndexOf(name);
            if (index < 0)
            {
                colorNames.Add(name);
                colorValues.Add(value);
                return;
            }
            colorValues[index] = value;
        }

        /// <summary>
        /// The colour property called name; white when it was never set.
        /// </summary>
        internal Color GetColor(string name)
        {
            int index = colorNames.IndexOf(name);
            return index < 0 ? Color.white : colorValues[index];
        }
    }

    /// <summary>
    /// Image asset of a given pixel size.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// A rect of a texture placed around a pivot; one world unit is pixelsPerUnit pixels.
    /// </summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>
        /// The pivot in pixels from the rect's lower-left corner.
        /// </summary>
        public Vector2 pivot { get; private set; }

        /// <summary>
        /// A sprite of the rect of texture; pivot is normalised ((0.5, 0.5) is the centre).
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return sprite;
        }

        /// <summary>
        /// The sprite's box in its own space, in world units, with the pivot at the origin.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }

    /// <summary>
    /// Triangle mesh; bounds follow the vertices.
    /// </summary>
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];
        private Vector3[] m_Normals = new Vector3[0];

        /// <summary>
        /// Copies of the vertex positions; setting them also recomputes bounds.
        /// </summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                if (m_Normals.Length != m_Vertices.Length)
                {
                    m_Normals = new Vector3[0];
                }
                RecalculateBounds();
            }
        }

        /// <summary>
        /// Vertex indices, three per triangle.
        /// </summary>
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
        }

        public Bounds bounds { get; private set; }

        /// <summary>
        /// Removes all vertices, triangles and normals.
        /// </summary>
        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_Normals = new Vector3[0];
            bounds = new Bounds();
        }

        /// <summary>
        /// Each vertex normal is the normalised sum of the normals of the triangles that use it
        /// (clockwise triangles face the viewer, as in Unity).
        /// </summary>
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i];
                int b = m_Triangles[i + 1];
                int c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]).normalized;
                sums[a] += face;
                sums[b] += face;
                sums[c] += face;
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            m_Normals = sums;
        }

        private void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds box = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++)
            {
                box.Encapsulate(new Bounds(m_Vertices[i], Vector3.zero));
            }
            bounds = box;
        }

        /// <summary>
        /// A separate mesh with the same data, named "(name) Instance".
        /// </summary>
        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = m_Vertices;
            copy.m_Triangles = m_Triangles;
            copy.m_Normals = m_Normals;
            copy.bounds = bounds;
            return copy;
        }
    }

    /// <summary>
    /// Holds the mesh a MeshRenderer shows.
    /// </summary>
    public sealed class MeshFilter : Component
    {
        // The copy this filter made for itself; a clone of the filter does not own it.
        [NonSerialized]
        private Mesh m_Instance;

        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// This filter's own mesh: the first read replaces the shared mesh by a copy (a new empty mesh when there
        /// is none), so changes do not reach other users of the shared one.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (m_Instance == null || !ReferenceEquals(sharedMesh, m_Instance))
                {
                    m_Instance = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    sharedMesh = m_Instance;
                }
                return m_Instance;
            }
        }
    }

    /// <summary>
    /// Base of everything drawn: sorting order, materials and world bounds.
    /// </summary>
    public class Renderer : Component
    {
        // The copy this renderer made for itself; a clone of the renderer does not own it.
        [NonSerialized]
        private Material m_Instance;

        public int sortingOrder { get; set; }

        public Material sharedMaterial { get; set; }

        /// <summary>
        /// This renderer's own material: the first read replaces the shared material by a copy named
        /// "(name) (Instance)"; null while there is no material.
        /// </summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null)
                {
                    return null;
                }
                if (m_Instance == null || !ReferenceEquals(sharedMaterial, m_Instance))
                {
                    m_Instance = new Material(sharedMaterial);
                    m_Instance.name = sharedMaterial.name + " (Instance)";
                    sharedMaterial = m_Instance;
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// What is drawn, in the object's own space.
        /// </summary>
        internal virtual Bounds LocalBounds()
        {
            return new Bounds();
        }

        /// <summary>
        /// World-space box around the drawn shape (its local box through the transform).
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int corner = 1; corner < 8; corner++)
                {
                    Vector3 point = new Vector3(
                        (corner & 1) == 0 ? min.x : max.x,
                        (corner & 2) == 0 ? min.y : max.y,
                        (corner & 4) == 0 ? min.z : max.z);
                    world.Encapsulate(new Bounds(transform.TransformPoint(point), Vector3.zero));
                }
                return world;
            }
        }
    }

    /// <summary>
    /// Draws a sprite tinted by color.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;

        public Color color { get; set; } = Color.white;

        /// <summary>
        /// The sprite; setting one also sets size to the sprite's size.
        /// </summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                if (value != null)
                {
                    Vector3 spriteSize = value.bounds.size;
                    size = new Vector2(spriteSize.x, spriteSize.y);
                }
            }
        }

        /// <summary>
        /// Drawn size in local units.
        /// </summary>
        public Vector2 size { get; set; }

        internal override Bounds LocalBounds()
        {
            return m_Sprite == null ? new Bounds() : m_Sprite.bounds;
        }
    }

    /// <summary>
    /// Draws the mesh of the MeshFilter on the same GameObject.
    /// </summary>
    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh == null)
            {
                return new Bounds();
            }
            return filter.sharedMesh.bounds;
        }
    }

    /// <summary>
    /// 3D text; only its text, colour and character size are kept.
    /// </summary>
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }

    public sealed class Font : Object
    {
    }

    public sealed class LensFlare : Behaviour
    {
    }

    /// <summary>
    /// Scene-wide lighting settings.
    /// </summary>
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
    }

    /// <summary>
    /// Editor-only debug drawing; nothing is shown here, so the draw calls have no effect.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            // Gizmos are only drawn in the editor's scene view, which does not exist here.
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            // Gizmos are only drawn in the editor's scene view, which does not exist here.
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            // Gizmos are only drawn in the editor's scene view, which does not exist here.
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Sorts a hierarchy's renderers together by layer name and order.
    /// </summary>
    public sealed class SortingGroup : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}
