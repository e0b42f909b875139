using System;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Audio
{
    /// <summary>
    /// A set of clips to pick from at random.
    /// </summary>
    [Serializable]
    public class SoundBundle
    {
        public AudioClip[] Sounds;

        /// <summary>
        /// A random clip of Sounds, or null when it is empty.
        /// </summary>
        public AudioClip GetRandomSound()
        {
            if (Sounds == null || Sounds.Length == 0)
            {
                return null;
            }
            return Sounds[UnityEngine.Random.Range(0, Sounds.Length)];
        }
    }
}
