using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A scene loaded additively through Assets, bound to the T on one of its root objects, with
/// optional sub-scenes loaded after it. Nothing is loaded until an observable is subscribed.
/// </summary>
public class SceneAsset<T> where T : Component
{
    private readonly string sceneName;
    private readonly List<string> loadedSubScenes = new List<string>();

    public SceneAsset(string sceneName)
    {
        this.sceneName = sceneName;
        this.SubSceneBindObj = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// The scene's T; null until the load completes and again after the unload.
    /// </summary>
    public T Bind { get; private set; }

    /// <summary>
    /// Root object of each loaded sub-scene, by sub-scene name.
    /// </summary>
    public Dictionary<string, GameObject> SubSceneBindObj { get; private set; }

    public IObservable<Unit> GetLoadObservable()
    {
        return GetLoadObservableWithAddLevel();
    }

    /// <summary>
    /// Loads the scene, then each sub-scene in the order given, one after another. Bind is set as
    /// soon as the scene itself is in; the observable gives one Unit and completes once the last
    /// sub-scene is in too.
    /// </summary>
    public IObservable<Unit> GetLoadObservableWithAddLevel(params string[] subScenes)
    {
        var sceneNames = new List<string>() { this.sceneName };
        sceneNames.AddRange(subScenes);
        return inOrder(sceneNames, (name, onLoaded) => Assets.LoadLevelAdditive(name, onLoaded), bindLoaded);
    }

    /// <summary>
    /// Unloads the sub-scenes, last loaded first, then the scene itself.
    /// </summary>
    public IObservable<Unit> GetUnloadObservable()
    {
        var sceneNames = new List<string>(this.loadedSubScenes);
        sceneNames.Reverse();
        sceneNames.Add(this.sceneName);
        return inOrder(sceneNames, (name, onUnloaded) => Assets.UnloadLevel(name, onUnloaded), releaseUnloaded);
    }

    /// <summary>
    /// The scene gives Bind from whichever root object carries a T; a sub-scene gives its root
    /// object named after it, or its first root object.
    /// </summary>
    private void bindLoaded(string name)
    {
        GameObject[] roots = SceneManager.GetSceneByName(name).GetRootGameObjects();
        if (name == this.sceneName)
        {
            for (int i = 0; i < roots.Length; i++)
            {
                Component found = roots[i].GetComponent<T>();
                if (found != null)
                {
                    this.Bind = (T)found;
                    return;
                }
            }
            throw new InvalidOperationException("Scene " + name + " has no root object with " + typeof(T).Name + ".");
        }

        if (roots.Length == 0)
            throw new InvalidOperationException("Sub-scene " + name + " has no root object.");

        GameObject root = roots[0];
        for (int i = 0; i < roots.Length; i++)
        {
            if (roots[i].name == name)
            {
                root = roots[i];
                break;
            }
        }
        this.SubSceneBindObj[name] = root;
        this.loadedSubScenes.Add(name);
    }

    private void releaseUnloaded(string name)
    {
        if (name == this.sceneName)
        {
            this.Bind = null;
            return;
        }
        this.SubSceneBindObj.Remove(name);
        this.loadedSubScenes.Remove(name);
    }

    /// <summary>
    /// Starts the step for each scene name only when the step before it has called back, and calls
    /// onStepDone for each. Disposing stops waiting: no later step starts and no callback runs.
    /// </summary>
    private static IObservable<Unit> inOrder(List<string> sceneNames, Func<string, Action, IDisposable> step, Action<string> onStepDone)
    {
        return Observable.Create<Unit>(observer =>
        {
            var running = new List<IDisposable>();
            bool isDisposed = false;
            int index = 0;
            Action next = null;
            next = () =>
            {
                if (isDisposed)
                    return;

                if (index == sceneNames.Count)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    return;
                }

                string name = sceneNames[index++];
                running.Add(step(name, () =>
                {
                    if (isDisposed)
                        return;

                    onStepDone(name);
                    next();
                }));
            };
            next();

            return Disposable.Create(() =>
            {
                isDisposed = true;
                running.ForEach(loading => loading.Dispose());
            });
        });
    }
}
