// Stand-in for UniRx.Triggers' update trigger: a component that turns its GameObject's Update into a stream
// which completes when the component is destroyed, and the UpdateAsObservable extensions that add it.
using System;
using System.Reactive.Subjects;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx.Triggers
{
    /// <summary>
    /// Sends a Unit on each of its own Updates (so only while active and enabled); completes on OnDestroy.
    /// </summary>
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        private Subject<Unit> update;
        private bool calledDestroy;

        private void Update()
        {
            if (update != null)
            {
                update.OnNext(Unit.Default);
            }
        }

        private void OnDestroy()
        {
            calledDestroy = true;
            if (update != null)
            {
                update.OnCompleted();
            }
        }

        public IObservable<Unit> UpdateAsObservable()
        {
            if (calledDestroy)
            {
                return Rx.Empty<Unit>();
            }
            return update ?? (update = new Subject<Unit>());
        }
    }

    /// <summary>
    /// Streams of a GameObject's frame events.
    /// </summary>
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null)
            {
                return Rx.Empty<Unit>();
            }
            return GetOrAddComponent<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
        }

        public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return Rx.Empty<Unit>();
            }
            return GetOrAddComponent<ObservableUpdateTrigger>(gameObject).UpdateAsObservable();
        }

        private static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
