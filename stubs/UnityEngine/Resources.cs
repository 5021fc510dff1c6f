// Stand-in for UnityEngine.Resources and TextAsset: assets are read from the folder StandIn.ResourcesPath.
// Rules:
// - TextAsset: the file at root/path with any extension (or none); null when there is none.
// - ScriptableObject types: a new instance filled from root/path + ".json" when it exists (else blank).
//   The JSON is an object whose keys are the asset's serialized field names (public or [SerializeField]):
//   numbers, bools, strings; enums by member name or number; arrays and List<T> as JSON arrays;
//   [Serializable] classes/structs as nested objects (same rule); Vector2/Vector3 as {"x":..,"y":..,"z":..},
//   Color as {"r":..,"g":..,"b":..,"a":..}; a field of a UnityEngine.Object type given as a string is a blank
//   placeholder of that type with that name (a component type: a prefab GameObject of that name carrying
//   that component; the general type UnityEngine.Object: a prefab GameObject); such a field given as an
//   object is a prefab named by its "name", carrying for each other key the game's MonoBehaviour of that
//   name filled from that key's object (same rule), the field getting the prefab or its component of the
//   field's type; null stays null.
// - Any other type (AudioClip, Sprite, Texture2D, Material, GameObject prefab, a component): a blank
//   placeholder named after the last path segment. Prefabs are assets: in no scene, they never run.
// The same path and type always give the same object until StandIn.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A text or binary file asset.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] content;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            content = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes, string name)
        {
            content = bytes;
            this.name = name;
        }

        /// <summary>
        /// The content decoded as UTF-8 (a byte order mark is dropped).
        /// </summary>
        public string text
        {
            get { return new UTF8Encoding(false).GetString(content).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return (byte[])content.Clone(); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Loads assets by path from the resources folder.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> named = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = LoadNew(path, systemTypeInstance);
            if (asset != null)
            {
                loaded[key] = asset;
            }
            return asset;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        /// <summary>
        /// Text assets: every file under the folder; ScriptableObjects: every .json file under it.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> assets = new List<Object>();
            string folder = Path.Combine(StandIn.ResourcesPath, path);
            bool text = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset);
            bool scriptable = typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance);
            if (!Directory.Exists(folder) || !(text || scriptable))
            {
                return assets.ToArray();
            }
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (file.EndsWith(".meta") || (scriptable && !file.EndsWith(".json")))
                {
                    continue;
                }
                string relative = Path.GetRelativePath(StandIn.ResourcesPath, file).Replace('\\', '/');
                string assetPath = text ? relative : relative.Substring(0, relative.Length - ".json".Length);
                Object asset = Load(assetPath, systemTypeInstance);
                if (asset != null)
                {
                    assets.Add(asset);
                }
            }
            return assets.ToArray();
        }

        private static Object LoadNew(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
            }
            string name = LastSegment(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string json = Path.Combine(StandIn.ResourcesPath, path + ".json");
                return ScriptableObject.CreateLoaded(type, so =>
                {
                    so.name = name;
                    if (File.Exists(json))
                    {
                        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(json), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                        {
                            Serialization.FillFromJson(so, document.RootElement);
                        }
                    }
                    Serialization.FillBlanks(so, null, new Dictionary<FieldInfo, object>(), false, null);
                });
            }
            return MakePlaceholder(type, name);
        }

        /// <summary>
        /// The blank asset a JSON string value names, made once per type and name. A reference declared as
        /// the general Object type gets a prefab GameObject, what such lists hold in the game.
        /// </summary>
        internal static Object NamedPlaceholder(Type type, string name)
        {
            if (type == typeof(Object))
            {
                type = typeof(GameObject);
            }
            string key = type.FullName + "|" + name;
            Object asset;
            if (!named.TryGetValue(key, out asset) || asset == null)
            {
                asset = MakePlaceholder(type, name);
                named[key] = asset;
            }
            return asset;
        }

        /// <summary>
        /// A blank asset: a prefab GameObject (carrying the component for a component type, its serialized
        /// references filled with blank placeholders), a ScriptableObject instance, or a bare object.
        /// </summary>
        private static Object MakePlaceholder(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                return GameObject.CreateAsset(name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = GameObject.CreateAsset(name);
                Component component = prefab.AddComponentUnchecked(type);
                Serialization.FillBlanks(component, prefab.transform, new Dictionary<FieldInfo, object>(), true, component);
                return component;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ScriptableObject.CreateLoaded(type, so =>
                {
                    so.name = name;
                    Serialization.FillBlanks(so, null, new Dictionary<FieldInfo, object>(), false, null);
                });
            }
            if (type.IsAbstract)
            {
                return null;
            }
            Object blank = Object.CreateBlank(type);
            blank.name = name;
            return blank;
        }

        private static string LastSegment(string path)
        {
            string trimmed = path.TrimEnd('/');
            int slash = trimmed.LastIndexOf('/');
            return slash < 0 ? trimmed : trimmed.Substring(slash + 1);
        }

        /// <summary>
        /// The file at root/path exactly or with any extension (first in ordinal order).
        /// </summary>
        private static string FindFile(string path)
        {
            string full = Path.Combine(StandIn.ResourcesPath, path);
            if (File.Exists(full))
            {
                return full;
            }
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] candidates = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
            Array.Sort(candidates, StringComparer.Ordinal);
            foreach (string candidate in candidates)
            {
                if (!candidate.EndsWith(".meta") && Path.GetFileNameWithoutExtension(candidate) == Path.GetFileName(full))
                {
                    return candidate;
                }
            }
            return null;
        }

        internal static void Clear()
        {
            loaded.Clear();
            named.Clear();
        }
    }
}
