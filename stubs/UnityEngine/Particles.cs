// Stand-in for UnityEngine's ParticleSystem (with MainModule, MinMaxCurve, MinMaxGradient) and
// ParticleSystemRenderer: no particles are simulated or drawn; the system keeps its settings and its play state
// on the scaled game clock, so a non-looping system stops by itself once duration plus lifetime has passed.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Particle emitter, added with its renderer. Play/Stop/Clear also act on child systems, as in Unity.
    /// </summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private MinMaxCurve m_StartLifetime = 5f;
        private MinMaxGradient m_StartColor = Color.white;
        private float m_SimulationSpeed = 1f;

        // Play state is not copied to a clone.
        [NonSerialized]
        private bool playing;
        // Game clock time at which the system's own time was 0.
        [NonSerialized]
        private float startClock;

        /// <summary>
        /// A float or a random range between two floats.
        /// </summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                constantMin = 0f;
                constantMax = constant;
            }

            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        /// <summary>
        /// A colour or a random range between two colours.
        /// </summary>
        public struct MinMaxGradient
        {
            /// <summary>
            /// A single colour; colorMin is black, as in Unity.
            /// </summary>
            public MinMaxGradient(Color color)
            {
                colorMin = Color.black;
                colorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                colorMin = min;
                colorMax = max;
            }

            public Color colorMin { get; set; }
            public Color colorMax { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        /// <summary>
        /// View of the system's main settings; its setters write through to the system.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.m_Duration; }
                set { system.m_Duration = value; }
            }

            public bool loop
            {
                get { return system.m_Loop; }
                set { system.m_Loop = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.m_StartLifetime; }
                set { system.m_StartLifetime = value; }
            }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }

            public float simulationSpeed
            {
                get { return system.m_SimulationSpeed; }
                set { system.m_SimulationSpeed = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        private static float Clock
        {
            get { return Time.time; }
        }

        /// <summary>
        /// Ends a non-looping system once its duration and the longest particle lifetime have passed.
        /// </summary>
        private void Refresh()
        {
            if (playing && !m_Loop && (Clock - startClock) * m_SimulationSpeed >= m_Duration + m_StartLifetime.constantMax)
            {
                playing = false;
            }
        }

        /// <summary>
        /// True from Play until Stop or the natural end of a non-looping system.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                Refresh();
                return playing;
            }
        }

        /// <summary>
        /// Starts the system from time 0; a system already playing goes on.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Targets(withChildren))
            {
                system.Refresh();
                if (!system.playing)
                {
                    system.startClock = Clock;
                    system.playing = true;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Targets(withChildren))
            {
                system.playing = false;
            }
        }

        /// <summary>
        /// Removes all particles; none are kept headless.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }

        /// <summary>
        /// Emits count particles at once; none are kept headless.
        /// </summary>
        public void Emit(int count)
        {
        }

        private ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }

    /// <summary>
    /// Draws a ParticleSystem's particles.
    /// </summary>
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
