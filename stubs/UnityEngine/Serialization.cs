// Stand-in for Unity's serializer (no Unity API here): which fields are serialized, the field copy done by
// Instantiate, the JSON asset format read by Resources, and the blank placeholders that stand for the
// references a scene or prefab would have wired in the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Field rules of Unity's serializer, applied by reflection.
    /// </summary>
    internal static class Serialization
    {
        private const BindingFlags AnyInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 10;

        private static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(StateMachineBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(Animator)
        };

        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        private static bool IsStubType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        /// <summary>
        /// Public or [SerializeField] instance fields, not readonly, not [NonSerialized], below the engine base classes.
        /// </summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!serializedFields.TryGetValue(type, out fields))
            {
                fields = CollectFields(type, f => f.IsPublic || f.IsDefined(typeof(SerializeField), true));
                serializedFields[type] = fields;
            }
            return fields;
        }

        /// <summary>
        /// Fields Instantiate copies: the serialized ones of game types, every copyable one of the stand-in's
        /// own engine types (their state lives in private fields).
        /// </summary>
        private static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (!copiedFields.TryGetValue(type, out fields))
            {
                fields = CollectFields(type, f => IsStubType(f.DeclaringType) || f.IsPublic || f.IsDefined(typeof(SerializeField), true));
                copiedFields[type] = fields;
            }
            return fields;
        }

        private static FieldInfo[] CollectFields(Type type, Func<FieldInfo, bool> include)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object) && !engineBases.Contains(k); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(AnyInstance))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && include(f) && IsCopyable(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields.ToArray();
        }

        /// <summary>
        /// Types Unity can serialize: primitives, enums, strings, engine objects, structs, one-dimensional
        /// arrays and List of those, and [Serializable] classes outside the System namespaces.
        /// </summary>
        private static bool IsCopyable(Type t)
        {
            // Enums of any underlying type pass here; Unity serializes only enums of 32 bits or
            // smaller, so this stub copies and fills a long-based enum field that Unity would
            // skip.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef)
            {
                return false;
            }
            // Element types go through this same rule, so arrays of arrays and lists of lists
            // count as serializable here, whereas Unity does not serialize such nested
            // collections.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsCopyable(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsCopyable(t.GetGenericArguments()[0]);
            }
            // Every struct passes, marked [Serializable] or not; Unity serializes only its own
            // built-in structs and structs marked [Serializable], so this stub copies and fills a
            // plain struct field that Unity would drop.
            if (t.IsValueType)
            {
                return true;
            }
            return IsUserClass(t);
        }

        private static bool IsUserClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>
        /// Copies the fields Instantiate copies; references found in the map are replaced by their copies.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in CopiedFields(source.GetType()))
            {
                f.SetValue(target, CloneValue(f.GetValue(source), map, depth));
            }
            Behaviour sourceBehaviour = source as Behaviour;
            if (sourceBehaviour != null)
            {
                ((Behaviour)target).CopyEnabledFrom(sourceBehaviour);
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object engineObject = value as Object;
            if (!ReferenceEquals(engineObject, null))
            {
                Object copy;
                return map.TryGetValue(engineObject, out copy) ? copy : engineObject;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && IsStubType(t)))
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return t.IsValueType ? value : null;
            }
            object clone = t.IsValueType ? Activator.CreateInstance(t) : NewInstance(t);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        /// <summary>
        /// Sets the serialized fields named in the JSON object (see Resources for the format).
        /// </summary>
        internal static void FillFromJson(object target, JsonElement json, int depth = 0)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            Type type = target.GetType();
            FieldInfo[] fields = SerializedFields(type);
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = Array.Find(fields, f => f.Name == property.Name);
                try
                {
                    if (field != null)
                    {
                        field.SetValue(target, FromJson(property.Value, field.FieldType, depth));
                        continue;
                    }
                    PropertyInfo settable = type.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (settable != null && settable.CanWrite && IsStubType(type))
                    {
                        settable.SetValue(target, FromJson(property.Value, settable.PropertyType, depth));
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Cannot read '" + property.Name + "' of " + type.Name + ": " + e.Message);
                }
            }
        }

        private static object FromJson(JsonElement value, Type t, int depth)
        {
            if (value.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            }
            if (t == typeof(bool))
            {
                return value.ValueKind == JsonValueKind.Number ? value.GetDouble() != 0.0 : value.GetBoolean();
            }
            if (t.IsEnum)
            {
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(t, value.GetString()) : Enum.ToObject(t, value.GetInt64());
            }
            if (t == typeof(float) || t == typeof(double))
            {
                return Convert.ChangeType(value.GetDouble(), t);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                return Convert.ChangeType(value.GetDecimal(), t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (value.ValueKind == JsonValueKind.String)
                {
                    return Resources.NamedPlaceholder(t, value.GetString());
                }
                if (value.ValueKind == JsonValueKind.Object && typeof(ScriptableObject).IsAssignableFrom(t))
                {
                    return ScriptableObject.CreateLoaded(t, so => FillFromJson(so, value, depth + 1));
                }
                if (value.ValueKind == JsonValueKind.Object && (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
                {
                    return PrefabFromJson(value, t, depth);
                }
                return null;
            }
            if (t.IsArray || IsList(t))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in value.EnumerateArray())
                {
                    items.Add(FromJson(item, element, depth));
                }
                if (!t.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (depth >= MaxDepth)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            object instance = t.IsValueType ? Activator.CreateInstance(t) : NewInstance(t);
            FillFromJson(instance, value, depth + 1);
            return instance;
        }

        /// <summary>
        /// A prefab asset from a JSON object (see Resources for the format): "name" names it, every other key
        /// names a game component it carries, filled from that key's object. The reference is the prefab, or
        /// its component of a component type.
        /// </summary>
        private static Object PrefabFromJson(JsonElement json, Type t, int depth)
        {
            JsonElement name;
            GameObject prefab = GameObject.CreateAsset(json.TryGetProperty("name", out name) ? name.GetString() : t.Name);
            foreach (JsonProperty property in json.EnumerateObject())
            {
                Type type = property.Name == "name" ? null : SceneManagement.SceneManager.SceneType(property.Name);
                if (type == null)
                {
                    if (property.Name != "name")
                    {
                        Debug.LogError("Cannot read '" + property.Name + "' of prefab " + prefab.name + ": no such component");
                    }
                    continue;
                }
                Component component = prefab.AddComponentUnchecked(type);
                FillFromJson(component, property.Value, depth + 1);
                FillBlanks(component, prefab.transform, new Dictionary<FieldInfo, object>(), true, component);
            }
            if (!typeof(Component).IsAssignableFrom(t))
            {
                return prefab;
            }
            return prefab.GetComponent(t) ?? prefab.AddComponentUnchecked(t);
        }

        /// <summary>
        /// Gives the serialized fields that nothing assigned what Unity would: "" for strings, empty arrays
        /// and lists, instances of [Serializable] classes; with objects, also blank placeholders for fields of
        /// a Component, GameObject or ScriptableObject type (a component or GameObject is a new child of
        /// owner named after the field). A field met again inside its own placeholder gets that placeholder,
        /// which stops cycles; elsewhere each object gets its own, as in a scene; a ScriptableObject is made
        /// once per map; a field of the root's own (game) type gets the root.
        /// </summary>
        internal static void FillBlanks(object target, Transform owner, Dictionary<FieldInfo, object> made, bool objects, Object root, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type t = field.FieldType;
                object current = field.GetValue(target);
                if (typeof(Object).IsAssignableFrom(t))
                {
                    // Unity leaves an unassigned object reference null after loading, while this
                    // stub, with objects true, gives the field the root or a placeholder wherever
                    // MakePlaceholder can build one, so game code may see an object here where
                    // Unity gives null.
                    if (!objects || (Object)current != null)
                    {
                        continue;
                    }
                    object placeholder;
                    if (root != null && !IsStubType(t) && t.IsInstanceOfType(root))
                    {
                        placeholder = root;
                    }
                    else if (!made.TryGetValue(field, out placeholder))
                    {
                        placeholder = MakePlaceholder(t, field, owner, made, root, depth);
                    }
                    if (placeholder != null)
                    {
                        field.SetValue(target, placeholder);
                    }
                    continue;
                }
                if (current == null)
                {
                    if (t == typeof(string))
                    {
                        field.SetValue(target, string.Empty);
                    }
                    else if (t.IsArray)
                    {
                        field.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    }
                    else if (IsList(t))
                    {
                        field.SetValue(target, Activator.CreateInstance(t));
                    }
                    else if (!t.IsValueType && depth < MaxDepth)
                    {
                        object instance = NewInstance(t);
                        field.SetValue(target, instance);
                        FillBlanks(instance, owner, made, objects, root, depth + 1);
                    }
                }
                else if (!t.IsValueType && !t.IsArray && !IsList(t) && t != typeof(string) && depth < MaxDepth)
                {
                    FillBlanks(current, owner, made, objects, root, depth + 1);
                }
                else if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && !IsStubType(t) && depth < MaxDepth)
                {
                    FillBlanks(current, owner, made, objects, root, depth + 1);
                    field.SetValue(target, current);
                }
            }
        }

        /// <summary>
        /// Makes the placeholder for a field and records it in the map while its own fields are filled.
        /// </summary>
        private static object MakePlaceholder(Type t, FieldInfo field, Transform owner, Dictionary<FieldInfo, object> made, Object root, int depth)
        {
            made[field] = null;
            if (t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
            {
                return null;
            }
            if (t == typeof(GameObject))
            {
                made.Remove(field);
                return GameObject.CreateChild(field.Name, owner);
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject child = GameObject.CreateChild(field.Name, owner);
                Component component = child.AddComponentUnchecked(t);
                made[field] = component;
                FillBlanks(component, child.transform, made, true, root, depth + 1);
                made.Remove(field);
                return component;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                return ScriptableObject.CreateLoaded(t, so =>
                {
                    so.name = field.Name;
                    made[field] = so;
                    FillBlanks(so, owner, made, true, root, depth + 1);
                });
            }
            return null;
        }
    }
}
