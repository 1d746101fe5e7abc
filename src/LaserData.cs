/*
 * Animates one laser beam from an eye for a fixed time. The constructor finds the particle end
 * markers and line renderer under the laser object, and MakeUpdate, called each frame, keeps the
 * beam's start on the eye and draws the line to its target. When laser_strike_time runs out it
 * disables itself, hides the object and tells EyeFightManager to stop it.
 */
using System;
using UnityEngine;

[Serializable]
public class LaserData
{
    public GameObject laser;
    public Transform particle_start;
    public Transform particle_end;
    public Transform eye_transform;
    public Vector3 strike_position;
    public float laser_strike_time;
    LineRenderer lineRenderer;
    public EyeStrikeData strike_data;
    private bool enabled = true;
    private float throw_time;
    private bool throw_laser;
    private Vector3 throw_position;

    public LaserData(EyeStrikeData data, GameObject laser_obj, Vector3 strike_position, float laser_strike_time, float throw_time)
    {
        laser = laser_obj;
        strike_data = data;
        this.strike_position = strike_position;
        this.laser_strike_time = laser_strike_time;
        this.throw_time = throw_time;
        if (throw_time > 0) {
            throw_laser = true;
            var start = strike_data.eye.transform.position;
            // Extends the aim past the strike point to four times the eye-to-strike distance, e.g.
            // eye at 0 and strike at 1 give a throw point at 4.
            throw_position = start + (strike_position - start) * 4;
        }
        particle_start = laser_obj.transform.Find("particle_start");
        particle_end = laser_obj.transform.Find("particle_end");
        lineRenderer = laser_obj.GetComponentInChildren<LineRenderer>();

        particle_end.transform.position = strike_position;
        // Places the beam right away, which also subtracts one frame's deltaTime from the timers.
        MakeUpdate();
    }

    public void MakeUpdate()
    {
        if (!enabled)
        { 
            return;
        }
        particle_start.transform.position = strike_data.eye.transform.position;
        laser_strike_time -= Time.deltaTime;
        var target = strike_position;
        if (throw_laser) {
            throw_time -= Time.deltaTime;
            // Once throw_time has run out, the beam aims at the throw point for the rest of its
            // life.
            if (throw_time <= 0) {
                target = throw_position;
                particle_end.transform.position = throw_position;
            }
        }
        lineRenderer.SetPositions(new[] { strike_data.eye.transform.position, target });
        if (laser_strike_time <= 0)
        {
            enabled = false;
            laser.SetActive(false);
            Singleton<EyeFightManager>.Instance.stopLaser(this);
        }
    }
}
