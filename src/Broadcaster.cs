using System;
using System.Collections.Generic;

/// <summary>
/// Listening side of a signal without a value. Its owner keeps the speaking side, a MIC, and hands
/// out only MIC.Broadcaster, so listeners can subscribe but never speak.
/// </summary>
public class Broadcaster
{
    /// <summary>
    /// One subscription. A once-listener is marked spent before it runs, so a Say from inside it
    /// cannot run it a second time.
    /// </summary>
    private class Listener
    {
        public Action Action;
        public bool IsOnce;
        public bool IsSpent;
    }

    private readonly List<Listener> listeners = new List<Listener>();

    private Broadcaster()
    {
    }

    /// <summary>
    /// Returns the action that removes this listener; calling it more than once does nothing more.
    /// </summary>
    public Action Subscribe(Action listener)
    {
        return add(listener, false);
    }

    /// <summary>
    /// The listener is removed before it runs on the first Say. The returned action removes it
    /// earlier when the signal never comes.
    /// </summary>
    public Action SubscribeOnce(Action listener)
    {
        return add(listener, true);
    }

    private Action add(Action action, bool isOnce)
    {
        var listener = new Listener() { Action = action, IsOnce = isOnce };
        listeners.Add(listener);
        return () => { listeners.Remove(listener); };
    }

    /// <summary>
    /// Runs over a copy of the list, so a listener may subscribe or unsubscribe (itself or another)
    /// while the signal is going out; every listener present when Say began is reached.
    /// </summary>
    private void say()
    {
        var current = listeners.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            var listener = current[i];
            if (listener.IsOnce)
            {
                if (listener.IsSpent)
                    continue;

                listener.IsSpent = true;
                listeners.Remove(listener);
            }
            listener.Action();
        }
    }

    /// <summary>
    /// Speaking side: the owner keeps it private and calls Say.
    /// </summary>
    public class MIC
    {
        public Broadcaster Broadcaster { get; private set; }

        public MIC()
        {
            this.Broadcaster = new Broadcaster();
        }

        public void Say()
        {
            this.Broadcaster.say();
        }
    }
}
