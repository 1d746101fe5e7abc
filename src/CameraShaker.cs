/*
 * Shakes one or two Cinemachine virtual cameras by writing the same amplitude and frequency gains
 * to their Perlin noise components every frame. shake runs a timed coroutine that ramps the gains
 * up, holds them, then ramps them down to zero. perma_shake ramps up over 0.3 s and then leaves
 * the gains at full strength. Both do nothing unless the first camera and its noise component were
 * found in Start. Several coroutines can run at once, each overwriting the same gains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;

public class CameraShaker : Singleton<CameraShaker> {
    public float ShakeDuration = 0.3f;
    public float ShakeAmplitude = 2f;
    public float ShakeFrequency = 2f;
    float start_time_percent = 0.2f;
    float end_time_percent = 0.2f;

    float ShakeElapsedTime;
    float timeLeft = 0;
    float cur_amplitude;
    float cur_frequency;

    public CinemachineVirtualCamera VirtualCamera;
    CinemachineBasicMultiChannelPerlin virtualCameraNoise;
    public CinemachineVirtualCamera VirtualCamera2;
    CinemachineBasicMultiChannelPerlin virtualCameraNoise2;

    void Start () {
        if (VirtualCamera != null)
            virtualCameraNoise = VirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        if (VirtualCamera2 != null)
            virtualCameraNoise2 = VirtualCamera2.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }

    public void cutscene_shake (float duration) {
        if (VirtualCamera != null && virtualCameraNoise != null)
            shake(duration);
    }

    public void shake (float duration, float amplitude = 0f, float frequency = 0f) {
        if (VirtualCamera != null && virtualCameraNoise != null)
            StartCoroutine(shake_process(duration, amplitude, frequency));
    }
    
    IEnumerator shake_process (float duration, float amplitude = 0f, float frequency = 0f) {
        float timeLeft = duration;
        
        // A zero argument selects the inspector defaults, so a caller cannot ask for an explicit
        // zero gain.
        amplitude = amplitude == 0 ? ShakeAmplitude : amplitude;
        frequency = frequency == 0 ? ShakeFrequency : frequency;

        // Example with duration 1 and both percentages at 0.2: the gains ramp up while more than
        // 0.8 s remain, ramp down once fewer than 0.2 s remain, and stay full in between.
        float start_time_finish = duration * (1 - start_time_percent);
        float end_time_start = duration * end_time_percent;

        while (timeLeft > 0) {
            if (timeLeft > start_time_finish) {
                var full_part = duration - start_time_finish;
                // At 0.9 s left of 1 s, full_part is 0.2 and progress is (0.2 − 0.1) / 0.2 = 0.5,
                // giving half gains.
                var ramp_progress = (full_part - (timeLeft - start_time_finish)) / full_part;
                var cur_amplitude_ = Mathf.Lerp(0, amplitude, ramp_progress);
                var cur_frequency_ = Mathf.Lerp(0, frequency, ramp_progress);
                update_properites(cur_amplitude_, cur_frequency_);
            } else if (timeLeft < end_time_start) {
                // At 0.1 s left, progress is (0.2 − 0.1) / 0.2 = 0.5, so the gains are halfway
                // back to zero.
                var ramp_progress = (end_time_start - timeLeft) / end_time_start;
                cur_amplitude = Mathf.Lerp(amplitude, 0, ramp_progress);
                cur_frequency = Mathf.Lerp(frequency, 0, ramp_progress);
                update_properites(cur_amplitude, cur_frequency);
            } else {
                update_properites(amplitude, frequency);
            }
            timeLeft -= Time.deltaTime;
            yield return null;
        }

        // Sets both cameras' gains to zero once time runs out.
        update_properites();
        timeLeft = 0;
    }
    
    /// <summary>
    /// Assumes virtualCameraNoise exists, which every public entry point checks. The second camera
    /// is optional.
    /// </summary>
    void update_properites (float amplitude = 0f, float frequency = 0f) {
        virtualCameraNoise.m_AmplitudeGain = amplitude;
        virtualCameraNoise.m_FrequencyGain = frequency;
        if (VirtualCamera2 != null && virtualCameraNoise2 != null) {
            virtualCameraNoise2.m_AmplitudeGain = amplitude;
            virtualCameraNoise2.m_FrequencyGain = frequency;
        }
    }

    public void perma_shake (float amplitude = 0f, float frequency = 0f) {
        if (VirtualCamera != null && virtualCameraNoise != null)
            StartCoroutine(perma_shake_process(amplitude, frequency));
    }

    IEnumerator perma_shake_process (float amplitude = 0f, float frequency = 0f) {
        float timeLeft = 0.3f;
        float duration = 0.3f;

        amplitude = amplitude == 0 ? ShakeAmplitude : amplitude;
        frequency = frequency == 0 ? ShakeFrequency : frequency;

        
        while (timeLeft > 0) {
            var ramp_progress = (duration - timeLeft) / duration;
            var cur_amplitude_ = Mathf.Lerp(0, amplitude, ramp_progress);
            var cur_frequency_ = Mathf.Lerp(0, frequency, ramp_progress);
            update_properites(cur_amplitude_, cur_frequency_);

            timeLeft -= Time.deltaTime;
            yield return null;
        }
        // The gains stay at full with no end time, and a later shake writes zero gains when it
        // finishes.
        update_properites(amplitude, frequency);
    }
}
