// Stand-in for Unity's UnityEngine.ParticleSystem: play state and simulation speed; no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float _simulationSpeed = 1f;

        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        // As in Unity, the module is a struct that writes through to its particle system.
        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public float simulationSpeed
            {
                get { return _system._simulationSpeed; }
                set { _system._simulationSpeed = value; }
            }
        }
    }
}
