// Stand-in for UniRx's ObservableExtensions: the Subscribe overloads the game calls, handing on to
// System.Reactive's. Without an onError handler an error is thrown on to the code that raised it.
using System;

namespace UniRx
{
    /// <summary>
    /// Subscribe with delegates.
    /// </summary>
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return System.ObservableExtensions.Subscribe(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
