// Stand-in for Unity 4's engine audio and visuals (UnityEngine.AudioClip, AudioSource, AudioListener, ParticleSystem, TrailRenderer, Camera): they keep their values and play state; no sound, no picture.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_Length;
        public AudioClip(string name, float length) { this.name = name; m_Length = length; }
        public float length { get { return m_Length; } }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f, m_Pitch = 1f;
        bool m_Loop, m_PlayOnAwake = true, m_IgnoreListenerPause;
        [NonSerialized] bool m_Playing, m_PlayedOnAwake;
        [NonSerialized] float m_Time, m_OneShotLeft;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }
        public bool isPlaying { get { return m_Playing || m_OneShotLeft > 0f; } }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (m_Clip == null) return;
            m_Time = 0f;
            m_Playing = true;
        }
        public void Stop() { m_Playing = false; m_Time = 0f; m_OneShotLeft = 0f; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) m_OneShotLeft = Math.Max(m_OneShotLeft, clip.length);
        }

        /// <summary>
        /// Empty in this stub, so nothing is made and nothing plays; Unity creates a temporary
        /// object with an AudioSource that plays the clip and destroys it when the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        internal override void EngineEnabled()
        {
            if (m_PlayedOnAwake) return;
            m_PlayedOnAwake = true;
            if (m_PlayOnAwake && m_Clip != null) Play();
        }
        internal override void EngineDisabled() { Stop(); }

        // Called once a frame: the clip runs for its length in game time.
        internal void Advance(float dt)
        {
            if (!isPlaying || (AudioListener.pause && !m_IgnoreListenerPause)) return;
            m_OneShotLeft = Math.Max(0f, m_OneShotLeft - dt);
            if (!m_Playing) return;
            m_Time += dt;
            float len = m_Clip != null ? m_Clip.length : 0f;
            if (m_Time < len) return;
            if (m_Loop && len > 0f) m_Time %= len;
            else { m_Playing = false; m_Time = 0f; }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        float m_PlaybackSpeed = 1f;
        [NonSerialized] bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Does nothing here; Unity removes every particle the system has emitted.
        /// </summary>
        public void Clear() { }
    }

    public sealed class TrailRenderer : Component
    {
        float m_Time = 5f;
        public float time { get { return m_Time; } set { m_Time = value; } }
    }

    public sealed class Camera : Behaviour
    {
        Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }

        // The first enabled camera on an active scene object tagged "MainCamera", else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (!go.InScene || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components)
                    {
                        Camera cam = c as Camera;
                        if ((object)cam == null || cam.m_Destroyed || !cam.enabled) continue;
                        if (go.CompareTag("MainCamera")) return cam;
                        if ((object)first == null) first = cam;
                    }
                }
                // Falling back to the first enabled untagged camera differs from Unity, whose
                // Camera.main gives null when no enabled camera is tagged "MainCamera".
                return first;
            }
        }
        public static Camera mainCamera { get { return main; } }
    }
}
