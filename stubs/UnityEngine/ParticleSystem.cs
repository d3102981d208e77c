// Stand-in for the Unity engine: ParticleSystem (nothing is emitted; the main module's duration is kept).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float mainDuration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration
            {
                get { return system.mainDuration; }
                set { system.mainDuration = value; }
            }
        }
    }
}
