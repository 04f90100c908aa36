// Stand-in for UnityEngine.ParticleSystem: no particles are made; the system records its settings
// and, on game time, when it plays, when it stops emitting (after startDelay + duration unless it
// loops) and when its last particles would have died (startLifetime later). Play, Stop and
// Clear act on the child systems too unless withChildren is false.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        public float startDelay;
        public Color startColor = Color.white;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_Rate = new MinMaxCurve(10f);

        bool m_Playing;
        float m_PlayStart;          // game time Play began
        float m_ParticlesEnd;       // game time the last emitted particle dies

        public struct MinMaxCurve
        {
            public float constantMax;

            public MinMaxCurve(float constant) { constantMax = constant; }

        }

        public struct EmissionModule
        {
            internal ParticleSystem m_System;

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }

            public MinMaxCurve rate
            {
                get { return m_System.m_Rate; }
                set { m_System.m_Rate = value; }
            }
        }

        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

        float Elapsed { get { return Time.time - m_PlayStart; } }

        // Emitting, or (not looping) still within its run plus the life of its last particles.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                return loop || Elapsed < startDelay + duration + startLifetime;
            }
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            List<ParticleSystem> list = new List<ParticleSystem>();
            if (withChildren) list.AddRange(GetComponentsInChildren<ParticleSystem>(true));
            if (!list.Contains(this)) list.Insert(0, this);
            return list;
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.PlaySelf();
        }

        void PlaySelf()
        {
            if (isPlaying) return;
            m_Playing = true;
            m_PlayStart = Time.time;
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.StopSelf();
        }

        void StopSelf()
        {
            if (!m_Playing) return;
            float lastEmission = m_PlayStart + (loop ? Elapsed : System.Math.Min(Elapsed, startDelay + duration));
            if (m_EmissionEnabled && lastEmission > m_PlayStart + startDelay)
                m_ParticlesEnd = System.Math.Max(m_ParticlesEnd, lastEmission + startLifetime);
            m_Playing = false;
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.m_ParticlesEnd = 0f;
        }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps.isPlaying || Time.time < ps.m_ParticlesEnd) return true;
            return false;
        }
    }
}
