// Stand-in for UnityEngine.Animator, AnimatorStateInfo, AnimatorCullingMode and StateMachineBehaviour.
// No animation is played. The animator keeps its parameters and a current state per layer; Play
// changes the state at the animator's next update (after Update, each frame), calling
// OnStateExit/OnStateEnter on its StateMachineBehaviours and OnStateUpdate each frame. States have no
// clips unless a test defines them with StandIn.DefineAnimatorState (length, exit state, trigger).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    /// <summary>
    /// The state a layer of an animator is in.
    /// </summary>
    public struct AnimatorStateInfo
    {
        private readonly float normalized;
        private readonly float stateLength;

        internal AnimatorStateInfo(float normalizedTime, float length)
        {
            normalized = normalizedTime;
            stateLength = length;
        }

        public float normalizedTime
        {
            get { return normalized; }
        }

        public float length
        {
            get { return stateLength; }
        }
    }

    /// <summary>
    /// Script attached to animator states; the animator calls it as its states change.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// What a test told an animator about its states (the part of an animator controller the game needs);
    /// shared by the copies Instantiate makes.
    /// </summary>
    internal sealed class AnimatorSetup
    {
        internal sealed class StateDefinition
        {
            public float length = 1f;
            public string next;
            public string trigger;
            public bool loop;
        }

        public readonly Dictionary<string, StateDefinition> states = new Dictionary<string, StateDefinition>();
        public readonly List<KeyValuePair<string, StateMachineBehaviour>> behaviours = new List<KeyValuePair<string, StateMachineBehaviour>>();
    }

    /// <summary>
    /// Keeps animation parameters and the current state of each layer.
    /// </summary>
    public class Animator : Behaviour
    {
        private const string DefaultState = "Entry";

        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private string state = DefaultState;
        private string pendingState;
        private float stateTime;
        private bool entered;

        internal AnimatorSetup setup = new AnimatorSetup();

        public float speed { get; set; } = 1f;

        public AnimatorCullingMode cullingMode { get; set; }

        /// <summary>
        /// No playable graph is ever bound headless.
        /// </summary>
        public bool hasBoundPlayables
        {
            get { return false; }
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            float weight;
            return layerWeights.TryGetValue(layerIndex, out weight) ? weight : (layerIndex == 0 ? 1f : 0f);
        }

        /// <summary>
        /// Switches to the state at the next animator update (a state already playing keeps playing).
        /// </summary>
        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == state && pendingState == null && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            pendingState = stateName;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (KeyValuePair<string, StateMachineBehaviour> pair in setup.behaviours)
            {
                if (pair.Value is T)
                {
                    return (T)pair.Value;
                }
            }
            return null;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, StateMachineBehaviour> pair in setup.behaviours)
            {
                if (pair.Value is T)
                {
                    found.Add((T)pair.Value);
                }
            }
            return found.ToArray();
        }

        private AnimatorStateInfo CurrentInfo()
        {
            AnimatorSetup.StateDefinition definition = Definition(state);
            float length = definition == null ? 1f : definition.length;
            return new AnimatorStateInfo(length > 0f ? stateTime / length : 1f, length);
        }

        private AnimatorSetup.StateDefinition Definition(string stateName)
        {
            AnimatorSetup.StateDefinition definition;
            return setup.states.TryGetValue(stateName, out definition) ? definition : null;
        }

        /// <summary>
        /// One animator update: triggers with a defined target state fire, pending Play happens,
        /// time advances, OnStateUpdate runs, and a finished state moves on to its exit state.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            foreach (KeyValuePair<string, AnimatorSetup.StateDefinition> pair in setup.states)
            {
                string trigger = pair.Value.trigger;
                if (trigger != null && GetBool(trigger))
                {
                    parameters[trigger] = false;
                    pendingState = pair.Key;
                    break;
                }
            }
            if (!entered || pendingState != null)
            {
                ChangeState(pendingState ?? state);
            }
            stateTime += deltaTime * speed;
            AnimatorStateInfo info = CurrentInfo();
            foreach (StateMachineBehaviour behaviour in BehavioursOf(state))
            {
                behaviour.OnStateUpdate(this, info, 0);
            }
            AnimatorSetup.StateDefinition definition = Definition(state);
            if (definition != null && info.normalizedTime >= 1f)
            {
                if (definition.next != null && pendingState == null)
                {
                    pendingState = definition.next;
                }
                else if (definition.loop)
                {
                    stateTime -= definition.length;
                }
            }
        }

        private void ChangeState(string next)
        {
            pendingState = null;
            if (entered)
            {
                AnimatorStateInfo leaving = CurrentInfo();
                foreach (StateMachineBehaviour behaviour in BehavioursOf(state))
                {
                    behaviour.OnStateExit(this, leaving, 0);
                }
            }
            entered = true;
            state = next;
            stateTime = 0f;
            AnimatorStateInfo info = CurrentInfo();
            foreach (StateMachineBehaviour behaviour in BehavioursOf(state))
            {
                behaviour.OnStateEnter(this, info, 0);
            }
        }

        private List<StateMachineBehaviour> BehavioursOf(string stateName)
        {
            List<StateMachineBehaviour> found = new List<StateMachineBehaviour>();
            foreach (KeyValuePair<string, StateMachineBehaviour> pair in setup.behaviours)
            {
                if (pair.Key == null || pair.Key == stateName)
                {
                    found.Add(pair.Value);
                }
            }
            return found;
        }

        /// <summary>
        /// Instantiate's copy shares the source's state definitions and keeps its settings.
        /// </summary>
        internal void CopySetupFrom(Animator animator)
        {
            setup = animator.setup;
            speed = animator.speed;
            cullingMode = animator.cullingMode;
        }
    }
}
