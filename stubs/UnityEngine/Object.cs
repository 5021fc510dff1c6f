// Stand-in for UnityEngine.Object: names, instance ids, Unity's "fake null" for destroyed objects,
// Destroy / Instantiate (deep copy of a GameObject hierarchy) and the scene-wide object queries.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Flags that keep an object out of saving or view; kept for callers, not acted on headless.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    /// <summary>
    /// Base class of everything the engine owns. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        private static int lastInstanceID;

        private readonly int instanceID;
        private string objectName = string.Empty;

        /// <summary>
        /// Set when the object has really been destroyed (end of frame or DestroyImmediate).
        /// </summary>
        internal bool destroyed;

        public Object()
        {
            instanceID = -(++lastInstanceID);
        }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetObjectName()
        {
            return objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            objectName = value ?? string.Empty;
        }

        public override int GetHashCode()
        {
            return instanceID;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (ReferenceEquals(otherObject, null) && other != null)
            {
                return false;
            }
            return this == otherObject;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Destroys the object at the end of the current frame (or after t seconds of scaled time).
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                Engine.DestroyLater(obj, Time.time + t);
                return;
            }
            Engine.DestroyAtFrameEnd(obj);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored and any live object is destroyed. Unity refuses to
        /// destroy an asset unless this is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        /// <summary>
        /// Really destroys the object: overridden by GameObject and Component to run OnDisable/OnDestroy.
        /// </summary>
        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        /// <summary>
        /// Moves a root GameObject (or the object of a component) into the scene that loads never unload.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        /// <summary>
        /// Every GameObject or component of the type on active objects of the loaded scenes.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in SceneManagement.SceneManager.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.ComponentList)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        /// <summary>
        /// Copies the original. A GameObject (or a component's GameObject) is copied with its children and
        /// components; references into the copied hierarchy are remapped. Awake/OnEnable run on the live copy.
        /// </summary>
        private static Object Clone(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (ReferenceEquals(source, null))
            {
                Object copy = CreateBlank(original.GetType());
                map[original] = copy;
                Serialization.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject root;
            Engine.Suspend++;
            try
            {
                root = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component sourceComponent = pair.Key as Component;
                    if (sourceComponent != null)
                    {
                        Serialization.CopyFields(sourceComponent, pair.Value, map);
                        Animator animator = pair.Value as Animator;
                        if (animator != null)
                        {
                            animator.CopySetupFrom((Animator)sourceComponent);
                        }
                    }
                }
                root.name = source.name + "(Clone)";
                Transform rootTransform = root.transform;
                Transform sourceTransform = source.transform;
                if (parent == null || worldSpace)
                {
                    rootTransform.localPosition = sourceTransform.position;
                    rootTransform.localRotation = sourceTransform.rotation;
                }
                if (parent != null)
                {
                    rootTransform.SetParent(parent, worldSpace && !placed);
                }
                if (placed)
                {
                    rootTransform.position = position;
                    rootTransform.rotation = rotation;
                }
            }
            finally
            {
                Engine.Suspend--;
            }
            Engine.Refresh(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = parent == null
                ? new GameObject(source.name)
                : GameObject.CreateChild(source.name, parent);
            if (source.transform is RectTransform)
            {
                copy.AddComponentUnchecked(typeof(RectTransform));
            }
            copy.CopyStateFrom(source);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocalFrom(source.transform);
            foreach (Component c in source.ComponentList)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                map[c] = copy.AttachNew(c.GetType());
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneTree(source.transform.GetChild(i).gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// A fresh instance of an engine type: its parameterless constructor (any visibility), else an
        /// uninitialised object.
        /// </summary>
        internal static Object CreateBlank(Type type)
        {
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
