// Stand-in for UnityEngine.GameObject: a node of the scene tree holding components, with active state,
// tag, layer, scene membership, component queries and messages sent by method name.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Whether SendMessage and its relatives log an error when nothing receives the message.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>
    /// An object in a scene (or a prefab asset, which never runs) carrying a Transform and other components.
    /// </summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        private Transform ownTransform;

        /// <summary>
        /// The scene the object belongs to; null for prefab assets.
        /// </summary>
        internal SceneData sceneData;

        /// <summary>
        /// True for prefab assets: they are in no scene and their components never get messages.
        /// </summary>
        internal bool isAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        private GameObject(string name, Transform parent, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (parent != null)
            {
                isAsset = parent.gameObject.isAsset;
                ownTransform.SetParent(parent, false);
            }
            else if (!asset)
            {
                SceneManager.ActiveForNewObjects().AddRoot(this);
            }
        }

        /// <summary>
        /// A new object placed under the parent (live or asset as the parent is), local transform at identity.
        /// </summary>
        internal static GameObject CreateChild(string name, Transform parent)
        {
            return new GameObject(name, parent, false);
        }

        /// <summary>
        /// A new prefab asset: in no scene, its components never run until it is instantiated.
        /// </summary>
        internal static GameObject CreateAsset(string name)
        {
            return new GameObject(name, null, true);
        }

        /// <summary>
        /// A new root object of the given scene.
        /// </summary>
        internal static GameObject CreateInScene(string name, SceneData scene)
        {
            GameObject go = new GameObject(name, null, true);
            go.isAsset = false;
            scene.AddRoot(go);
            return go;
        }

        internal List<Component> ComponentList
        {
            get { return components; }
        }

        /// <summary>
        /// True when the object runs: not an asset, not destroyed, active in the hierarchy.
        /// </summary>
        internal bool IsLive
        {
            get { return !isAsset && !destroyed && activeInHierarchy; }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parent;
                return active && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which gives an error when
        /// the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which rejects layers outside 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }

        public Scene scene
        {
            get { return sceneData == null ? default(Scene) : new Scene(sceneData.handle); }
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false; Unity logs an
        /// error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            active = value;
            Engine.Refresh(this);
        }

        internal void CopyStateFrom(GameObject source)
        {
            active = source.active;
            tag = source.tag;
            layer = source.layer;
            hideFlags = source.hideFlags;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component (and the components its [RequireComponent] names); Awake and OnEnable run at
        /// once when the object is live.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component added;
            Engine.Suspend++;
            try
            {
                added = AddComponentUnchecked(componentType);
            }
            finally
            {
                Engine.Suspend--;
            }
            Engine.Refresh(this);
            return added;
        }

        /// <summary>
        /// Adds a component without running its messages (the caller refreshes the lifecycle).
        /// </summary>
        internal Component AddComponentUnchecked(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return ownTransform;
            }
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                if (!(ownTransform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return ownTransform;
            }
            // Only the first type of each [RequireComponent] (m_Type0) is added, unlike Unity,
            // which also adds its second and third types. [DisallowMultipleComponent] is not
            // checked, so a second such component is attached here where Unity refuses it.
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponentUnchecked(require.m_Type0);
                }
            }
            return AttachNew(componentType);
        }

        /// <summary>
        /// Creates and attaches a component of exactly this type, without its required components.
        /// </summary>
        internal Component AttachNew(Type componentType)
        {
            Component component = (Component)CreateBlank(componentType);
            component.Attach(this);
            components.Add(component);
            Engine.Attached(component);
            return component;
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = ownTransform;
            replacement.Attach(this);
            replacement.TakeOver(old);
            components[components.IndexOf(old)] = replacement;
            ownTransform = replacement;
            old.destroyed = true;
        }

        internal void RemoveComponent(Component component)
        {
            components.Remove(component);
        }

        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), false, true, found);
            return found.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, false, true, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            object found = GetComponentInChildren(typeof(T), includeInactive);
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, true, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), true, includeInactive, found);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, true, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            object found = GetComponentInParent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component c = t.gameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first collection of the components of a type, self first.
        /// </summary>
        private static void Collect<T>(GameObject go, Type type, bool children, bool includeInactive, List<T> found, bool firstOnly = false)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            if (!children)
            {
                return;
            }
            Transform t = go.ownTransform;
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i).gameObject, type, true, includeInactive, found, firstOnly);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The first active object with this name (or "parent/child" path) in the loaded scenes.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in SceneManager.LiveGameObjects())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method of that name (any visibility) on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Deliver(new[] { this }, methodName, value, options);
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// Sends the message to this object and then to each of its ancestors.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                targets.Add(t.gameObject);
            }
            Deliver(targets, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        /// <summary>
        /// Sends the message to this object and to all of its descendants.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            AddSubtree(this, targets);
            Deliver(targets, methodName, parameter, options);
        }

        private static void AddSubtree(GameObject go, List<GameObject> targets)
        {
            targets.Add(go);
            for (int i = 0; i < go.ownTransform.childCount; i++)
            {
                AddSubtree(go.ownTransform.GetChild(i).gameObject, targets);
            }
        }

        private static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            GameObject first = null;
            foreach (GameObject go in targets)
            {
                first = first ?? go;
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (behaviour != null && !behaviour.destroyed && Engine.SendWithValue(behaviour, methodName, value))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!" + (first == null ? "" : " (" + first.name + ")"));
            }
        }

        /// <summary>
        /// Moves this root object and its descendants into another scene.
        /// </summary>
        internal void MoveToScene(SceneData target)
        {
            if (sceneData != null)
            {
                sceneData.roots.Remove(this);
            }
            target.AddRoot(this);
        }

        internal void SetSceneRecursive(SceneData scene)
        {
            sceneData = scene;
            for (int i = 0; i < ownTransform.childCount; i++)
            {
                ownTransform.GetChild(i).gameObject.SetSceneRecursive(scene);
            }
        }

        internal void SetAssetRecursive(bool asset)
        {
            isAsset = asset;
            for (int i = 0; i < ownTransform.childCount; i++)
            {
                ownTransform.GetChild(i).gameObject.SetAssetRecursive(asset);
            }
        }

        /// <summary>
        /// OnDisable and OnDestroy for the whole subtree (children first), then removal from the tree.
        /// </summary>
        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            for (int i = ownTransform.childCount - 1; i >= 0; i--)
            {
                ownTransform.GetChild(i).gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform))
                {
                    c.DestroyNow();
                }
            }
            destroyed = true;
            ownTransform.destroyed = true;
            if (ownTransform.parent != null)
            {
                ownTransform.parent.RemoveChild(ownTransform);
            }
            else if (sceneData != null)
            {
                sceneData.roots.Remove(this);
            }
        }
    }
}
