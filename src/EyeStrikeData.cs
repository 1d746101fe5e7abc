/*
 * Tracks one pending eye strike. The constructor tags the target marker with a fresh Guid and the
 * countdown, shows arrows only for the first strike (num 0), and puts the eye on alert.
 * MakeUpdate, called each frame from outside, counts down and keeps the marker over the eye in
 * screen space. When time runs out it switches the eye to attack once and asks EyeFightManager to
 * prepare a laser; diffuse only clears death_laser.
 */
using System;
using UnityEngine;

[Serializable]
public class StrikePosition {
    public Transform transform;
    public Transform hit_transform;
    public eyeType type;
    public bool isLeft;
}

[Serializable]
public class EyeStrikeData
{
    public Guid id;

    public EyeElement eye;

    public GameObject target;
    public float cur_time;
    private bool laser_created;

    EyeFightManager manager;
    public bool death_laser = true;
    Camera camera_;

    public EyeStrikeData(GameObject target, EyeElement eye, float time, int num, Camera camera) {
        camera_ = camera;
        this.target = target;
        this.eye = eye;
        id = Guid.NewGuid();
        cur_time = time;
        manager = Singleton<EyeFightManager>.Instance;
        var targetComponent = target.GetComponentInChildren<Target>();

        targetComponent.init(id, cur_time);
        if (num == 0) {
            targetComponent.show_arrows();
        }

        eye.set_alert(true);
    }

    public void MakeUpdate() {
        if (laser_created) {
            return;
        }
        cur_time -= Time.deltaTime;
        if (cur_time < 0) {
            laser_created = true;
            eye.start_attack();
            eye.set_alert(false);
            manager.prepare_laser(this);
        } else {
            target.transform.position = camera_.WorldToScreenPoint(eye.transform.position);
        }
    }

    public void diffuse()
    {
        death_laser = false;
    }
}
