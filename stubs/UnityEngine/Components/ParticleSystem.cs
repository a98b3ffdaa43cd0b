// Stand-in for UnityEngine's ParticleSystem with its legacy (Unity 4/5) properties (engine not
// available here): no particles are simulated; it keeps its settings and a play state with a clock.
// It starts on its own when first active if playOnAwake; a system that does not loop stops after
// duration + startLifetime.

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float emissionRate = 10f;
        public int maxParticles = 1000;
        public Color startColor = Color.white;
        public float startLifetime = 5f;
        public float startDelay;
        public float playbackSpeed = 1f;
        public bool loop = true;
        public bool playOnAwake = true;
        // Read-only in the engine; settable here so views can give it.
        public float duration = 5f;

        bool m_Playing;
        bool m_Paused;
        bool m_Woken;
        float m_Time;

        ParticleSystem[] Targets(bool withChildren)
        {
            if (!withChildren)
                return new ParticleSystem[] { this };
            return GetComponentsInChildren<ParticleSystem>();
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (!p.m_Playing && !p.m_Paused)
                    p.m_Time = 0f;
                p.m_Playing = true;
                p.m_Paused = false;
                p.m_Woken = true;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (p.m_Playing)
                    p.m_Paused = true;
                p.m_Woken = true;
            }
        }

        public void Clear(bool withChildren = true)
        {
        }

        // A copy starts afresh, like a new object: it plays on its own once active if playOnAwake.
        protected internal override void EngineCopied(Component source)
        {
            m_Playing = false;
            m_Paused = false;
            m_Woken = false;
            m_Time = 0f;
        }

        protected internal override void EngineUpdate()
        {
            if (!m_Woken)
            {
                m_Woken = true;
                if (playOnAwake)
                {
                    m_Playing = true;
                    m_Time = 0f;
                }
            }
            if (!m_Playing || m_Paused)
                return;
            m_Time += Time.deltaTime * playbackSpeed;
            if (loop && duration > 0f && m_Time > duration)
                m_Time %= duration;
            if (!loop && m_Time >= startDelay + duration + startLifetime)
            {
                m_Playing = false;
            }
        }
    }
}
