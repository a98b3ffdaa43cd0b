// Stand-in for UnityEngine's AudioSource and AudioClip (engine not available here): nothing is
// heard; a source "plays" for its clip's length (or loops), its time advancing each frame in
// EngineUpdate; playOnAwake starts it when it comes into the live scene. Also the
// UnityEngine.Audio namespace (AudioMixerGroup), which the game names in a using.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float _length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            _length = length;
        }

        public float length { get { return _length; } }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float _time;
        private float oneShotLeft;
        private int lastUpdateFrame = -2;
        private bool calledSinceUpdate;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get { return (playing && !paused) || oneShotLeft > 0f; } }

        public float time
        {
            get { return _time; }
            set { _time = Math.Max(0f, value); }
        }

        public void Play()
        {
            calledSinceUpdate = true;
            paused = false;
            if (clip == null)
            {
                playing = false;
                return;
            }
            if (!playing) _time = 0f;
            playing = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            calledSinceUpdate = true;
            if (clip != null) oneShotLeft = Math.Max(oneShotLeft, clip.length);
        }

        public void Stop()
        {
            calledSinceUpdate = true;
            playing = false;
            paused = false;
            _time = 0f;
            oneShotLeft = 0f;
        }

        public void Pause()
        {
            calledSinceUpdate = true;
            if (playing) paused = true;
        }

        protected internal override void EngineUpdate()
        {
            bool cameBack = Time.frameCount > lastUpdateFrame + 1;
            lastUpdateFrame = Time.frameCount;
            if (cameBack && !calledSinceUpdate && playOnAwake && clip != null) Play();
            calledSinceUpdate = false;

            // Sound runs in real time, whatever the time scale.
            float dt = Time.unscaledDeltaTime * Math.Abs(pitch);
            if (oneShotLeft > 0f) oneShotLeft = Math.Max(0f, oneShotLeft - dt);
            if (!playing || paused) return;
            float len = clip != null ? clip.length : 0f;
            _time += dt;
            if (_time >= len)
            {
                if (loop && len > 0f) _time %= len;
                else
                {
                    playing = false;
                    _time = 0f;
                }
            }
        }

        protected internal override void EngineCopied(Component source)
        {
            lastUpdateFrame = -2;
            calledSinceUpdate = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
