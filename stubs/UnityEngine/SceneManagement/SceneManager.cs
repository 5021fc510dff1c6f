// Stand-in for UnityEngine.SceneManagement: Scene, SceneManager and LoadSceneMode.
// No scene files exist headless: a scene named N loads as one root GameObject named N carrying the game's
// MonoBehaviour whose type name is N (if there is one). Its serialized references that nothing assigned
// are filled with blank placeholders (see Serialization.FillBlanks) before Awake/OnEnable run. Loads and
// unloads happen at the start of the next StandIn.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>
    /// A loaded (or once loaded) scene: its name and root objects.
    /// </summary>
    internal sealed class SceneData
    {
        public readonly string name;
        public readonly int handle;
        public readonly List<GameObject> roots = new List<GameObject>();
        public bool isLoaded = true;

        public SceneData(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }

        public void AddRoot(GameObject go)
        {
            go.SetSceneRecursive(this);
            roots.Add(go);
        }
    }

    /// <summary>
    /// A handle to a scene.
    /// </summary>
    public struct Scene : IEquatable<Scene>
    {
        private readonly int sceneHandle;

        internal Scene(int handle)
        {
            sceneHandle = handle;
        }

        private SceneData Data
        {
            get { return SceneManager.Find(sceneHandle); }
        }

        public int handle
        {
            get { return sceneHandle; }
        }

        public string name
        {
            get { return Data == null ? null : Data.name; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.isLoaded; }
        }

        public int rootCount
        {
            get { return Data == null ? 0 : Data.roots.Count; }
        }

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            return Data == null ? new GameObject[0] : Data.roots.ToArray();
        }

        public bool Equals(Scene other)
        {
            return sceneHandle == other.sceneHandle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && Equals((Scene)other);
        }

        public override int GetHashCode()
        {
            return sceneHandle;
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.sceneHandle == rhs.sceneHandle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.sceneHandle != rhs.sceneHandle;
        }
    }

    /// <summary>
    /// Loads, unloads and activates scenes.
    /// </summary>
    public static class SceneManager
    {
        private sealed class Operation
        {
            public AsyncOperation handle;
            public string name;
            public LoadSceneMode mode;
            public SceneData unload;
        }

        private static readonly List<SceneData> loaded = new List<SceneData>();
        private static readonly Dictionary<int, SceneData> known = new Dictionary<int, SceneData>();
        private static readonly List<Operation> operations = new List<Operation>();
        private static readonly Dictionary<string, Type> sceneTypes = new Dictionary<string, Type>();
        private static SceneData active;
        private static SceneData dontDestroy;
        private static int lastHandle;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetSceneByName(string name)
        {
            SceneData data = loaded.Find(s => s.name == name);
            return data == null ? default(Scene) : new Scene(data.handle);
        }

        /// <summary>
        /// Makes a loaded scene the active one (new objects go there); raises activeSceneChanged.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            SceneData data = Find(scene.handle);
            if (data == null || !loaded.Contains(data))
            {
                return false;
            }
            Activate(data);
            return true;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Loads the scene at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Loads the scene in the next frame (or, with allowSceneActivation false, once it is set true again).
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Operation operation = new Operation { handle = new AsyncOperation(), name = sceneName, mode = mode };
            operations.Add(operation);
            return operation.handle;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        /// <summary>
        /// Destroys the scene's objects in the next frame; null when the scene is not loaded.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = Find(scene.handle);
            if (data == null || !loaded.Contains(data))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            Operation operation = new Operation { handle = new AsyncOperation(), unload = data };
            operations.Add(operation);
            return operation.handle;
        }

        internal static SceneData Find(int handle)
        {
            SceneData data;
            return known.TryGetValue(handle, out data) ? data : null;
        }

        /// <summary>
        /// The scene that DontDestroyOnLoad objects move to; never unloaded by loads.
        /// </summary>
        internal static SceneData DontDestroyScene
        {
            get
            {
                if (dontDestroy == null)
                {
                    dontDestroy = NewScene("DontDestroyOnLoad");
                }
                return dontDestroy;
            }
        }

        /// <summary>
        /// The active scene; before any load an untitled one is made for the objects created first.
        /// </summary>
        internal static SceneData ActiveForNewObjects()
        {
            if (active == null)
            {
                active = NewScene(string.Empty);
                loaded.Add(active);
            }
            return active;
        }

        private static SceneData NewScene(string name)
        {
            SceneData data = new SceneData(name, ++lastHandle);
            known[data.handle] = data;
            return data;
        }

        /// <summary>
        /// Every GameObject of the loaded scenes and the DontDestroyOnLoad scene, parents before children.
        /// </summary>
        internal static List<GameObject> LiveGameObjects()
        {
            List<GameObject> all = new List<GameObject>();
            List<SceneData> scenes = new List<SceneData>(loaded);
            if (dontDestroy != null)
            {
                scenes.Add(dontDestroy);
            }
            foreach (SceneData scene in scenes)
            {
                foreach (GameObject root in scene.roots)
                {
                    AddTree(root.transform, all);
                }
            }
            return all;
        }

        private static void AddTree(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                AddTree(t.GetChild(i), all);
            }
        }

        /// <summary>
        /// Runs the queued loads and unloads in order; a load waiting for allowSceneActivation holds the rest.
        /// </summary>
        internal static void ProcessOperations()
        {
            while (operations.Count > 0)
            {
                Operation operation = operations[0];
                if (operation.unload == null && !operation.handle.allowSceneActivation)
                {
                    operation.handle.progress = 0.9f;
                    return;
                }
                operations.RemoveAt(0);
                if (operation.unload != null)
                {
                    Unload(operation.unload);
                }
                else
                {
                    Load(operation.name, operation.mode);
                }
                operation.handle.Complete();
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData scene in loaded.ToArray())
                {
                    DestroyScene(scene);
                }
            }
            SceneData previous = active;
            SceneData data = NewScene(name);
            loaded.Add(data);
            if (mode == LoadSceneMode.Single || active == null || !active.isLoaded)
            {
                active = data;
            }
            GameObject root;
            Engine.Suspend++;
            try
            {
                root = GameObject.CreateInScene(name, data);
                Type type = SceneType(name);
                if (type != null)
                {
                    Component component = root.AddComponentUnchecked(type);
                    Serialization.FillBlanks(component, root.transform, new Dictionary<FieldInfo, object>(), true, component);
                }
                StandIn.RaiseSceneBuilt(root);
            }
            finally
            {
                Engine.Suspend--;
            }
            Engine.Refresh(root);
            if (active == data)
            {
                Raise(() => activeSceneChanged?.Invoke(new Scene(previous == null ? 0 : previous.handle), new Scene(data.handle)));
            }
        }

        private static void Unload(SceneData scene)
        {
            if (!scene.isLoaded)
            {
                return;
            }
            DestroyScene(scene);
            if (active == scene && loaded.Count > 0)
            {
                Activate(loaded[0]);
            }
        }

        private static void Activate(SceneData data)
        {
            SceneData previous = active;
            active = data;
            if (previous != data)
            {
                Raise(() => activeSceneChanged?.Invoke(new Scene(previous == null ? 0 : previous.handle), new Scene(data.handle)));
            }
        }

        private static void DestroyScene(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToArray())
            {
                root.DestroyNow();
            }
            scene.roots.Clear();
            scene.isLoaded = false;
            loaded.Remove(scene);
        }

        private static void Raise(Action raise)
        {
            Engine.Call(raise);
        }

        /// <summary>
        /// The game's MonoBehaviour named like the scene (or like a component of a prefab in JSON), searched in
        /// the loaded assemblies and then in the assemblies beside the program.
        /// </summary>
        internal static Type SceneType(string name)
        {
            Type found;
            if (sceneTypes.TryGetValue(name, out found))
            {
                return found;
            }
            found = SearchLoaded(name);
            if (found == null)
            {
                foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string assemblyName = Path.GetFileNameWithoutExtension(file);
                    if (assemblyName.StartsWith("System") || assemblyName.StartsWith("Microsoft") || IsLoaded(assemblyName))
                    {
                        continue;
                    }
                    try
                    {
                        AssemblyLoadContext.Default.LoadFromAssemblyPath(file);
                    }
                    catch (Exception)
                    {
                        // Not a managed assembly this runtime can load: it holds no scene script.
                    }
                }
                found = SearchLoaded(name);
            }
            sceneTypes[name] = found;
            return found;
        }

        private static bool IsLoaded(string assemblyName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == assemblyName)
                {
                    return true;
                }
            }
            return false;
        }

        private static Type SearchLoaded(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.Name == name && !type.IsAbstract && !type.IsGenericTypeDefinition && typeof(MonoBehaviour).IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Destroys every object of every scene and forgets the scenes and queued operations.
        /// </summary>
        internal static void Reset()
        {
            operations.Clear();
            foreach (SceneData scene in loaded.ToArray())
            {
                DestroyScene(scene);
            }
            if (dontDestroy != null)
            {
                foreach (GameObject root in dontDestroy.roots.ToArray())
                {
                    root.DestroyNow();
                }
            }
            loaded.Clear();
            known.Clear();
            active = null;
            dontDestroy = null;
        }
    }
}
