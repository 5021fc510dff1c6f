using System;
using System.Collections.Generic;

/// <summary>
/// Listening side of a signal that carries a value of type T. Its owner keeps the speaking side, a
/// MIC, and hands out only MIC.Broadcaster.
/// </summary>
public class Broadcaster<T>
{
    private readonly List<Action<T>> listeners = new List<Action<T>>();

    private Broadcaster()
    {
    }

    /// <summary>
    /// Returns the action that removes this listener. Each subscription is wrapped in its own
    /// delegate, so the same method subscribed twice is removed one subscription at a time.
    /// </summary>
    public Action Subscribe(Action<T> listener)
    {
        Action<T> entry = value => listener(value);
        listeners.Add(entry);
        return () => { listeners.Remove(entry); };
    }

    /// <summary>
    /// Runs over a copy of the list, so a listener may subscribe or unsubscribe while the value is
    /// going out; every listener present when Say began is reached.
    /// </summary>
    private void say(T value)
    {
        var current = listeners.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            current[i](value);
        }
    }

    /// <summary>
    /// Speaking side: the owner keeps it private and calls Say.
    /// </summary>
    public class MIC
    {
        public Broadcaster<T> Broadcaster { get; private set; }

        public MIC()
        {
            this.Broadcaster = new Broadcaster<T>();
        }

        public void Say(T value)
        {
            this.Broadcaster.say(value);
        }
    }
}
