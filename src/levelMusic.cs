/*
 * Holds one scene's music clips and starts them through LevelMusicManager at a shared base volume,
 * raised for some tracks. On start, unless noStart is set, it plays either the scary or the common
 * track with a change time of 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class levelMusic : Singleton<levelMusic>
{
    public AudioClip scene_music;
    public AudioClip battle_music;
    public AudioClip battle_music2;
    public AudioClip scary_music;
    public AudioClip lift_music;
    public float volume = 0.2f;
    public bool noStart = false;
    public bool scaryMusicOnStart_ = false;

    public bool scaryMusicOnStart
    {
        get
        {
            return scaryMusicOnStart_;
        }
        set
        {
            scaryMusicOnStart_ = value;
        }
    }

    /// <summary>
    /// Waits one frame before choosing, so a scaryMusicOnStart value set during other scripts'
    /// first-frame Start calls takes effect.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        if (!noStart) {
            if (scaryMusicOnStart_) {
                start_scary_music(2);
            }
            else
            {
                start_common_music(2);
            }
        }
            
    }
    public void start_battle_music(float change_time = 2)
    {
        LevelMusicManager.Instance.start_music(battle_music, volume, change_time);
    }
    public void start_battle_music2(float change_time = 2)
    {
        LevelMusicManager.Instance.start_music(battle_music2, volume, change_time);
    }
    public void start_lift_music(float change_time = 2)
    {
        // Lift music plays at 1.5 times the volume, 0.3 with the default 0.2.
        LevelMusicManager.Instance.start_music(lift_music, volume * 1.5f, change_time);
    }
    public void start_common_music(float change_time = 2)
    {
        LevelMusicManager.Instance.start_music(scene_music, volume, change_time);
    }

    public void start_scary_music(float change_time = 2)
    {
        // Scary music doubles the volume, 0.4 with the default 0.2.
        LevelMusicManager.Instance.start_music(scary_music, volume * 2, change_time);
    }
}
