// Stand-in for the Unity engine (UnityEngine).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        int samples, frequency = 44100;
        /// <summary>Seconds; a clip made with new has none.</summary>
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>Keeps clip, volume and pitch and records what it plays; makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop, mute;

        bool playing;
        float startedAt;
        /// <summary>How many times Play was called.</summary>
        public int playCount;
        /// <summary>The clip of the last PlayOneShot, and how many there were.</summary>
        public AudioClip lastOneShot;
        public int oneShotCount;

        /// <summary>From Play until Stop, or until a non-looping clip's length has passed (unscaled time).</summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && clip.length > 0 && time >= clip.length) playing = false;
                return playing;
            }
        }
        public float time => playing ? (Time.unscaledTime - startedAt) * System.Math.Abs(pitch) : 0f;

        public void Play() { playCount++; playing = true; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; oneShotCount++; }
    }
}
