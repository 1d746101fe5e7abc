using UnityEngine;

public class PigeonsSounds : MonoBehaviour
{
    public AudioSource source;
    public AudioSource source2;
    public AudioSource source3;
    public AudioClip[] clips;
     
    /// <summary>
    /// Index 0, 1 and 2 pick source, source2 and source3; any other value passes a null source on.
    /// </summary>
    public void play_sound(int i = 0)
    {
        AudioSource source1 = null ;
        switch (i)
        {
            case 0:
                source1 = source; break;
            case 1:
                source1 = source2; break;
            case 2:
                source1 = source3; break;
        }
        SoundManager.Instance.play_source_clips(source1, clips, false, 0f, 0f, 0.1f);

    }
}
