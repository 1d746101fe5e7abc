/*
 * Computes the world-space rectangle an orthographic camera shows, using the camera given to
 * update_camera or, if none is held, the scene's main camera, which is then cached.
 */
using UnityEngine;

public class CameraUtils : Singleton<CameraUtils>
{
    public Camera camera_;
    private Camera main_camera
    {
        get
        {
            if (camera_ == null)
            {
                camera_ = Camera.main;
            }
            return camera_;
        }
        set
        {
            camera_ = value;
        }
    }

    public void update_camera(Camera camera)
    {
        camera_ = camera;
    }

    public static Bounds OrthographicBounds()
    {
        Camera cam = Instance.main_camera;
        float camScreenRatio = (float)Screen.width / (float)Screen.height;
        // Orthographic size is half the view height, so size 5 on a 1920x1080 screen gives height
        // 10 and width about 17.8, centred on the camera, with zero depth.
        float cameraHeight = cam.orthographicSize * 2;

        return new Bounds(
            cam.transform.position,
            new Vector3(cameraHeight * camScreenRatio, cameraHeight, 0));
    }

}
