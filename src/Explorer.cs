/*
 * Runs the pop-up action menu that opens at the mouse over an ActiveObject and offers look, get
 * and talk choices. Open keeps the menu inside the camera edges, disables the object's collider,
 * and shows either the get or the talk choice. ExplorerElement children report hover through Enter
 * and Exit and clicks through select_choice, and the chosen explorer_action goes to
 * ActionsManager. A right click closes the menu at once, and a left click closes it after a short
 * delay. Every entry point checks the animator's opened flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExplorerArgs
{
    public string look;
    public string get;
    public string talk;
}
public class Explorer : Singleton<Explorer>
{
    private Animator anim;

    /// <summary>
    /// Distance in world units kept between the menu's x position and each side of the camera view.
    /// </summary>
    private float edge_margin = 2.4f;
    private BoxCollider2D camera_border;

    public ExplorerElement[] elements;
    private ExplorerArgs ex_args;
    public ActiveObject activeObject;
    private explorer_action cur_action;
    /// <summary>
    /// Maps each choice to the animator bool that highlights it; clearing all three resets every
    /// highlight.
    /// </summary>
    private Dictionary<explorer_action, string> actions_list = new Dictionary<explorer_action, string>() {
        { explorer_action.look, "eye" },
        { explorer_action.get, "hands" },
        {explorer_action.talk, "lips" }
    };

    private HashSet<string> list = new HashSet<string>();
    private ActionsManager actionsManager;
    private Vector3 init_pos;
    private IEnumerator process_en;

    public bool active;
    public bool prevent_close_process;

    // Start is called before the first frame update
    private void Start()
    {
        anim = GetComponent<Animator>();
        init_pos = transform.position;
        actionsManager = ActionsManager.Instance;

        // The camera_border object is optional; without it camera_border stays null.
        GameObject camera_border_go = GameObject.Find("camera_border");
        if (camera_border_go != null)
        {
            camera_border = camera_border_go.GetComponent<BoxCollider2D>();        
        }
    }

    public void select_choice(explorer_action action_name)
    {
        // A choice counts only while the menu is open.
        if (anim == null || !anim.GetBool("opened"))
        {
            return;
        }

        // Clearing the flag first makes a pending close_explorer_process return early when it
        // runs.
        anim.SetBool("opened", false);

        active = false;
        actionsManager.isPointerActive = false;
        CustomCursor.Instance.clearCursor(cursor_priorities.explorer);

        actionsManager.select_action(action_name);

        foreach (KeyValuePair<explorer_action, string> action in actions_list)
        {
            anim.SetBool(action.Value, false);
        }


        foreach (ExplorerElement el in elements)
        {
            el.onHideExplorer();
        }
    }

    public void Update()
    {
        // Clicks are read only while open and after onEnter has set active.
        if (anim.GetBool("opened") && active)
        {
            if (Input.GetMouseButtonDown(1))
            {
                close_explorer();
            }

            // The delayed close lets a click on a choice reach select_choice before the generic
            // close runs; prevent_close_process blocks this briefly after the menu reopens on
            // another object.
            if (Input.GetMouseButtonDown(0) && !prevent_close_process)
            {
                process_en = close_explorer_process();                
                StartCoroutine(process_en);
            }
        }
    }

    private IEnumerator close_explorer_process()
    {
        yield return new WaitForSeconds(0.01f);

        close_explorer();
    }

    private void stop_close_process()
    {
            if (process_en != null)
            {
                StopCoroutine(process_en);
            }
    }

    public void close_explorer(bool just_close = false)
    {
        // Stopping first keeps a pending delayed close from running after this one.
        stop_close_process();

        if (anim == null || !anim.GetBool("opened"))
        {
            return;                
        }

        anim.SetBool("opened", false);
        // Gives the object back the collider that Open disabled, then forgets the object.
        activeObject.coll.enabled = true;
        activeObject = null;

        active = false;
        actionsManager.isPointerActive = false;
        CustomCursor.Instance.clearCursor(cursor_priorities.explorer);

        // just_close skips sending an action; otherwise the hovered action, possibly none, goes to
        // ActionsManager.
        if (!just_close)
        {
            actionsManager.select_action(cur_action);
        }
        

        foreach (KeyValuePair<explorer_action, string> action in actions_list)
        {
            anim.SetBool(action.Value, false);
        }


        foreach (ExplorerElement el in elements)
        {
            el.onHideExplorer();
        }
    }

    public bool isOpened()
    {
        return anim.GetBool("opened");
    }
    public void set_lips_or_hand(bool lipsOn)
    {        
        // lipsOn true hides the get element, false hides the talk element, and every other element
        // stays active.
        explorer_action remove = lipsOn ? explorer_action.get : explorer_action.talk;

        foreach (ExplorerElement el in elements)
        {
            el.gameObject.SetActive(el.action_name != remove);            
        } 
    }

    /// <summary>
    /// Resets the menu when Open is called while another object is still held: it rebinds the
    /// animator, restores the old object's collider, and blocks the left-click close for 0.01 s so
    /// the opening click does not close the new menu.
    /// </summary>
    private void onOtherOpened(ActiveObject activeObject)
    {
        anim.Rebind();
        active = false;
        this.activeObject.coll.enabled = true;
        prevent_close_process = true;

        foreach (KeyValuePair<explorer_action, string> action in actions_list)
        {
            anim.SetBool(action.Value, false);
        }

        Utils.SetTimeOut(()=>
        {
            prevent_close_process = false;
        }, 0.01f);
        

    }

    public void Open(bool lipsOn, ActiveObject activeObject)
    {
        stop_close_process();
        cur_action = explorer_action.none;

        if (this.activeObject != null)
        {
            onOtherOpened(activeObject);
        }

        this.activeObject = activeObject;

        set_lips_or_hand(lipsOn);
        transform.position = fix_position(MainCharacter.Instance.mouse_pos());

        // The object's collider stays off while the menu is open; close_explorer turns it back on.
        activeObject.coll.enabled = false;

        anim.SetBool("opened", true);
    }

    private Vector3 fix_position(Vector3 pos)
    {
        
        // Only x is clamped: with a view from -8 to 8 and a margin of 2.4, a mouse x of 7 becomes
        // 5.6, while y and z pass through unchanged.
        Bounds camera_bounds = CameraUtils.OrthographicBounds();

        float lower_bound = camera_bounds.min.x + edge_margin;
        float highter_bound = camera_bounds.max.x - edge_margin;

        return new Vector3(Mathf.Clamp(pos.x, lower_bound, highter_bound), pos.y, pos.z);

    }

    public void onEnter()
    {
        active = true;
    }

    public void onExit()
    {
        // Returns the menu to where it stood at Start.
        transform.position = init_pos;
    }

    public bool haveCurrentAction()
    {
        return anim.GetBool("opened") && cur_action != explorer_action.none;
    }

    public void Enter(explorer_action action)
    {
        // Hover is ignored while closed, so cur_action stays none.
        if (!isOpened()) return;
        cur_action = action;
        string action_name = actions_list[action];
        anim.SetBool(action_name, true);        
    }

    public void Exit(explorer_action action)
    {
        // Clears the state only if this is the current choice, so leaving an old element after
        // entering a new one keeps the new highlight.
        if (cur_action == action)
        {
            cur_action = explorer_action.none;
            string action_name = actions_list[action];
            anim.SetBool(action_name, false);
        }
    }
}
