// Stand-in for UnityEngine's AudioSource and AudioClip (engine not available here): nothing is
// heard; a source "plays" for its clip's length (or loops), its time advancing each frame in
// EngineUpdate; playOnAwake starts it when it comes into the live scene.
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
        private float _time;
        private int lastUpdateFrame = -2;
        private bool calledSinceUpdate;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            calledSinceUpdate = true;
            if (clip == null)
            {
                playing = false;
                return;
            }
            if (!playing) _time = 0f;
            playing = true;
        }

        public void Stop()
        {
            calledSinceUpdate = true;
            playing = false;
            _time = 0f;
        }

        protected internal override void EngineUpdate()
        {
            bool cameBack = Time.frameCount > lastUpdateFrame + 1;
            lastUpdateFrame = Time.frameCount;
            if (cameBack && !calledSinceUpdate && playOnAwake && clip != null) Play();
            calledSinceUpdate = false;

            // Sound runs in real time, whatever the time scale.
            float dt = Time.unscaledDeltaTime * Math.Abs(pitch);
            if (!playing) return;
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
