// Stand-in for UnityEngine.Transform: the parent/child tree and the local and world position, rotation and
// scale of a GameObject (world = parent's world * local, with parent scale and rotation applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Space in which Translate works.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Position, rotation and scale of an object, and its place in the hierarchy. Enumerates its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 localPos;
        private Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
        private Vector3 localScl = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal Transform[] ChildrenSnapshot()
        {
            return children.ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves this object under another (null: to the root of its scene). With worldPositionStays the
        /// world position, rotation and scale are kept, otherwise the local ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
            {
                return;
            }
            for (Transform p = parent; p != null; p = p.parentTransform)
            {
                if (p == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of its descendants.");
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = gameObject;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else if (go.sceneData != null)
            {
                go.sceneData.roots.Remove(go);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
                GameObject parentObject = parent.gameObject;
                if (go.sceneData != parentObject.sceneData)
                {
                    go.SetSceneRecursive(parentObject.sceneData);
                }
                if (go.isAsset != parentObject.isAsset)
                {
                    go.SetAssetRecursive(parentObject.isAsset);
                }
            }
            else if (!go.isAsset)
            {
                SceneManagement.SceneData scene = go.sceneData ?? SceneManagement.SceneManager.ActiveForNewObjects();
                scene.AddRoot(go);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 parentScale = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
                localScl = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Engine.Refresh(go);
        }

        internal void RemoveChild(Transform child)
        {
            children.Remove(child);
            child.parentTransform = null;
        }

        /// <summary>
        /// Takes the place of the transform it replaces (AddComponent of a RectTransform).
        /// </summary>
        internal void TakeOver(Transform old)
        {
            CopyLocalFrom(old);
            parentTransform = old.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = this;
                children.Add(child);
            }
            old.children.Clear();
        }

        internal virtual void CopyLocalFrom(Transform source)
        {
            localPos = source.localPos;
            localRot = source.localRot;
            localScl = source.localScl;
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        /// <summary>
        /// World scale as the product of the local scales up the hierarchy (rotation skew ignored, as Unity approximates).
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                {
                    return localScl;
                }
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 right
        {
            get { return rotation * new Vector3(1f, 0f, 0f); }
        }

        public Vector3 up
        {
            get { return rotation * new Vector3(0f, 1f, 0f); }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
        }

        /// <summary>
        /// A point in this transform's local space expressed in world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                Vector3 scaled = new Vector3(point.x * t.localScl.x, point.y * t.localScl.y, point.z * t.localScl.z);
                Vector3 turned = t.localRot * scaled;
                point = new Vector3(turned.x + t.localPos.x, turned.y + t.localPos.y, turned.z + t.localPos.z);
            }
            return point;
        }

        /// <summary>
        /// A world-space point expressed in this transform's local space.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            // InverseTransformPoint is internal in this stub, so game code cannot call it, unlike
            // Unity, where Transform.InverseTransformPoint is public.
            if (parentTransform != null)
            {
                point = parentTransform.InverseTransformPoint(point);
            }
            Vector3 moved = new Vector3(point.x - localPos.x, point.y - localPos.y, point.z - localPos.z);
            Vector3 turned = Quaternion.Inverse(localRot) * moved;
            return new Vector3(Divide(turned.x, localScl.x), Divide(turned.y, localScl.y), Divide(turned.z, localScl.z));
        }

        /// <summary>
        /// A vector in local space expressed in world space (scaled and rotated, not moved).
        /// </summary>
        public Vector3 TransformVector(Vector3 vector)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                vector = t.localRot * new Vector3(vector.x * t.localScl.x, vector.y * t.localScl.y, vector.z * t.localScl.z);
            }
            return vector;
        }

        /// <summary>
        /// TransformDirection is internal in this stub, so game code cannot call it, unlike Unity,
        /// where Transform.TransformDirection is public.
        /// </summary>
        internal Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            Vector3 delta = relativeTo == Space.World ? translation : TransformDirection(translation);
            Vector3 p = position;
            position = new Vector3(p.x + delta.x, p.y + delta.y, p.z + delta.z);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        private List<Transform> Siblings()
        {
            if (parentTransform != null)
            {
                return parentTransform.children;
            }
            return null;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            if (siblings != null)
            {
                siblings.Remove(this);
                siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
                return;
            }
            SceneManagement.SceneData scene = gameObject.sceneData;
            if (scene != null && scene.roots.Remove(gameObject))
            {
                scene.roots.Insert(Math.Max(0, Math.Min(index, scene.roots.Count)), gameObject);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }
    }
}
