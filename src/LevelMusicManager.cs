using System.Collections;
using UnityEngine;

/// <summary>
/// Scene music kept across scenes on one looping AudioSource. A new clip fades the playing one out
/// over the first half of change_time and itself in over the second half (all of it when nothing
/// plays); asking again for the clip already chosen changes nothing.
/// </summary>
public class LevelMusicManager : SingletonConstant<LevelMusicManager>
{
    public AudioSource source;

    private AudioClip cur_clip;
    private IEnumerator change_en;

    private void Awake()
    {
        if (source == null)
            source = gameObject.AddComponent<AudioSource>();
        source.loop = true;
    }

    public void start_music(AudioClip clip, float volume, float change_time)
    {
        if (clip == cur_clip && source.isPlaying)
            return;
        cur_clip = clip;
        if (change_en != null)
            StopCoroutine(change_en);
        change_en = change(clip, volume, change_time);
        StartCoroutine(change_en);
    }

    private IEnumerator change(AudioClip clip, float volume, float change_time)
    {
        float fade_out = source.isPlaying ? change_time / 2 : 0;
        float from = source.volume;
        for (float t = 0; t < fade_out; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(from, 0, t / fade_out);
            yield return null;
        }
        source.Stop();
        source.clip = clip;
        source.volume = 0;
        if (clip != null)
            source.Play();
        EventManager.TriggerEvent("music:changed");
        float fade_in = change_time - fade_out;
        for (float t = 0; t < fade_in; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(0, volume, t / fade_in);
            yield return null;
        }
        source.volume = volume;
        change_en = null;
    }
}
