using UnityEngine;

namespace Assets.Plugins.RichUnity.Audio
{
    /// <summary>
    /// Persistent singleton holding the sound switch and the music source. While SoundOn is false
    /// every SoundSource is silent.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;

        /// <summary>
        /// The music; muting it is the music switch. The AudioSource beside the manager when left
        /// empty.
        /// </summary>
        public AudioSource MusicSource;

        private bool soundOn = true;

        public bool SoundOn
        {
            get { return soundOn; }
            set
            {
                soundOn = value;
                if (!soundOn)
                {
                    SoundSource.StopAll();
                }
            }
        }

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                if (MusicSource == null)
                {
                    MusicSource = GetComponent<AudioSource>();
                }
                DontDestroyOnLoad(gameObject);
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Starts the music once the manager is up (muted or not, as the settings say).
        /// </summary>
        public void Start()
        {
            if (Instance == this && MusicSource != null && MusicSource.clip != null && !MusicSource.isPlaying)
            {
                MusicSource.Play();
            }
        }

        public void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
