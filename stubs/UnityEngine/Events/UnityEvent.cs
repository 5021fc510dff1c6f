// Stand-in for UnityEngine.Events (UnityAction delegates, UnityEventBase, UnityEvent, UnityEvent<T0>): runtime
// listener lists; Invoke calls the listeners present when it starts, in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Ordered list of listeners shared by the UnityEvent variants. A listener added during an Invoke first
    /// runs on the next Invoke; one removed during an Invoke still runs in that Invoke.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so a copied event starts without them.
        [NonSerialized]
        private List<Delegate> listeners = new List<Delegate>();

        internal void AddDelegate(Delegate call)
        {
            List<Delegate> changed = new List<Delegate>(listeners);
            changed.Add(call);
            listeners = changed;
        }

        /// <summary>
        /// Removes every registration equal to call.
        /// </summary>
        internal void RemoveDelegate(Delegate call)
        {
            List<Delegate> changed = new List<Delegate>(listeners);
            changed.RemoveAll(d => d.Equals(call));
            listeners = changed;
        }

        /// <summary>
        /// The listeners as they stand; later changes make a new list, so this one stays fixed.
        /// </summary>
        internal List<Delegate> Snapshot()
        {
            return listeners;
        }

        public void RemoveAllListeners()
        {
            listeners = new List<Delegate>();
        }
    }

    /// <summary>
    /// Event without arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Snapshot())
            {
                ((UnityAction)call)();
            }
        }
    }

    /// <summary>
    /// Event with one argument.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
