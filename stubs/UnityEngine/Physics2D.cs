// Stand-in for UnityEngine's 2D physics types the game names (Collider2D, CircleCollider2D, BoxCollider2D,
// Rigidbody2D, Collision2D): no simulation; colliders give their world bounds from their shape and transform.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of the 2D collider shapes: an offset from the transform and world-space bounds.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>
        /// World-space box around the shape.
        /// </summary>
        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        /// <summary>
        /// A shapeless collider is a point at its offset.
        /// </summary>
        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.TransformPoint(offset), Vector3.zero);
        }
    }

    /// <summary>
    /// Circle collider; its world radius is radius times the larger of the x and y scales.
    /// </summary>
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return new Bounds(transform.TransformPoint(offset), new Vector3(worldRadius * 2f, worldRadius * 2f, 0f));
        }
    }

    /// <summary>
    /// Box collider of the given local size; its bounds hold the box rotated and scaled by the transform.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Bounds WorldBounds()
        {
            Vector3 ax = transform.TransformVector(new Vector3(size.x * 0.5f, 0f, 0f));
            Vector3 ay = transform.TransformVector(new Vector3(0f, size.y * 0.5f, 0f));
            Vector3 extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y), 0f);
            return new Bounds(transform.TransformPoint(offset), extents * 2f);
        }
    }

    /// <summary>
    /// 2D physics body; the game only looks it up and removes it.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
    }

    /// <summary>
    /// Details of a 2D contact; the game only names it as a parameter type.
    /// </summary>
    public class Collision2D
    {
    }
}
