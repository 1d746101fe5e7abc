using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The hero: links the scene's movement, explorer menu, actions and speech bubble, turns the mouse
/// into world space, and handles death and leaving the location.
/// </summary>
public class MainCharacter : Singleton<MainCharacter>
{
    public static string version = "1.0.0";

    public CharacterMovement characterMovement;
    public Explorer explorer;
    public ActionsManager actionsManager;
    public MonologManager monologManager;

    /// <summary>
    /// While either is set ActionsManager ignores clicks; killed is never cleared in this scene.
    /// </summary>
    public bool killed;
    public bool disable;

    private void Start()
    {
        // A scene reached through handle_exit has finished loading; the hero stands where the
        // game was saved in this scene, keeping his z.
        if (GameMaster.instance != null)
        {
            GameMaster.instance.loading = false;
            Vector2 saved = GameMaster.instance.get_pos();
            if (saved != Vector2.zero)
                transform.position = new Vector3(saved.x, saved.y, transform.position.z);
        }
    }

    /// <summary>
    /// The mouse on the z = 0 plane of the world, e.g. the screen centre gives the camera's x and y.
    /// </summary>
    public Vector3 mouse_pos()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        return pos;
    }

    public void Death()
    {
        if (killed)
            return;
        killed = true;
        characterMovement.stop_move();
        EventManager.TriggerEvent("death");
    }

    /// <summary>
    /// With save, the hero's position in this scene is recorded and progress written first; the
    /// loading flag keeps objects going away with the scene from reacting to it. Time runs again,
    /// as the pause menu stopped it.
    /// </summary>
    public void handle_exit(bool save, int scene_id)
    {
        if (save)
        {
            GameMaster.instance.set_pos(transform.position, SceneManager.GetActiveScene().buildIndex);
            Storage.Instance.Save();
        }
        GameMaster.instance.loading = true;
        Time.timeScale = 1;
        SceneManager.LoadScene(scene_id);
    }
}
