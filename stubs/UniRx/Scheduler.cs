// Stand-in for UniRx's Scheduler.MainThread: an IScheduler over the MainThreadDispatcher's frame loop counting
// scaled time (Time.time), given to System.Reactive's time-based operators.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// UniRx's schedulers.
    /// </summary>
    public static class Scheduler
    {
        /// <summary>
        /// Default scheduler of UniRx's time-based operators: work runs in a later MainThreadDispatcher Update.
        /// </summary>
        public static IScheduler MainThread { get; } = new MainThreadScheduler();

        /// <summary>
        /// Clock: scaled game time (Time.time) from a fixed origin, so a Time.timeScale of 0 stops delays.
        /// Immediate work runs in the next Update, delayed work in the first Update at which the clock has
        /// reached its due time.
        /// </summary>
        private sealed class MainThreadScheduler : IScheduler
        {
            private static readonly DateTimeOffset origin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

            public DateTimeOffset Now
            {
                get { return origin + TimeSpan.FromSeconds(Time.time); }
            }

            public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
            {
                return Schedule(state, Now, action);
            }

            public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                return Schedule(state, Now + System.Reactive.Concurrency.Scheduler.Normalize(dueTime), action);
            }

            public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                BooleanDisposable cancel = new BooleanDisposable();
                SingleAssignmentDisposable work = new SingleAssignmentDisposable();
                MainThreadDispatcher.AddTimer(dueTime, cancel, () => work.Disposable = action(this, state));
                return StableCompositeDisposable.Create(cancel, work);
            }
        }
    }
}
