// Stand-in for UniRx's Observable: the factories and operators the game calls, under UniRx's names. The operator
// logic is System.Reactive's; the frame-bound factories (EveryUpdate, FromCoroutine, FromMicroCoroutine) and the
// time-based operators run on the MainThreadDispatcher's frame loop in scaled time.
using System;
using System.Collections;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>
    /// Which frame event steps a micro coroutine. Only Update is served.
    /// </summary>
    public enum FrameCountType
    {
        Update
    }

    /// <summary>
    /// UniRx's factories and operators over System.IObservable.
    /// </summary>
    public static class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return Rx.Create(subscribe);
        }

        /// <summary>
        /// Sends value and completes during Subscribe.
        /// </summary>
        public static IObservable<T> Return<T>(T value)
        {
            return Rx.Return(value, ImmediateScheduler.Instance);
        }

        /// <summary>
        /// Sends 0, 1, 2... in each dispatcher Update after the one in which it was subscribed.
        /// </summary>
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                BooleanDisposable cancel = new BooleanDisposable();
                MainThreadDispatcher.StartUpdateMicroCoroutine(EveryCycle(observer, cancel));
                return cancel;
            });
        }

        /// <summary>
        /// Runs the coroutine as a Unity coroutine on the dispatcher (nested enumerators and yield instructions
        /// work); when it ends, sends one Unit and completes. An exception in it is sent as OnError.
        /// </summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return Rx.Create<Unit>(observer =>
            {
                BooleanDisposable cancel = new BooleanDisposable();
                MainThreadDispatcher.SendStartCoroutine(WrapEnumerator(coroutine(), observer, cancel, publishEveryYield));
                return cancel;
            });
        }

        /// <summary>
        /// Steps the coroutine once at Subscribe and then once per dispatcher Update, whatever it yields; when it
        /// ends, sends one Unit and completes.
        /// </summary>
        public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false,
            FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<Unit>(observer =>
            {
                BooleanDisposable cancel = new BooleanDisposable();
                MainThreadDispatcher.StartUpdateMicroCoroutine(WrapEnumerator(coroutine(), observer, cancel, publishEveryYield));
                return cancel;
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        /// <summary>
        /// The first value, then completion; an empty source ends with InvalidOperationException.
        /// </summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Rx.FirstAsync(source);
        }

        /// <summary>
        /// Subscribes to the source again each time it completes.
        /// </summary>
        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return Rx.Repeat(source);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Rx.DistinctUntilChanged(source);
        }

        /// <summary>
        /// Shifts values and completion by dueTime of scaled time on Scheduler.MainThread.
        /// </summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Delay(source, dueTime, Scheduler.MainThread);
        }

        /// <summary>
        /// Subscribes to the source after dueTime of scaled time on Scheduler.MainThread.
        /// </summary>
        public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.DelaySubscription(source, dueTime, Scheduler.MainThread);
        }

        /// <summary>
        /// Calls onCompleted before passing completion on; an exception from it is sent as OnError.
        /// </summary>
        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return Rx.Create<T>(observer => System.ObservableExtensions.Subscribe(source, observer.OnNext, observer.OnError, () =>
            {
                try
                {
                    onCompleted();
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    return;
                }
                observer.OnCompleted();
            }));
        }

        private static IEnumerator EveryCycle(IObserver<long> observer, BooleanDisposable cancel)
        {
            long count = 0;
            while (true)
            {
                yield return null;
                if (cancel.IsDisposed)
                {
                    yield break;
                }
                observer.OnNext(count++);
            }
        }

        /// <summary>
        /// Passes the coroutine's yields on until it ends or the subscription is disposed, then reports the end.
        /// </summary>
        private static IEnumerator WrapEnumerator(IEnumerator enumerator, IObserver<Unit> observer, BooleanDisposable cancel,
            bool publishEveryYield)
        {
            bool hasNext;
            do
            {
                try
                {
                    hasNext = enumerator.MoveNext();
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                if (hasNext)
                {
                    if (publishEveryYield)
                    {
                        observer.OnNext(Unit.Default);
                    }
                    yield return enumerator.Current;
                }
            }
            while (hasNext && !cancel.IsDisposed);

            if (!cancel.IsDisposed)
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }
        }
    }
}
