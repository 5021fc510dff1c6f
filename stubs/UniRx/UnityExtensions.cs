// Stand-in for UniRx's Unity bridges: UnityEvent.AsObservable, Button.OnClickAsObservable,
// Slider.OnValueChangedAsObservable and AsyncOperation.AsObservable.
using System;
using System.Collections;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>
    /// UnityEvent as a stream.
    /// </summary>
    public static class UnityEventExtensions
    {
        /// <summary>
        /// Sends a Unit on each Invoke while subscribed; never completes.
        /// </summary>
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
        {
            return Rx.Create<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }

        /// <summary>
        /// Sends the argument of each Invoke while subscribed; never completes.
        /// </summary>
        public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent)
        {
            return Rx.Create<T>(observer =>
            {
                UnityAction<T> listener = observer.OnNext;
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }
    }

    /// <summary>
    /// uGUI events as streams.
    /// </summary>
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return button.onClick.AsObservable();
        }

        /// <summary>
        /// Sends the slider's current value at Subscribe, then each change.
        /// </summary>
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider)
        {
            return Rx.Create<float>(observer =>
            {
                observer.OnNext(slider.value);
                return slider.onValueChanged.AsObservable().Subscribe(observer);
            });
        }
    }

    /// <summary>
    /// AsyncOperation as a stream.
    /// </summary>
    public static class AsyncOperationExtensions
    {
        /// <summary>
        /// Polls the operation once at Subscribe and then once per frame in a coroutine on the dispatcher,
        /// reporting its progress; when it is done, reports the final progress, sends the operation and completes.
        /// </summary>
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation, IProgress<float> progress = null)
        {
            return Rx.Create<AsyncOperation>(observer =>
            {
                BooleanDisposable cancel = new BooleanDisposable();
                MainThreadDispatcher.SendStartCoroutine(Watch(asyncOperation, observer, progress, cancel));
                return cancel;
            });
        }

        private static IEnumerator Watch(AsyncOperation asyncOperation, IObserver<AsyncOperation> observer,
            IProgress<float> progress, BooleanDisposable cancel)
        {
            while (!asyncOperation.isDone && !cancel.IsDisposed)
            {
                if (progress != null)
                {
                    try
                    {
                        progress.Report(asyncOperation.progress);
                    }
                    catch (Exception e)
                    {
                        observer.OnError(e);
                        yield break;
                    }
                }
                yield return null;
            }

            if (!cancel.IsDisposed)
            {
                if (progress != null)
                {
                    progress.Report(asyncOperation.progress);
                }
                observer.OnNext(asyncOperation);
                observer.OnCompleted();
            }
        }
    }
}
