// Stand-in for UniRx's MainThreadDispatcher: the hidden "MainThreadDispatcher" GameObject whose Update drives
// UniRx's per-frame work (posted actions, micro coroutines, main-thread scheduler timers) and which hosts the
// coroutines of Observable.FromCoroutine and AsyncOperation.AsObservable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Frame loop of UniRx on the Unity stand-in's single thread. Created on first use and again after it is
    /// destroyed; work registered with a destroyed dispatcher is dropped with it.
    /// </summary>
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        /// <summary>
        /// A main-thread scheduler item: runs once Scheduler.MainThread's clock reaches due, and never in the
        /// Update during which it was added.
        /// </summary>
        private sealed class Timer
        {
            public DateTimeOffset due;
            public int addedTick;
            public BooleanDisposable cancel;
            public Action action;
        }

        private static MainThreadDispatcher instance;

        private readonly List<Action> posted = new List<Action>();
        private readonly List<IEnumerator> microCoroutines = new List<IEnumerator>();
        private readonly List<Timer> timers = new List<Timer>();

        /// <summary>Number of Updates run so far.</summary>
        private int tick;

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("MainThreadDispatcher");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs action(state) in the dispatcher's next Update.
        /// </summary>
        internal static void Post(Action<object> action, object state)
        {
            Instance.posted.Add(() => action(state));
        }

        /// <summary>
        /// Starts a Unity coroutine on the dispatcher; it runs up to its first yield at once.
        /// </summary>
        internal static void SendStartCoroutine(IEnumerator routine)
        {
            Instance.StartCoroutine(routine);
        }

        /// <summary>
        /// Steps the routine once now and then once per Update until it ends; what it yields is ignored.
        /// </summary>
        internal static void StartUpdateMicroCoroutine(IEnumerator routine)
        {
            MainThreadDispatcher dispatcher = Instance;
            if (dispatcher.Step(routine))
            {
                dispatcher.microCoroutines.Add(routine);
            }
        }

        /// <summary>
        /// Runs action in the first later Update at which Scheduler.MainThread.Now has reached due, unless
        /// cancel is disposed first.
        /// </summary>
        internal static void AddTimer(DateTimeOffset due, BooleanDisposable cancel, Action action)
        {
            MainThreadDispatcher dispatcher = Instance;
            dispatcher.timers.Add(new Timer { due = due, addedTick = dispatcher.tick, cancel = cancel, action = action });
        }

        private void Update()
        {
            tick++;

            // Work added while this Update runs waits for the next one.
            Action[] actions = posted.ToArray();
            posted.Clear();
            foreach (Action action in actions)
            {
                Run(action);
            }

            int count = microCoroutines.Count;
            int kept = 0;
            for (int i = 0; i < count; i++)
            {
                IEnumerator routine = microCoroutines[i];
                if (Step(routine))
                {
                    microCoroutines[kept++] = routine;
                }
            }
            microCoroutines.RemoveRange(kept, count - kept);

            DateTimeOffset now = Scheduler.MainThread.Now;
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.cancel.IsDisposed)
                {
                    timers.Remove(timer);
                }
                else if (timer.addedTick < tick && timer.due <= now)
                {
                    timers.Remove(timer);
                    Run(timer.action);
                }
            }
        }

        /// <summary>
        /// One MoveNext; an exception is logged and recorded, as the stand-in's frame loop does, and ends the
        /// routine.
        /// </summary>
        private bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return false;
            }
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }
}
