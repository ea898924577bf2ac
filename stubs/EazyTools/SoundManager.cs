// Stand-in for EazyTools.SoundManager: only the members this game calls, over the engine's AudioSource.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public class SoundManager : MonoBehaviour
    {
        public static float globalMusicVolume = 1f;
        public static float globalSoundsVolume = 1f;
        public static float globalUISoundsVolume = 1f;

        static SoundManager instance;
        static GameObject sceneSounds;
        static readonly Dictionary<int, Audio> audios = new Dictionary<int, Audio>();
        static int nextId;

        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist)
        {
            return PlayMusic(clip, volume, loop, persist, 1f, 1f);
        }

        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds)
        {
            return PlayMusic(clip, volume, loop, persist, fadeInSeconds, fadeOutSeconds, -1f);
        }

        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds, float currentMusicfadeOutSeconds, bool keepCurrentMusic = false)
        {
            var audio = Add(Audio.AudioType.Music, clip, volume, loop, persist, fadeInSeconds, fadeOutSeconds);
            if (!keepCurrentMusic)
                StopMusic(audio, currentMusicfadeOutSeconds);
            return audio.audioID;
        }

        public static int PlaySound(AudioClip clip, float volume)
        {
            return Add(Audio.AudioType.Sound, clip, volume, false, false, 0f, 0f).audioID;
        }

        public static int PlayUISound(AudioClip clip)
        {
            return Add(Audio.AudioType.UISound, clip, 1f, false, false, 0f, 0f).audioID;
        }

        public static Audio GetAudio(int audioID)
        {
            Audio audio;
            audios.TryGetValue(audioID, out audio);
            return audio;
        }

        public static void StopAll()
        {
            foreach (var audio in audios.Values)
                audio.Stop();
        }

        public static void StopAllMusic(float fadeOutSeconds)
        {
            StopMusic(null, fadeOutSeconds);
        }

        public static void PauseAllMusic()
        {
            foreach (var audio in audios.Values.Where(a => a.type == Audio.AudioType.Music))
                audio.Pause();
        }

        static void StopMusic(Audio except, float fadeOutSeconds)
        {
            foreach (var audio in audios.Values.Where(a => a.type == Audio.AudioType.Music && a != except))
            {
                if (fadeOutSeconds >= 0f)
                    audio.fadeOutSeconds = fadeOutSeconds;
                audio.Stop();
            }
        }

        static Audio Add(Audio.AudioType type, AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds)
        {
            if (!instance)
            {
                var go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
                audios.Clear();
            }
            if (!persist && !sceneSounds)
                sceneSounds = new GameObject("SoundManager sounds");
            var source = (persist ? instance.gameObject : sceneSounds).AddComponent<AudioSource>();
            var audio = new Audio(++nextId, type, source, clip, volume, loop, fadeInSeconds, fadeOutSeconds);
            audios.Add(audio.audioID, audio);
            return audio;
        }

        void Update()
        {
            foreach (var audio in audios.Values.ToList())
            {
                audio.Update();
                if (!audio.audioSource || (!audio.playing && !audio.paused))
                {
                    if (audio.audioSource)
                        Destroy(audio.audioSource);
                    audios.Remove(audio.audioID);
                }
            }
        }
    }

    public class Audio
    {
        public enum AudioType { Music, Sound, UISound }

        public int audioID { get; private set; }
        public AudioSource audioSource { get; private set; }
        public bool playing { get; private set; }
        public bool paused { get; private set; }
        internal AudioType type;
        internal float fadeOutSeconds;
        float volume, currentVolume, fadeSpeed;
        bool stopping;

        internal Audio(int audioID, AudioType type, AudioSource audioSource, AudioClip clip, float volume, bool loop, float fadeInSeconds, float fadeOutSeconds)
        {
            this.audioID = audioID;
            this.type = type;
            this.audioSource = audioSource;
            this.volume = volume;
            this.fadeOutSeconds = fadeOutSeconds;
            currentVolume = fadeInSeconds > 0f ? 0f : volume;
            fadeSpeed = fadeInSeconds > 0f ? volume / fadeInSeconds : 0f;
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.volume = currentVolume * GlobalVolume();
            audioSource.Play();
            playing = true;
        }

        public void Stop()
        {
            stopping = true;
            fadeSpeed = fadeOutSeconds > 0f ? currentVolume / fadeOutSeconds : 0f;
        }

        public void Pause()
        {
            audioSource.Pause();
            paused = true;
        }

        public void Resume()
        {
            audioSource.UnPause();
            paused = false;
        }

        internal void Update()
        {
            if (!audioSource)
            {
                playing = paused = false;
                return;
            }
            float target = stopping ? 0f : volume;
            currentVolume = fadeSpeed > 0f ? Mathf.MoveTowards(currentVolume, target, fadeSpeed * Time.unscaledDeltaTime) : target;
            audioSource.volume = currentVolume * GlobalVolume();
            if (stopping && currentVolume == 0f)
            {
                audioSource.Stop();
                stopping = false;
                paused = false;
            }
            playing = audioSource.isPlaying;
        }

        float GlobalVolume()
        {
            return type == AudioType.Music ? SoundManager.globalMusicVolume : type == AudioType.Sound ? SoundManager.globalSoundsVolume : SoundManager.globalUISoundsVolume;
        }
    }
}
