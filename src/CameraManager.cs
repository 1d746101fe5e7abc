/*
 * Switches between a shared default camera object and named alternative camera objects. Start
 * turns every named camera off, show_camera turns one on by name and hides the common one, and
 * revert_main_camera undoes the last switch.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Camera_ {
    public string name;
    public GameObject camera;
}

public class CameraManager : MonoBehaviour
{
    private GameObject lastCamera;
    public GameObject common_camera;
    public Camera_[] cameras;

    public void Start() {
        foreach (var camera_ in cameras) {
            camera_.camera.SetActive(false);
        }
    }

    public void show_camera(string name) {
        var camera_ = find_camera(name);
        // Unknown names are ignored and leave the current camera as it is.
        if(camera_ == null) {
            return;
        }
        lastCamera = camera_.camera;
        lastCamera.SetActive(true);
        common_camera.SetActive(false);
    }

    public void revert_main_camera() {
        lastCamera?.SetActive(false);
        common_camera.SetActive(true);
        lastCamera = null;
    }

    private Camera_ find_camera(string name) {
        // The first entry with a matching name wins; returns null when none matches.
        return cameras.Where(c => c.name == name).FirstOrDefault();
    }
}
