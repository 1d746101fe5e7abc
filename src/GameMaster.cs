using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour
{
    public static GameMaster instance = null; //Static instance of GameMaster which allows it to be accessed by any other script.
    public Vector2 pos;
    public int location_num;
    public bool loading;

    void Awake()
    {
        //Check if there is already an instance of GameMaster
        if (instance == null)
        {
            //if not, set it to this.
            instance = this;
            // Detaching from any parent is required, since DontDestroyOnLoad only keeps root
            // objects alive.
            instance.transform.parent = null;
            // Seeds the position and its scene from saved data only for the first instance; later
            // copies are destroyed before reading it.
            pos = Storage.Instance.data.position;
            location_num = Storage.Instance.data.cur_location;
            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(instance.gameObject);
        }
        //If instance already exists:
        else
        {
            //Destroy this, this enforces our singleton pattern so there can only be one instance of GameMaster.
            Destroy(gameObject);
        }
    }

    public Vector2 get_pos()
    {
        // The stored position applies only in the scene it was recorded for; any other scene gets
        // Vector2.zero.
        if (location_num == SceneManager.GetActiveScene().buildIndex)
        {
            return pos;
        }
        return Vector2.zero;
    }

    public void set_pos(Vector2 pos, int location_num)
    {
        this.pos = pos;
        this.location_num = location_num;
    }

    public void set_pos_x(float x)
    {
        pos.x = x;
    }
}
