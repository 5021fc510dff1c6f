using System;
using System.Collections.Generic;

/// <summary>
/// Keeps idle objects for reuse. It creates maxCount objects up front through the factory and, when
/// Pop finds none idle, creates enlargementCount more. The factory decides how a new object looks
/// (the callers make it inactive); the pool itself never touches the objects.
/// </summary>
public class ObjectPool<T> where T : class
{
    private readonly Func<T> func;
    private readonly int enlargementCount;
    private readonly Stack<T> idleObjects = new Stack<T>();
    private readonly HashSet<T> idleSet = new HashSet<T>();
    private readonly HashSet<T> allObjects = new HashSet<T>();

    public ObjectPool(int maxCount, int enlargementCount, Func<T> func)
    {
        this.func = func;
        this.enlargementCount = enlargementCount;
        enlarge(maxCount);
    }

    /// <summary>
    /// Every object the pool knows: the ones it created and the ones pushed in from outside.
    /// </summary>
    public int AllCount
    {
        get { return allObjects.Count; }
    }

    /// <summary>
    /// Objects handed out by Pop and not pushed back yet.
    /// </summary>
    public int ActiveCount
    {
        get { return allObjects.Count - idleObjects.Count; }
    }

    /// <summary>
    /// Hands out the most recently pushed idle object, creating enlargementCount more first when
    /// none is idle.
    /// </summary>
    public T Pop()
    {
        if (idleObjects.Count == 0)
        {
            enlarge(enlargementCount);
        }

        T obj = idleObjects.Pop();
        idleSet.Remove(obj);
        return obj;
    }

    /// <summary>
    /// Takes back an object, also one the pool did not create (it is counted from then on). An
    /// object that is already idle is not added twice.
    /// </summary>
    public void Push(T obj)
    {
        if (!idleSet.Add(obj))
        {
            return;
        }

        allObjects.Add(obj);
        idleObjects.Push(obj);
    }

    private void enlarge(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Push(func());
        }
    }
}
