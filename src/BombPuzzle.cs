/*
 * Runs a bomb sequence with a countdown and puzzles solved in order one, two, three. Start
 * schedules show two seconds later; show starts the clock and takes over actions and the cursor.
 * onShow opens the casing and activates the current puzzle, and onCarcasOpen starts the ticking.
 * completed advances cur_type and closes the casing; onCarcasHide then either finishes (when the
 * type is none) or, after 0.5 s, activates the next puzzle and reopens the casing. Update counts
 * down, feeds BombTimer and forwards MakeUpdate to the current puzzle.
 */
using UnityEngine;

[System.Serializable]
public class BombPuzzleObj
{
    public bombPuzzleType type;
    private IBombPuzzle puzzle_;
    public GameObject gameObject;

    public IBombPuzzle puzzle
    {
        get
        {
            // The component is fetched once on first use and then cached.
            if (puzzle_ == null)
            {
                puzzle_ = gameObject.GetComponent<IBombPuzzle>();
            }
            return puzzle_;
        }
    }
}

public class BombPuzzle : Singleton<BombPuzzle>
{

    public GameObject boom_obj;

    bombPuzzleType cur_type;

    public BombPuzzleObj[] puzzles;
    IBombPuzzle cur_puzzle;


    private Animator anim;
    public Animator carcas_anim;


    private float cur_time;
    /// <summary>
    /// 8 * 60 = 480 seconds.
    /// </summary>
    private float start_time = 8 * 60; //in seconds

    public GameObject[] lights;

    bool active = false;
    void setLight()
    {
        int type = (int)cur_type;
        for (int i = 0; i < lights.Length; i++)
        {
            // A light is on when its index is at most the current type's number; type 1 lights
            // indices 0 and 1.
            lights[i].SetActive(i<=type);
        }
    }
    void Start()
    {
        anim = GetComponent<Animator>();
        Utils.SetTimeOut(show, 2);
        setLight();
    }
  
    void Update()
    {
        if (!active)
            return;
        // The countdown runs only while active, that is, from onCarcasOpen until hide.
        cur_time -= Time.deltaTime;
        update_time();
        cur_puzzle?.MakeUpdate();
    }

    void update_time()
    {
        
        Singleton<BombTimer>.Instance.show_time(cur_time);
    }


    private void update_puzzle()
    {
        foreach(BombPuzzleObj obj in puzzles)
        {
            // Only the entry matching cur_type stays active and is activated; all other entries
            // are deactivated.
            bool is_current = obj.type == cur_type;
            obj.gameObject.SetActive(is_current);
            
            if (is_current)
            {
                cur_puzzle = obj.puzzle;
                cur_puzzle.Activate();
            }
            else
            {
                obj.puzzle.Deactivate();
            }
        }
        setLight();
    }

    public void show()
    {
        anim.SetBool("show", true);
        cur_time = start_time;
        Singleton<ActionsManager>.Instance.enterCustomAction();
        Singleton<CustomCursor>.Instance.setCursorPointer(cursor_priorities.ui_area);
        update_time();
    }
    public void hide()
    {
        anim.SetBool("show", false);
        active = false;
    }

    public void onShow()
    {
        carcas_anim.SetBool("open", true);
        update_puzzle();
    } 

    public void completed(bombPuzzleType type)
    {
        carcas_anim.SetBool("open", false);
        // Each type advances to the next one, and three moves to none; any other type leaves
        // cur_type unchanged.
        switch(type)
        {
            case bombPuzzleType.one:
                cur_type = bombPuzzleType.two;
                break;
            case bombPuzzleType.two:
                cur_type = bombPuzzleType.three;
                break;
            case bombPuzzleType.three:
                cur_type = bombPuzzleType.none;
                break;
        }
    }

    public void onCarcasOpen()
    {
        active = true;
    }

    void Finish()
    {
        hide();
    }

    public void onCarcasHide()
    {
        // Finish calls hide, which clears active, so the check below then returns without
        // reopening.
        if (cur_type == bombPuzzleType.none)
            Finish();
        if (!active)
            return;

        Utils.SetTimeOut(() =>
        {
            update_puzzle();
            carcas_anim.SetBool("open", true);
        }, 0.5f);
    }


    /// <summary>
    /// Shows the explosion object and kills the main character.
    /// </summary>
    public void boom()
    {
        boom_obj.SetActive(true);
        Singleton<MainCharacter>.Instance.Death();
    }
}
