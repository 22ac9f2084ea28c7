// Part of the Unity engine stand-in (not the real engine): audio clips and audio sources. Data only: no
// sound is made. A clip is a blank placeholder with a name and a length; a source "plays" it for its length
// divided by the pitch, in game time (Time.time), and keeps every setting it is given.
using System;

namespace UnityEngine
{
    /// <summary>A blank placeholder clip: a name and a length in seconds, no sample data.</summary>
    public sealed class AudioClip : Object
    {
        int m_samples;
        int m_frequency;

        AudioClip() { }

        /// <summary>Length in seconds (samples / frequency).</summary>
        public float length { get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; } }

        /// <summary>As in Unity: a clip of lengthSamples samples per channel at frequency Hz, so its length
        /// is lengthSamples / frequency seconds (e.g. Create("splash", 66150, 1, 44100, false) lasts 1.5 s).
        /// The stand-in keeps no samples.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels < 1) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency < 1) throw new ArgumentException("Frequency in created clip must be greater than 0");
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_samples = lengthSamples;
            clip.m_frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// Plays its clip from Play() until the clip's length divided by pitch has passed in Time.time (never
    /// ends while loop is set); Pause holds the position, Stop rewinds. A source on an inactive object or a
    /// disabled source does not play. The stand-in starts nothing by itself: playOnAwake is kept as data.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_clip;
        float m_volume = 1f;
        float m_pitch = 1f;
        float m_spatialBlend;
        bool m_loop;
        public bool playOnAwake = true;

        bool m_playing;
        bool m_paused;
        float m_position; // seconds into the clip, as of Time.time == m_since
        float m_since;

        // Brings the playback position up to Time.time and ends a non-looping clip that has run out.
        void Advance()
        {
            if (!m_playing || m_paused) return;
            float now = Time.time;
            float position = m_position + (now - m_since) * m_pitch;
            m_since = now;
            float length = m_clip != null ? m_clip.length : 0f;
            if (position < length)
            {
                m_position = position;
            }
            else if (m_loop && length > 0f)
            {
                m_position = position % length;
            }
            else
            {
                m_playing = false;
                m_position = 0f;
            }
        }

        /// <summary>Assigning another clip stops the playing one.</summary>
        public AudioClip clip
        {
            get { return m_clip; }
            set
            {
                if (ReferenceEquals(m_clip, value)) return;
                m_clip = value;
                m_playing = false;
                m_paused = false;
                m_position = 0f;
            }
        }

        /// <summary>0 to 1 (clamped).</summary>
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }

        /// <summary>Playback speed, -3 to 3 (clamped); the clip lasts length / pitch seconds.</summary>
        public float pitch
        {
            get { return m_pitch; }
            set { Advance(); m_pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        /// <summary>0 = 2D, 1 = fully 3D (clamped). Data only.</summary>
        public float spatialBlend { get { return m_spatialBlend; } set { m_spatialBlend = Mathf.Clamp01(value); } }

        public bool loop { get { return m_loop; } set { Advance(); m_loop = value; } }

        public bool isPlaying
        {
            get
            {
                Advance();
                return m_playing && !m_paused && isActiveAndEnabled;
            }
        }

        /// <summary>Starts the clip from the start; resumes
        /// a paused source. Without a clip, or on a disabled source, nothing plays.</summary>
        public void Play()
        {
            if (m_clip == null || !isActiveAndEnabled) return;
            Advance();
            if (m_playing && m_paused)
            {
                m_paused = false;
            }
            else
            {
                if (m_playing) m_position = 0f;
                m_playing = true;
            }
            m_since = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_position = 0f;
        }

        public void Pause()
        {
            Advance();
            if (m_playing) m_paused = true;
        }

        /// <summary>As in Unity: a new "One shot audio" object at position whose source plays the clip once,
        /// fully 3D, at volume. (Unity then destroys the object after the clip's length; this stand-in has no
        /// delayed Destroy, so the object stays, its source stopped once the clip is over.)</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
        }
    }
}
