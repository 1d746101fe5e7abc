/*
 * Checks camera and post-processing components as time passes on the engine host. It covers
 * CameraShaker gains on two virtual cameras, CameraManager switching, CameraUtils bounds, and
 * three PostEffectManager variants driving a Volume profile. Noise and Effects build the smallest
 * object graphs these need, with every gain at zero and every volume effect inactive. Any later
 * non-zero value or active flag therefore comes from the component under test. Host.Run and
 * Host.Frame advance time, and the asserted ranges encode the expected ramp speeds.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

public class CameraAndEffectsTests : EngineFixture
{
    static CinemachineBasicMultiChannelPerlin Noise(out CinemachineVirtualCamera cam)
    {
        cam = new GameObject("vcam").AddComponent<CinemachineVirtualCamera>();
        var noise = new GameObject("noise").AddComponent<CinemachineBasicMultiChannelPerlin>();
        // The noise component is parented under the virtual camera, and both gains start at zero
        // so any reading shows the shaker's effect.
        noise.transform.parent = cam.transform;
        noise.m_AmplitudeGain = noise.m_FrequencyGain = 0;
        return noise;
    }

    static void AssertGains(CinemachineBasicMultiChannelPerlin n, float lo, float hi)
    {
        Assert.InRange(n.m_AmplitudeGain, lo, hi);
        // Amplitude and frequency must stay equal to four decimals, so the shaker has to drive
        // both gains together.
        Assert.Equal(n.m_AmplitudeGain, n.m_FrequencyGain, 4);
    }

    // Job 28: a shake ramps both cameras' gains up, holds, ramps down to zero.
    [Fact]
    public void ShakeRampsNoiseUpHoldsAndFadesOnBothCameras()
    {
        var noise = Noise(out var cam);
        var noise2 = Noise(out var cam2);
        var shaker = new GameObject("shaker").AddComponent<CameraShaker>();
        shaker.VirtualCamera = cam;
        shaker.VirtualCamera2 = cam2;
        Host.Frame();

        // Trace for shake(1): at 0.1 s the gain is partway up, at 0.4 s it holds at 2, at 0.85 s
        // it is partway down, and by 1.15 s both cameras are back to 0.
        shaker.shake(1);
        Host.Run(0.1f);
        AssertGains(noise, 0.3f, 1.8f);
        Assert.Equal(noise.m_AmplitudeGain, noise2.m_AmplitudeGain);
        Host.Run(0.3f);
        AssertGains(noise, 2, 2);
        Host.Run(0.45f);
        AssertGains(noise, 0.3f, 1.8f);
        Host.Run(0.3f);
        AssertGains(noise2, 0, 0);

        // After 2 s of perma_shake(4) the first camera's amplitude is 4 while the second camera's
        // frequency is 2, so the two cameras are not checked for equal gains here.
        shaker.perma_shake(4);
        Host.Run(2f);
        Assert.Equal(4, noise.m_AmplitudeGain);
        Assert.Equal(2, noise2.m_FrequencyGain);
    }

    // Named cameras replace the common one; an unknown name changes nothing; revert restores it.
    [Fact]
    public void NamedCameraSwitchesAndReverts()
    {
        var common = new GameObject("common");
        var left = new GameObject("left");
        var manager = new GameObject("cams").AddComponent<CameraManager>();
        manager.common_camera = common;
        manager.cameras = new[] { new Camera_ { name = "left", camera = left }, new Camera_ { name = "up", camera = new GameObject("up") } };
        Host.Frame();
        Assert.False(left.activeSelf);

        manager.show_camera("left");
        Assert.True(left.activeSelf);
        Assert.False(common.activeSelf);
        manager.show_camera("nope");
        Assert.True(left.activeSelf);
        manager.revert_main_camera();
        Assert.False(left.activeSelf);
        Assert.True(common.activeSelf);
    }

    // Bounds follow Camera.main, an override camera, and Camera.main again once the override is destroyed.
    [Fact]
    public void BoundsFollowTheCamera()
    {
        var main = new GameObject("main") { tag = "MainCamera" }.AddComponent<Camera>();
        main.transform.position = new Vector3(2, 1, -10);
        // An orthographic size of 5 gives a height of 10, and the width is 10 × 1920 / 1080 at the
        // host's screen size. The center takes the camera position, including z = -10.
        var b = CameraUtils.OrthographicBounds();
        Assert.Equal(new Vector3(2, 1, -10), b.center);
        Assert.Equal(10, b.size.y, 3);
        Assert.Equal(10 * 1920f / 1080f, b.size.x, 3);

        var other = new GameObject("other").AddComponent<Camera>();
        other.orthographicSize = 3;
        // The override camera's size of 3 gives a height of 6.
        CameraUtils.Instance.update_camera(other);
        Assert.Equal(6, CameraUtils.OrthographicBounds().size.y, 3);
        // Once the override is destroyed and a frame has run, the bounds fall back to Camera.main
        // at its new position.
        Object.Destroy(other.gameObject);
        Host.Frame();
        main.transform.position = new Vector3(-4, 0, -10);
        b = CameraUtils.OrthographicBounds();
        Assert.Equal(-4, b.center.x, 3);
        Assert.Equal(10, b.size.y, 3);
    }

    static T Effects<T>(out ColorAdjustments ca, out FilmGrain grain, out LensDistortion lens, out ChromaticAberration chroma) where T : Component
    {
        var go = new GameObject("volume");
        var profile = ScriptableObject.CreateInstance<VolumeProfile>();
        profile.components.AddRange(new VolumeComponent[] { ca = new ColorAdjustments(), grain = new FilmGrain(), lens = new LensDistortion(), chroma = new ChromaticAberration() });
        // Every effect starts inactive so the tests can see which ones the manager switches on.
        profile.components.ForEach(c => c.active = false);
        go.AddComponent<Volume>().profile = profile;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Runs n frames and records the colour filter after each one.
    /// </summary>
    static List<Color> Frames(ColorAdjustments ca, int n) =>
        Enumerable.Range(0, n).Select(_ => { Host.Frame(); return ca.colorFilter.value; }).ToList();

    // Job 29: the filter drifts to its tint and back to white, the old filter after it to sepia; the lens swings between min and max.
    [Fact]
    public void FilterDriftsBetweenColoursAndLensSwings()
    {
        var fx = Effects<PostEffectManager>(out var ca, out _, out var lens, out _);
        fx.velocity = 0.05f;
        Host.Frame();

        fx.color_adjustments(true);
        Assert.True(ca.active);
        // Within 12 frames the red channel must reach its minimum of exactly 0.8 and then climb
        // back to 1, while blue stays at 1 throughout.
        var reds = Frames(ca, 12).Select(c => c.r).ToList();
        int low = reds.IndexOf(reds.Min());
        Assert.Equal(0.8f, reds[low], 4);
        Assert.Equal(1f, reds.Skip(low).Max(), 4);
        Assert.Equal(1f, ca.colorFilter.value.b);

        fx.color_adjustments(false);
        // After switching off, the adjustments stay active through 0.9 s and are off by 1.1 s.
        Host.Run(0.9f);
        Assert.True(ca.active);
        Host.Run(0.2f);
        Assert.False(ca.active);

        Host.Run(0.8f);
        // The lens intensity is sampled at one-second steps: about 0.5, then about 0.4, then about
        // 0.3.
        Assert.InRange(lens.intensity.value, 0.49f, 0.5f);
        Host.Run(1f);
        Assert.InRange(lens.intensity.value, 0.38f, 0.42f);
        Host.Run(1f);
        Assert.InRange(lens.intensity.value, 0.3f, 0.31f);

        // The old filter after the tint starts at its one sepia tone.
        fx.start_old_filter();
        Host.Run(0.2f);
        Assert.True(ca.colorFilter.value.b < 1);
    }

    // The old filter fades grain in at grain_speed, and stopping fades it out and turns both effects off after 1 s.
    [Fact]
    public void OldFilterFadesGrainInAndOut()
    {
        var fx = Effects<PostEffectManager>(out var ca, out var grain, out _, out _);
        Host.Frame();

        fx.start_old_filter();
        Assert.True(grain.active && ca.active);
        Host.Run(0.5f);
        // Half strength at 0.5 s and clamped at 1 by 1.5 s, so the grain rises at about 1 per
        // second and stops at 1.
        Assert.InRange(grain.intensity.value, 0.45f, 0.55f);
        Host.Run(1f);
        Assert.Equal(1f, grain.intensity.value);
        Assert.True(ca.colorFilter.value.r < 1 && ca.colorFilter.value.b < 1);

        fx.stop_old_filter();
        Host.Run(0.5f);
        // Stopping fades the grain back to about half in 0.5 s; by 1.1 s the grain and the colour
        // adjustments are both inactive.
        Assert.InRange(grain.intensity.value, 0.45f, 0.55f);
        Host.Run(0.6f);
        Assert.False(grain.active || ca.active);
    }

    // The lift version does nothing until started, then cycles its colour list and ramps the lens in from zero.
    [Fact]
    public void LiftEffectCyclesColoursAndRampsLensFromZero()
    {
        var fx = Effects<PostEffectManagerLift>(out var ca, out _, out var lens, out _);
        fx.velocity = 0.25f;
        // Before start_process, half a second passes with no lens or colour change.
        Host.Run(0.5f);
        Assert.Equal(0f, lens.intensity.value);
        Assert.True(ca.colorFilter.value == Color.white);

        fx.start_process();
        Assert.True(lens.active && ca.active);
        var colors = Frames(ca, 12);
        // With velocity 0.25 the filter reaches a new colour every fourth frame: blue, then white,
        // then green.
        Assert.True(colors[3] == new Color(0, 0, 1));
        Assert.True(colors[7] == Color.white);
        Assert.True(colors[11] == new Color(0, 1, 0));
        Host.Run(0.8f);
        Assert.InRange(lens.intensity.value, 0.13f, 0.17f);
        Host.Run(2f);
        Assert.InRange(lens.intensity.value, 0.39f, 0.41f);
    }

    // The end-of-prologue version is found in Awake, so start_process works before the first frame and tints at once.
    [Fact]
    public void EndPrologueEffectTintsAtOnceFromAwake()
    {
        var fx = Effects<PostEffectManagerLiftEndPrologue>(out var ca, out _, out var lens, out var chroma);
        // No frame runs before start_process; the test relies on the component having found its
        // effects when it was added.
        fx.start_process();
        Assert.True(chroma.active && lens.active && ca.active);
        Host.Run(1f);
        Assert.True(ca.colorFilter.value == new Color(0.77f, 0.53f, 0.56f));
        Assert.InRange(lens.intensity.value, 0.13f, 0.17f);
    }
}
