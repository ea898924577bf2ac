// Stand-in for the Unity engine: AudioClip and AudioSource (silent). Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return (float)this.samples / this.frequency; }
        }

        /// <summary>
        /// The stream argument is ignored and no sample data is kept, whereas in Unity it chooses a
        /// streamed clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour, IFrameUpdate
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        [System.NonSerialized]
        public float time;
        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private bool paused;
        [System.NonSerialized]
        private bool awoken;

        public bool isPlaying
        {
            get { return this.playing; }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }

        public void Play()
        {
            if (!this.paused)
            {
                this.time = 0f;
            }
            this.playing = this.clip != null;
            this.paused = false;
        }

        public void Stop()
        {
            this.playing = false;
            this.paused = false;
            this.time = 0f;
        }

        public void Pause()
        {
            this.paused = this.playing;
            this.playing = false;
        }

        public void UnPause()
        {
            if (this.paused)
            {
                this.Play();
            }
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (!this.awoken)
            {
                this.awoken = true;
                // Play on awake waits for the source's first frame update instead of starting at
                // Awake as in Unity, and nothing is heard; playing only advances time.
                if (this.playOnAwake && !this.playing && !this.paused)
                {
                    this.Play();
                }
            }
            if (!this.playing)
            {
                return;
            }
            this.time += Time.unscaledDeltaTime;
            if (this.time >= this.clip.length)
            {
                if (this.loop)
                {
                    this.time %= this.clip.length;
                }
                else
                {
                    this.Stop();
                }
            }
        }
    }
}
