// NOT Unity API: the driver of the headless UnityEngine stand-in, for tests and hosts. Unity runs its
// player loop by itself; here the caller advances frames, presses keys and inspects
// what went wrong. All state is static: run tests that use it one at a time and call Reset between them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives the stand-in engine: frames, input, application state, animator setup and reset.
    /// </summary>
    public static class StandIn
    {
        private static string resourcesPath;

        /// <summary>
        /// Folder Resources.Load reads; default: Resources beside the program.
        /// </summary>
        public static string ResourcesPath
        {
            get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesPath = value; }
        }

        /// <summary>
        /// Exceptions thrown by game code the engine called (messages, coroutines, Invoke, events); Unity logs
        /// and swallows them, so a test asserts this list is empty.
        /// </summary>
        public static List<Exception> Exceptions
        {
            get { return Engine.Exceptions; }
        }

        /// <summary>
        /// Every error, exception and failed assertion logged through Debug, as text.
        /// </summary>
        public static List<string> Errors
        {
            get { return Engine.Errors; }
        }

        /// <summary>
        /// URLs passed to Application.OpenURL.
        /// </summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>
        /// Whether Debug writes to the console (errors are recorded either way).
        /// </summary>
        public static bool LogToConsole { get; set; } = true;

        /// <summary>
        /// What Application.platform reports (LinuxPlayer by default).
        /// </summary>
        public static RuntimePlatform Platform
        {
            get { return Application.currentPlatform; }
            set { Application.currentPlatform = value; }
        }

        /// <summary>
        /// Forces Application.internetReachability; null asks the machine.
        /// </summary>
        public static NetworkReachability? Internet
        {
            get { return Application.reachabilityOverride; }
            set { Application.reachabilityOverride = value; }
        }

        /// <summary>
        /// Raised when a scene's root object and its placeholders are made, before Awake/OnEnable run,
        /// so a caller can add what a real scene would hold.
        /// </summary>
        public static event Action<GameObject> SceneBuilt;

        internal static void RaiseSceneBuilt(GameObject root)
        {
            SceneBuilt?.Invoke(root);
        }

        /// <summary>
        /// Adds a component as a scene or prefab holds it: its unassigned serialized references get blank
        /// placeholders (new children of the object), as a scene's root script gets them. Awake runs when the
        /// object is live, as with AddComponent.
        /// </summary>
        public static T AddSceneComponent<T>(GameObject go) where T : Component
        {
            return (T)AddSceneComponent(go, typeof(T));
        }

        public static Component AddSceneComponent(GameObject go, Type type)
        {
            Component component;
            Engine.Suspend++;
            try
            {
                component = go.AddComponentUnchecked(type);
                Serialization.FillBlanks(component, go.transform, new Dictionary<System.Reflection.FieldInfo, object>(), true, component);
            }
            finally
            {
                Engine.Suspend--;
            }
            Engine.Refresh(go);
            return component;
        }

        /// <summary>
        /// Runs one frame of deltaTime seconds (unscaled).
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Engine.Frame(deltaTime);
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(deltaTime);
            }
        }

        /// <summary>
        /// Runs frames until the condition holds (checked before each frame); false if maxFrames ran without it.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Frame(deltaTime);
            }
            return condition();
        }

        /// <summary>
        /// The key is down (GetKey, GetKeyDown) during the next frame and up (GetKeyUp) in the one after.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>
        /// A finger touches the screen pixel during the next frame (TouchPhase.Began) and lifts in the one
        /// after (TouchPhase.Ended).
        /// </summary>
        public static void Tap(Vector2 screenPosition)
        {
            Input.Tap(screenPosition);
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false): OnApplicationFocus and
        /// OnApplicationPause on every behaviour.
        /// </summary>
        public static void Pause(bool paused)
        {
            if (paused)
            {
                Engine.Broadcast("OnApplicationFocus", false, true);
                Engine.Broadcast("OnApplicationPause", true, true);
            }
            else
            {
                Engine.Broadcast("OnApplicationPause", false, true);
                Engine.Broadcast("OnApplicationFocus", true, true);
            }
        }

        /// <summary>
        /// Tells an animator about a state: its length in seconds, the state it moves on to when it ends
        /// (null: it stays), the trigger that sends the animator into it from any state, and whether it loops.
        /// Copies made later by Instantiate share the definition.
        /// </summary>
        public static void DefineAnimatorState(Animator animator, string state, float length = 1f, string next = null, string trigger = null, bool loop = false)
        {
            animator.setup.states[state] = new AnimatorSetup.StateDefinition { length = length, next = next, trigger = trigger, loop = loop };
        }

        /// <summary>
        /// Attaches a StateMachineBehaviour to one state of an animator (null: to every state).
        /// </summary>
        public static void AddAnimatorBehaviour(Animator animator, StateMachineBehaviour behaviour, string state = null)
        {
            animator.setup.behaviours.Add(new KeyValuePair<string, StateMachineBehaviour>(state, behaviour));
        }

        /// <summary>
        /// Destroys every object (OnDisable/OnDestroy run), forgets scenes, cached assets, timers, time, input,
        /// the screen's sleep timeout, PlayerPrefs values in memory (the file is read again), quit state and recorded errors.
        /// </summary>
        public static void Reset()
        {
            SceneManager.Reset();
            Engine.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            SceneBuilt = null;
            Application.quitRequested = false;
            Application.currentPlatform = RuntimePlatform.LinuxPlayer;
            Application.reachabilityOverride = null;
            Application.targetFrameRate = -1;
            OpenedUrls.Clear();
        }
    }
}
