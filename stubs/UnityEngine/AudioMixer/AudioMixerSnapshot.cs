// Stand-in for the Unity audio mixer (UnityEngine.Audio).
namespace UnityEngine.Audio
{
    // The mixer is state only: it remembers which snapshot it moves to and over how long.
    public class AudioMixerSnapshot : Object
    {
        public static AudioMixerSnapshot current { get; private set; }
        public float transitionTime;

        static AudioMixerSnapshot() { Host.Resetting += () => current = null; }

        public void TransitionTo(float timeToReach)
        {
            current = this;
            transitionTime = timeToReach;
        }
    }
}
