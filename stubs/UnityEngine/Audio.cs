// Stand-in for UnityEngine's AudioClip, AudioListener and AudioSource: nothing is heard; a source keeps its
// play state and position on the unscaled clock, so a non-looping clip stops by itself after its length.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Sound asset; only its name and length matter here.
    /// </summary>
    public sealed class AudioClip : Object
    {
        private int samples;
        private int frequency;

        /// <summary>
        /// Length in seconds (samples / frequency).
        /// </summary>
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        /// <summary>
        /// A clip of lengthSamples samples per channel at frequency Hz.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// The scene's ear; the game only adds one.
    /// </summary>
    public sealed class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// Plays one clip at a time. Play and PlayDelayed start it (from 0, after the delay), Pause/UnPause freeze
    /// and resume the position, Stop rewinds; a non-looping clip counts as stopped once its length has passed.
    /// Changing the clip stops the source.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        // Play state is not copied to a clone.
        [NonSerialized]
        private bool playing;
        [NonSerialized]
        private bool paused;
        // Unscaled clock time at which position 0 is (or was) reached.
        [NonSerialized]
        private float startClock;
        // Position kept while paused or stopped.
        [NonSerialized]
        private float heldTime;

        public bool loop { get; set; }

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (!ReferenceEquals(m_Clip, value))
                {
                    Stop();
                }
                m_Clip = value;
            }
        }

        /// <summary>
        /// Volume, clamped to [0, 1].
        /// </summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        private static float Clock
        {
            get { return Time.unscaledTime; }
        }

        private float ClipLength
        {
            get { return m_Clip == null ? 0f : m_Clip.length; }
        }

        /// <summary>
        /// Ends a non-looping clip whose length has passed.
        /// </summary>
        private void Refresh()
        {
            if (playing && !loop && Clock - startClock >= ClipLength)
            {
                playing = false;
                heldTime = 0f;
            }
        }

        /// <summary>
        /// True from Play (or PlayDelayed, including the delay) until Stop, Pause or the end of a non-looping clip.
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
        /// Playback position in seconds (0 during a PlayDelayed delay).
        /// </summary>
        public float time
        {
            get
            {
                Refresh();
                if (!playing)
                {
                    return heldTime;
                }
                float position = Clock - startClock;
                if (position < 0f)
                {
                    return 0f;
                }
                float length = ClipLength;
                return loop && length > 0f ? position % length : position;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        /// <summary>
        /// Starts the clip from its beginning after delay seconds; without a clip nothing plays.
        /// </summary>
        public void PlayDelayed(float delay)
        {
            paused = false;
            heldTime = 0f;
            if (m_Clip == null)
            {
                playing = false;
                return;
            }
            playing = true;
            startClock = Clock + delay;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            heldTime = 0f;
        }

        /// <summary>
        /// Holds the current position until UnPause.
        /// </summary>
        public void Pause()
        {
            if (!isPlaying)
            {
                return;
            }
            heldTime = time;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused)
            {
                return;
            }
            paused = false;
            playing = true;
            startClock = Clock - heldTime;
        }
    }
}
