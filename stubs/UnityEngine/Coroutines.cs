// Stand-in for UnityEngine's coroutine types: Coroutine, the yield instructions and AsyncOperation.
// The scheduler that resumes them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base class of the objects a coroutine can yield to wait.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it finishes.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;

        /// <summary>Nested enumerators; the top one is resumed.</summary>
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        /// <summary>Coroutines waiting for this one to finish.</summary>
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        /// <summary>What the coroutine yielded last.</summary>
        internal object wait;

        /// <summary>First frame in which the coroutine may resume.</summary>
        internal int resumeFrame;

        /// <summary>Scaled time at which a WaitForSeconds ends.</summary>
        internal float resumeTime;

        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    /// <summary>
    /// Waits the given number of seconds of scaled time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A wait written as a condition: the coroutine waits while keepWaiting is true, checked each frame.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>
    /// Waits the given number of seconds of unscaled time.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime
        {
            get { return waitUntil - Time.realtimeSinceStartup; }
            set { waitUntil = Time.realtimeSinceStartup + value; }
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < waitUntil; }
        }
    }

    /// <summary>
    /// A background operation (scene load/unload) that finishes in a later frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;
        private bool allowActivation = true;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public int priority { get; set; }

        /// <summary>
        /// When false a scene load stops at progress 0.9 until it is set back to true.
        /// </summary>
        public bool allowSceneActivation
        {
            get { return allowActivation; }
            set { allowActivation = value; }
        }

        /// <summary>
        /// Raised when the operation finishes; a handler added afterwards is called at once.
        /// </summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    Engine.Call(() => value(this));
                }
                else
                {
                    completedHandlers += value;
                }
            }
            remove
            {
                completedHandlers -= value;
            }
        }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            if (handlers != null)
            {
                Engine.Call(() => handlers(this));
            }
        }
    }
}
