/*
 * Plays the clips through SoundManager on one of three sources chosen by index 0, 1 or 2; any
 * other index leaves chosen_source null and passes it on as is.
 */
using UnityEngine;

public class PigeonsSounds : MonoBehaviour
{
    public AudioSource source;
    public AudioSource source2;
    public AudioSource source3;
    public AudioClip[] clips;
     
    public void play_sound(int i = 0)
    {
        AudioSource chosen_source = null ;
        switch (i)
        {
            case 0:
                chosen_source = source; break;
            case 1:
                chosen_source = source2; break;
            case 2:
                chosen_source = source3; break;
        }
        SoundManager.Instance.play_source_clips(chosen_source, clips, false, 0f, 0f, 0.1f);

    }
}
