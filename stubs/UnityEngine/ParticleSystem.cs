// Stand-in for Unity's UnityEngine.ParticleSystem (and the legacy ParticleEmitter): play state and settings held; no particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_playing;
        private bool m_emission = true;
        private float m_shapeRadius = 1f;

        public bool isPlaying { get { return m_playing; } }
        public Color startColor { get; set; } = Color.white;
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { SetPlaying(true, withChildren); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { SetPlaying(false, withChildren); }

        // The engine's old per-system switch for emission.
        public void EnableEmission(bool enabled) { m_emission = enabled; }

        private void SetPlaying(bool playing, bool withChildren)
        {
            m_playing = playing;
            if (withChildren && (object)gameObject != null)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.m_playing = playing;
                }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float radius { get { return m_System.m_shapeRadius; } set { m_System.m_shapeRadius = value; } }
        }
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
