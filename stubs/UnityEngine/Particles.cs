// Stand-in for the Unity engine: particle systems (plain: keep state, emit nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : UnityEngine.Component
    {
        /// <summary>
        /// A system starts stopped in this stub, and only Play sets it playing. In Unity, a system
        /// with Play On Awake on, which is the default, starts playing by itself.
        /// </summary>
        private bool _isPlaying;
        private bool _emissionEnabled = true;
        private bool _shapeEnabled = true;
        private ParticleSystemShapeType _shapeType = ParticleSystemShapeType.Cone;
        private SkinnedMeshRenderer _shapeSkinnedMeshRenderer;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Affected(withChildren)) ps._isPlaying = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Affected(withChildren)) ps._isPlaying = false;
        }

        private IEnumerable<ParticleSystem> Affected(bool withChildren)
        {
            if (!withChildren) return new[] { this };
            ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>();
            return all != null && all.Length > 0 ? all : new[] { this };
        }

        public bool isPlaying { get { return _isPlaying; } }

        // The particles set last with SetParticles (kept, not simulated).
        private Particle[] _particles = new Particle[0];

        public void SetParticles(Particle[] particles, int size)
        {
            int n = particles == null ? 0 : Math.Clamp(size, 0, particles.Length);
            Particle[] kept = new Particle[n];
            if (n > 0) Array.Copy(particles, kept, n);
            _particles = kept;
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public float startSize { get; set; }
            public Color startColor { get; set; }
        }

        public UnityEngine.ParticleSystem.EmissionModule emission { get { return new EmissionModule(this); } }
        public UnityEngine.ParticleSystem.ShapeModule shape { get { return new ShapeModule(this); } }

        // Modules are views on their particle system, as in Unity: setting a value through a copy sets it
        // on the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system._emissionEnabled; } set { system._emissionEnabled = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system._shapeEnabled; } set { system._shapeEnabled = value; } }
            public UnityEngine.ParticleSystemShapeType shapeType { get { return system._shapeType; } set { system._shapeType = value; } }
            public UnityEngine.SkinnedMeshRenderer skinnedMeshRenderer { get { return system._shapeSkinnedMeshRenderer; } set { system._shapeSkinnedMeshRenderer = value; } }
        }
    }

    public enum ParticleSystemShapeType
    {
        Cone = 4,
        SkinnedMeshRenderer = 13,
    }

    public struct ParticleCollisionEvent
    {
        public UnityEngine.Vector3 intersection { get; set; }
        public UnityEngine.Vector3 normal { get; set; }
    }

    public static class ParticlePhysicsExtensions
    {
        // No particles fly, so none collide.
        public static int GetCollisionEvents(this UnityEngine.ParticleSystem ps, UnityEngine.GameObject go, System.Collections.Generic.List<UnityEngine.ParticleCollisionEvent> collisionEvents)
        {
            if (collisionEvents != null) collisionEvents.Clear();
            return 0;
        }
    }
}
