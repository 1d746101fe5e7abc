/*
 * Plays clip through SoundManager, as a one-shot at volume when no source is set or on source
 * otherwise, and play_sound can then signal that a cutscene step has finished.
 */
using UnityEngine;

public class SoundAnimation : MonoBehaviour
{
    public AudioSource source;
    public AudioClip clip;
    public float volume = 1;
   
    public void play_sound(bool cutscene=false) {
        new_play_sound();
        if (cutscene) {
            EventManager.TriggerEvent("cutscene_step_finished");
        }
    }

    public void new_play_sound() {
        if (source == null) {
            SoundManager.Instance.PlaySingle(clip, volume);
        } else {
            SoundManager.Instance.play_source(source, clip, false);
        }
    }
}
