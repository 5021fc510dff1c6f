// Stand-in for UnityEngine.MonoBehaviour and UnityEngine.ScriptableObject: game scripts driven by the
// stand-in's frame loop (see Engine.cs), with coroutines and Invoke timers.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base class of the game's scripts. Unity calls its messages (Awake, Start, Update...) by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake has run.</summary>
        internal bool awoken;

        /// <summary>OnEnable has run and OnDisable has not run since.</summary>
        internal bool enabledState;

        /// <summary>Start has run.</summary>
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>
        /// Starts the IEnumerator method of that name (any visibility), passing value when it takes one.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Engine.FindMessage(GetType(), methodName, value, value != null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        /// <summary>
        /// Calls the method of that name after time seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return Engine.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }
    }

    /// <summary>
    /// A data asset that is not attached to a GameObject.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// A new instance with Awake and OnEnable run, as Unity does.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            return CreateLoaded(type, null);
        }

        /// <summary>
        /// A new instance whose fields are set by fill (as loading does) before Awake and OnEnable run.
        /// </summary>
        internal static ScriptableObject CreateLoaded(Type type, Action<ScriptableObject> fill)
        {
            ScriptableObject instance = (ScriptableObject)CreateBlank(type);
            instance.name = string.Empty;
            if (fill != null)
            {
                fill(instance);
            }
            Engine.SendMessage(instance, "Awake");
            Engine.SendMessage(instance, "OnEnable");
            return instance;
        }
    }
}
