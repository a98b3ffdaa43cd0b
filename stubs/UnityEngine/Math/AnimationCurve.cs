// Stand-in for UnityEngine's AnimationCurve and Keyframe (engine not available here): keys sorted by
// time; Evaluate clamps outside the keys and uses cubic Hermite with the keys' tangents between them.
// Stand-in-only: a NaN tangent means "not given" and makes that side of the segment linear; an
// infinite tangent holds the left key's value (a stepped key), as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // A copy, like the engine's; assign it back to change the curve.
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0)
                return 0f;
            if (n == 1 || time <= m_Keys[0].time)
                return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time)
                return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time)
                i++;
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
                return k1.value;
            float slope = (k1.value - k0.value) / dt;
            float m0 = float.IsNaN(k0.outTangent) ? slope : k0.outTangent;
            float m1 = float.IsNaN(k1.inTangent) ? slope : k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1))
                return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 * dt
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1 * dt;
        }
    }
}
