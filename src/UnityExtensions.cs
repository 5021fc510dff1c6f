using UnityEngine;

/// <summary>
/// Shortcuts for making a new object that carries one component.
/// </summary>
public static class UnityExtensions
{
    /// <summary>
    /// A new root object with the given name, carrying a new T.
    /// </summary>
    public static T CreateSimple<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// A new child of parent, named after T, carrying a new T, at the parent's position.
    /// </summary>
    public static T CreateSimple<T>(this Transform parent) where T : Component
    {
        T component = CreateSimple<T>(typeof(T).Name);
        component.transform.SetParent(parent);
        component.transform.localPosition = Vector3.zero;
        return component;
    }
}
