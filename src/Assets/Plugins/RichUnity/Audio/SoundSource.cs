/*
 * Plays SoundClip through the AudioSource on the same object, silenced by AudioManager's sound
 * switch. OnEnable and OnDisable keep a static list of enabled sources. When AudioManager.SoundOn
 * is set to false, it calls StopAll, which stops every listed source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Audio
{
    /// <summary>
    /// Plays SoundClip through the AudioSource beside it, unless AudioManager's sound is off.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundSource : MonoBehaviour
    {
        private static readonly List<SoundSource> enabledSources = new List<SoundSource>();

        public AudioClip SoundClip;

        /// <summary>
        /// The pitch range of PlaySoundRandomPitch.
        /// </summary>
        public float MinPitch = 0.85f;
        public float MaxPitch = 1.15f;

        private AudioSource audioSource;

        private AudioSource Source
        {
            // Looks up the AudioSource on first use and caches it for later calls.
            get { return audioSource != null ? audioSource : (audioSource = GetComponent<AudioSource>()); }
        }

        private static bool SoundOn
        {
            // With no AudioManager present, sound counts as on.
            get { return AudioManager.Instance == null || AudioManager.Instance.SoundOn; }
        }

        public void PlaySound()
        {
            Play(1f);
        }

        public void PlaySoundRandomPitch()
        {
            // Float Random.Range, so with the defaults the pitch falls anywhere from 0.85 to 1.15.
            Play(Random.Range(MinPitch, MaxPitch));
        }

        public void StopSound()
        {
            if (Source != null)
            {
                Source.Stop();
            }
        }

        public void OnEnable()
        {
            enabledSources.Add(this);
        }

        public void OnDisable()
        {
            enabledSources.Remove(this);
        }

        /// <summary>
        /// Stops what every enabled source is playing, when the sound is switched off.
        /// </summary>
        internal static void StopAll()
        {
            // Walks a copy, so the list may change during the loop.
            foreach (var source in enabledSources.ToArray())
            {
                // A destroyed source still in the list compares equal to null and is skipped.
                if (source != null)
                {
                    source.StopSound();
                }
            }
        }

        private void Play(float pitch)
        {
            if (!SoundOn || Source == null)
            {
                return;
            }
            Source.clip = SoundClip;
            Source.pitch = pitch;
            Source.Play();
        }
    }
}
