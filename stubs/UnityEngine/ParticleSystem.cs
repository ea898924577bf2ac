// Stand-in for the Unity engine: ParticleSystem. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [System.NonSerialized]
        private bool playing;

        /// <summary>
        /// Stays true until Stop here; Unity's turns false once a non-looping system has finished.
        /// </summary>
        public bool isPlaying
        {
            get { return this.playing; }
        }

        public void Play()
        {
            foreach (ParticleSystem system in this.GetComponentsInChildren<ParticleSystem>())
            {
                system.playing = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem system in this.GetComponentsInChildren<ParticleSystem>())
            {
                system.playing = false;
            }
        }
    }
}
