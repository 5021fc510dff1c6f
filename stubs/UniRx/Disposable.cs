// Stand-in for UniRx's Disposable and Progress<T>: Disposable.Create hands on to System.Reactive's disposables;
// Progress<T> reports synchronously on the caller's thread.
using System;

namespace UniRx
{
    /// <summary>
    /// Factory for disposables.
    /// </summary>
    public static class Disposable
    {
        /// <summary>
        /// A disposable that runs disposeAction on the first Dispose only.
        /// </summary>
        public static IDisposable Create(Action disposeAction)
        {
            return System.Reactive.Disposables.Disposable.Create(disposeAction);
        }
    }

    /// <summary>
    /// IProgress that calls its handler at once, unlike System.Progress which posts to a context.
    /// </summary>
    public class Progress<T> : IProgress<T>
    {
        private readonly Action<T> report;

        public Progress(Action<T> report)
        {
            this.report = report;
        }

        public void Report(T value)
        {
            report(value);
        }
    }
}
