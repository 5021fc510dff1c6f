// Stand-in for the inside of Unity's player loop (no Unity API here): the lifecycle of MonoBehaviours
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), messages found by reflection,
// the coroutine and Invoke scheduler and the end-of-frame destruction. StandIn.Frame drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The headless player loop. Exceptions thrown by game code it calls are logged, recorded and swallowed.
    /// </summary>
    internal static class Engine
    {
        private sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public bool cancelled;
        }

        private const BindingFlags AnyInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Animator> animators = new List<Animator>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, Type, bool), MethodInfo> messageCache = new Dictionary<(Type, string, Type, bool), MethodInfo>();

        private static bool inFrame;

        /// <summary>
        /// While above zero, lifecycle refreshes are skipped (objects under construction); the builder refreshes after.
        /// </summary>
        internal static int Suspend;

        internal static readonly List<Exception> Exceptions = new List<Exception>();
        internal static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// Runs one frame: destruction requested between frames, time, input, scene operations, Start,
        /// Update, coroutines, Invoke timers, animators, LateUpdate, destruction.
        /// </summary>
        internal static void Frame(float deltaTime)
        {
            if (inFrame)
            {
                throw new InvalidOperationException("StandIn.Frame cannot be called from inside a frame.");
            }
            inFrame = true;
            try
            {
                ProcessDestroys();
                Time.Advance(deltaTime);
                Input.NextFrame();
                SceneManagement.SceneManager.ProcessOperations();
                RunStarts();
                // Frame sends no FixedUpdate, while Unity calls FixedUpdate on its fixed timestep,
                // zero or more times before Update in each frame.
                RunMessage("Update");
                ResumeCoroutines();
                RunInvokes();
                foreach (Animator animator in animators.ToArray())
                {
                    if (!animator.destroyed && animator.isActiveAndEnabled && animator.gameObject.IsLive)
                    {
                        Call(() => animator.Tick(Time.deltaTime));
                    }
                }
                RunMessage("LateUpdate");
                ProcessDestroys();
                behaviours.RemoveAll(b => b.destroyed);
                animators.RemoveAll(a => a.destroyed);
                coroutines.RemoveAll(c => c.done);
                invokes.RemoveAll(t => t.cancelled);
            }
            finally
            {
                inFrame = false;
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledState && !b.started && b.gameObject.IsLive)
                {
                    b.started = true;
                    SendMessage(b, "Start");
                }
            }
        }

        private static void RunMessage(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledState && b.started)
                {
                    SendMessage(b, message);
                }
            }
        }

        /// <summary>
        /// Sends a message with one argument to every awoken behaviour on live objects (pause, focus, quit).
        /// </summary>
        internal static void Broadcast(string message, object value, bool hasValue)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && b.gameObject.IsLive)
                {
                    if (hasValue)
                    {
                        SendWithValue(b, message, value);
                    }
                    else
                    {
                        SendMessage(b, message);
                    }
                }
            }
        }

        /// <summary>
        /// Brings the behaviours of a subtree in line with its active state (Awake once, OnEnable, OnDisable).
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (Suspend > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.ComponentList.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    RefreshBehaviour(b);
                }
            }
            Transform t = go.transform;
            foreach (Transform child in t.ChildrenSnapshot())
            {
                if (child.parent == t)
                {
                    Refresh(child.gameObject);
                }
            }
        }

        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            if (Suspend > 0 || b.destroyed)
            {
                return;
            }
            GameObject go = b.gameObject;
            if (go.IsLive && !b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                SendMessage(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
            }
            bool shouldRun = go.IsLive && b.enabled && b.awoken;
            if (shouldRun && !b.enabledState)
            {
                b.enabledState = true;
                SendMessage(b, "OnEnable");
            }
            else if (!shouldRun && b.enabledState)
            {
                b.enabledState = false;
                SendMessage(b, "OnDisable");
            }
            if (!go.IsLive)
            {
                StopCoroutines(b);
            }
        }

        internal static void Attached(Component component)
        {
            Animator animator = component as Animator;
            if (animator != null)
            {
                animators.Add(animator);
            }
        }

        /// <summary>
        /// A component is being destroyed: stop its coroutines and timers, OnDisable, OnDestroy.
        /// </summary>
        internal static void Detached(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b == null)
            {
                return;
            }
            StopCoroutines(b);
            CancelInvokes(b, null);
            if (b.enabledState)
            {
                b.enabledState = false;
                SendMessage(b, "OnDisable");
            }
            if (b.awoken)
            {
                SendMessage(b, "OnDestroy");
            }
        }

        /// <summary>
        /// The method Unity would call for a message: the most derived one of that name, any visibility;
        /// with an argument, one taking that argument is preferred to a parameterless one.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name, object value, bool hasArg)
        {
            Type argType = hasArg && value != null ? value.GetType() : null;
            (Type, string, Type, bool) key = (type, name, argType, hasArg);
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type k = type; k != null && found == null && k != typeof(object); k = k.BaseType)
            {
                MethodInfo parameterless = null;
                foreach (MethodInfo m in k.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && hasArg && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 0)
                    {
                        parameterless = m;
                    }
                }
                found = found ?? parameterless;
            }
            messageCache[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a parameterless message if the target has it; false when it has none.
        /// </summary>
        internal static bool SendMessage(object target, string name)
        {
            MethodInfo method = FindMessage(target.GetType(), name, null, false);
            if (method == null)
            {
                return false;
            }
            InvokeMessage(target, method, null);
            return true;
        }

        /// <summary>
        /// Calls a message that may take the value as its argument; false when the target has none.
        /// </summary>
        internal static bool SendWithValue(object target, string name, object value)
        {
            MethodInfo method = FindMessage(target.GetType(), name, value, value != null);
            if (method == null)
            {
                return false;
            }
            InvokeMessage(target, method, method.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        private static void InvokeMessage(object target, MethodInfo method, object[] args)
        {
            object result = null;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            // Any message that returns an IEnumerator is started here as a coroutine of its
            // behaviour, Update and Awake included; Unity does this for Start and the event
            // messages, but Update and Awake cannot act as coroutines there.
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour owner = target as MonoBehaviour;
            if (routine != null && owner != null)
            {
                StartCoroutine(owner, routine);
            }
        }

        /// <summary>
        /// Runs game code the way Unity does: an exception is logged and recorded, not thrown on.
        /// </summary>
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && !c.done)
                {
                    c.done = true;
                    c.waiters.Clear();
                }
            }
        }

        /// <summary>
        /// Runs the coroutine until it yields something to wait for or ends.
        /// </summary>
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                Coroutine other = yielded as Coroutine;
                if (other != null && other.done)
                {
                    continue;
                }
                // Any yielded value that is not a nested enumerator, a running Coroutine, a
                // WaitForSeconds or an AsyncOperation only waits for the next frame's coroutine
                // pass after Update. So WaitForEndOfFrame resumes one frame later than in Unity,
                // which resumes it at the end of the same frame, and WaitForFixedUpdate is tied to
                // no physics step.
                c.wait = yielded;
                c.resumeFrame = Time.frameCount + 1;
                if (other != null)
                {
                    other.waiters.Add(c);
                }
                else if (yielded is WaitForSeconds)
                {
                    c.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            Coroutine[] waiting = c.waiters.ToArray();
            c.waiters.Clear();
            foreach (Coroutine waiter in waiting)
            {
                if (!waiter.done && waiter.wait == c)
                {
                    Step(waiter);
                }
            }
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over.
        /// </summary>
        private static void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.wait is Coroutine)
                {
                    continue;
                }
                if (c.owner.destroyed)
                {
                    c.done = true;
                    continue;
                }
                if (Time.frameCount < c.resumeFrame)
                {
                    continue;
                }
                if (c.wait is WaitForSeconds && Time.time < c.resumeTime)
                {
                    continue;
                }
                AsyncOperation operation = c.wait as AsyncOperation;
                if (operation != null && !operation.isDone)
                {
                    continue;
                }
                Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, at = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer t in invokes)
            {
                if (t.owner == owner && (method == null || t.method == method))
                {
                    t.cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(t => !t.cancelled && t.owner == owner && (method == null || t.method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                if (t.cancelled || t.owner.destroyed)
                {
                    t.cancelled = true;
                    continue;
                }
                if (Time.time < t.at)
                {
                    continue;
                }
                t.cancelled = true;
                if (!SendMessage(t.owner, t.method))
                {
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                }
            }
        }

        internal static void DestroyAtFrameEnd(Object obj)
        {
            destroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float at)
        {
            delayedDestroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        private static void ProcessDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
            {
                if (delayedDestroys[i].Value <= Time.time)
                {
                    destroyQueue.Add(delayedDestroys[i].Key);
                    delayedDestroys.RemoveAt(i);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    if (!obj.destroyed)
                    {
                        obj.DestroyNow();
                    }
                }
            }
        }

        /// <summary>
        /// Forgets every scheduled thing (the caller has destroyed the objects).
        /// </summary>
        internal static void Clear()
        {
            behaviours.Clear();
            animators.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            Exceptions.Clear();
            Errors.Clear();
            Suspend = 0;
        }
    }
}
