// Stand-in for the Unity engine (not Unity's code): AudioSource, which holds its clip and settings; no sound is played.
namespace UnityEngine
{
    /// <summary>
    /// Holds clip, volume, pitch, loop and mute. Play starts the clip and Stop ends it; a clip that
    /// does not loop stops playing once its length has passed (unscaled time, divided by pitch).
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playStart;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                if (!loop && pitch != 0f && Time.unscaledTime - playStart >= clip.length / Mathf.Abs(pitch))
                {
                    playing = false;
                }
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.unscaledTime;
        }

        public void Stop() => playing = false;
    }
}
