/*
 * Checks that levelMusic brings up a LevelMusicManager whose AudioSource plays the scene clip with
 * a rising volume and crossfades to the scary clip. An identical clip is left playing, even across
 * a scene load, and noStart keeps everything silent. Scene builds the music object and a
 * SettingsMenuManager holding the unpaused snapshot. It also counts "music:changed" events in
 * changed.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

// Job 30, the scene music: levelMusic asks LevelMusicManager for its clips.
public class MusicTests : EngineFixture
{
    readonly AudioClip calm = new AudioClip { name = "calm" }, scary = new AudioClip { name = "scary" };
    readonly AudioMixerSnapshot unpaused = new AudioMixerSnapshot();
    int changed;

    levelMusic Scene()
    {
        var music = new GameObject("music").AddComponent<levelMusic>();
        music.scene_music = calm;
        music.scary_music = scary;
        var settings = new GameObject("settings").AddComponent<SettingsMenuManager>();
        settings.unpaused = unpaused;
        EventManager.StartListening("music:changed", () => changed++);
        return music;
    }

    AudioSource Source => LevelMusicManager.Instance.source;

    [Fact]
    public void SceneMusicStartsThenScaryMusicFadesIn()
    {
        var music = Scene();
        // Start waits one frame so every other Start runs first.
        Host.Frame();
        // The manager does not exist after the first frame; it appears on the second.
        Assert.Null(Object.FindObjectOfType<LevelMusicManager>());
        Host.Frame();
        Assert.Same(calm, Source.clip);
        Assert.True(Source.isPlaying);
        Assert.True(Source.loop);
        Assert.Equal(1, changed);
        Assert.Same(unpaused, AudioMixerSnapshot.current);
        Host.Run(1);
        // Volume rises by about 0.1 per second, reaching 0.2 by 2.1 s.
        Assert.InRange(Source.volume, 0.08f, 0.12f);
        Host.Run(1.1f);
        Assert.Equal(0.2f, Source.volume, 4);

        // With a 1 s change, at 0.25 s the calm clip is still fading at about 0.1. By 0.55 s the
        // scary clip has started below 0.1, and by 1.05 s it reaches 0.4.
        music.start_scary_music(1);
        Host.Run(0.25f);
        Assert.Same(calm, Source.clip);
        Assert.InRange(Source.volume, 0.08f, 0.12f);
        Host.Run(0.3f);
        Assert.Same(scary, Source.clip);
        Assert.True(Source.isPlaying);
        Assert.Equal(2, changed);
        Assert.True(Source.volume < 0.1f);
        Host.Run(0.5f);
        Assert.Equal(0.4f, Source.volume, 4);
    }

    [Fact]
    public void SameClipIsLeftPlayingEvenInTheNextScene()
    {
        // Loading scene 3 runs Scene again, so the stairs scene holds its own levelMusic asking
        // for the same clip.
        Host.RegisterScene(3, "stairs", () => Scene());
        var music = Scene();
        Host.Run(2.2f);
        var manager = LevelMusicManager.Instance;
        int plays = Source.playCount;

        // The same clip is requested, so no change event fires and the volume stays at 0.2.
        music.start_common_music();
        Host.Run(1);
        Assert.Equal(1, changed);
        Assert.Equal(0.2f, Source.volume, 4);

        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
        Host.Run(1);
        Assert.Same(manager, LevelMusicManager.Instance);
        // Same manager and an unchanged playCount: the clip was not restarted on load.
        Assert.Equal(plays, Source.playCount);
        Assert.Equal(0.2f, Source.volume, 4);
        Assert.Equal(1, changed);
    }

    [Fact]
    public void NoStartLeavesTheMusicAlone()
    {
        // Set before any frame runs, so levelMusic never starts.
        Scene().noStart = true;
        Host.Run(1);
        Assert.Equal(0, changed);
        Assert.Null(Object.FindObjectOfType<LevelMusicManager>());
    }
}
