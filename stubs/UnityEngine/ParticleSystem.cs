// Stands in for Unity's ParticleSystem: only its play state and a count of emitted particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public int emitted;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Emit(int count)
        {
            emitted += count;
        }
    }
}
